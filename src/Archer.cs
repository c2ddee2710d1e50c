/*
 * Runs an archer that repeatedly starts a throw animation, launches arrow prefabs and dies on a
 * hard enough hit. Shoot only sets the animator's Throw flag; Fire clears it and spawns the arrow.
 * Die adds destruction score, plays sounds, leaves a DeadArcher prefab and removes the live
 * archer.
 */
using UnityEngine;

public class Archer : MonoBehaviour {

	public GameObject Arrow;
	public float ArrowPowerScale;
	
	public AudioClip DieSound1;
	public AudioClip DieSound2;
	public AudioClip MetalHit;
	public GameObject DeadArcher;
	private bool CantDie = false;
	public bool TutorialBehavior = false;
	void Start () {
		if(!TutorialBehavior)
		{
			// The first shot comes about 6 seconds in, then one every 5 seconds; tutorial archers
			// never shoot on their own.
			InvokeRepeating("Shoot",Random.Range(5.95f,6.05f),5);
		}
	}

	void Shoot()
	{
		RaycastHit2D hit = Physics2D.Raycast(transform.position + new Vector3(0,0.7f,0),transform.right);
		GetComponent<Animator>().SetBool("Throw",true);
	}
	
	public void Fire()
	{
		GetComponent<Animator>().SetBool("Throw",false);
		// The arrow appears 0.7 units along the archer's up axis and is pushed along its own right
		// axis.
		GameObject NewArrow = (GameObject)Instantiate(Arrow,transform.position + (transform.up * 0.7f),transform.rotation);
		NewArrow.rigidbody2D.AddForce(NewArrow.transform.right * 1000);

	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Needs relative speed above 5, a layer other than 9 and CantDie still false, so repeated
		// collisions trigger Die once.
		if(col.relativeVelocity.magnitude > 5.0f && gameObject.layer != 9 && CantDie == false)
		{
			CantDie = true;
			Die();
		}
	}

	public void Die()
	{
		if(GameObject.Find("Panel_Tutorial"))
		{ GameObject.Find("Panel_Tutorial").GetComponent<TutorialText>().StartCoroutine("TutorialRoutine4"); }
		ProfileData.DestructionDuringBattle += 50;
		GetComponent<ImpactSounds>().MakeCustomNoise(MetalHit,5);
		// Stops queued shots before the object is destroyed below.
		CancelInvoke("Shoot");
		// Upper bound is exclusive, so WhichDieSound is 1 or 2.
		int WhichDieSound = Random.Range(1,3);
		if(WhichDieSound == 1)
		{ GetComponent<ImpactSounds>().MakeCustomNoise(DieSound1,3); }
		if(WhichDieSound == 2)
		{ GetComponent<ImpactSounds>().MakeCustomNoise(DieSound2,3); }

		Instantiate(DeadArcher,transform.position,transform.rotation);
		//Make him dead.
		Destroy(gameObject);
	}
}
