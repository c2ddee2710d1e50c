/*
 * Runs a boulder that either shatters into chunks on a hard impact or, if explosive, explodes
 * three seconds after Start. AlreadyBroken makes either outcome happen only once. An explosion
 * near the cannon pipe, with the shield scaled nearly flat, hits the cannon. An acid ball touching
 * the pipe slows it.
 */
using UnityEngine;

public class Boulder_Behavior : MonoBehaviour 
{
	public GameObject BoulderChunks;
	public GameObject BreakFX;
	bool AlreadyBroken;
	public bool IsExplosive;
	public bool AcidBall;
	public GameObject ExplodeFX;

	// Use this for initialization
	void Start () 
	{
		if (IsExplosive)
		{
			Invoke("Explode",3.0f);	
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		// While parented, the boulder is pinned to its parent's origin every frame.
		if (transform.parent)
		{
			transform.localPosition = new Vector3 (0,0,0);	
		}
	}
	
	void Explode ()
	{
		if (AlreadyBroken == false && IsExplosive)
		{
			AlreadyBroken = true;
			Instantiate(ExplodeFX,transform.position, transform.rotation);	
			// The explosion only reaches the cannon within 2.5 units of the pipe.
			if (Vector2.Distance(transform.position, GameObject.Find("Cannon_Pipe").transform.position) < 2.5f)
			{
				// A shield x-scale below 0.1 counts as no shield.
				if (GameObject.Find("Cannon_Shield").transform.localScale.x<0.1f)
				{
					GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().transform.parent.GetComponent<Animator>().SetBool("Hit",true);
					GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Invoke("TurnItOff",0.1f);
				}
			}
			Destroy(gameObject);	
		}
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Explosive boulders never shatter on impact, even above the speed of 9.
		if (col.relativeVelocity.magnitude > 9.0f && AlreadyBroken == false && IsExplosive == false)
		{
			AlreadyBroken = true;
			Instantiate(BoulderChunks,transform.position, transform.rotation);
			Destroy(gameObject);
		}
		
		// This still runs after the Destroy above, since Unity destroys the object at the end of
		// the frame.
		if (col.gameObject.name == "Cannon_Pipe" && AcidBall)
		{
			col.gameObject.GetComponent<CannonFire>().BecomeSlowed();	
		}
	}
}
