/*
 * Periodically repairs one damaged brick while active. A hit harder than 2 units per second knocks
 * it out for 10 seconds, swapping its sprite and playing effects on the way out and back in.
 */
using UnityEngine;

public class Healer : MonoBehaviour {
	
	public GameObject HealProjectile;
	public GameObject MyHealFX;
	
	public float HealBeginTime;
	
	public GameObject DisableFX;
	public GameObject EnableFX;
	public Sprite ActiveMaterial;
	public Sprite InactiveMaterial;
	private bool Active;

	// Use this for initialization
	void Start () {
		Active = true;
		// The first scan runs HealBeginTime + 5 seconds after start, then every 2.5 seconds. With
		// HealBeginTime 3, scans run at 8, 10.5, 13 and so on.
		InvokeRepeating("FindHealTarget", HealBeginTime + 5, 2.5f);
	}
	
	void FindHealTarget()
	{
		if(Active)
		{
		Debug.Log("Finding heal target...");
		// Scans the bricks in list order and heals only the first damaged one that is still
		// kinematic. The break then stops the loop, so each tick gives 5 health to at most one
		// brick.
		foreach(GameObject brick in ProfileData.CombatBricks)
		{
			if(brick.GetComponent<BrickShatter>().BrickHealth <  brick.GetComponent<BrickShatter>().MaxHealth &&
				brick.rigidbody2D.isKinematic)
			{	
				if(brick.GetComponent<BrickShatter>())
				{
					MyHealFX.particleSystem.Play();
					brick.GetComponent<BrickShatter>().Heal(5);
					GameObject myproj = (GameObject)Instantiate(HealProjectile, transform.position, transform.rotation);
					myproj.GetComponent<HealProjectile>().Target = brick.transform.position;
				}
				break;
				
			}
			
			
		}
		}
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		
		// The Active check stops a second hit while disabled from scheduling another Activate.
		if(col.relativeVelocity.magnitude > 2 && Active)
		{
			Deactivate();

		}
	}
	
	void Deactivate()
	{
		Active = false;
		Instantiate(DisableFX, transform.position, DisableFX.transform.rotation);
		GetComponent<SpriteRenderer>().sprite = InactiveMaterial;
		Invoke("Activate", 10);
		
	}
	
	void Activate()
	{
		Active = true;
		Instantiate(EnableFX, transform.position, EnableFX.transform.rotation);
		GetComponent<SpriteRenderer>().sprite = ActiveMaterial;
	}
	
}
