/*
 * Breaks an object apart on a hard hit. The first collision faster than 6 units per second spawns
 * a debris prefab, damages and lifts nearby bricks, and flings other nearby bodies at random. It
 * then destroys this object.
 */
using UnityEngine;

public class GenerateDebris : MonoBehaviour 
{
	public GameObject Debris;
	private Collider2D[] Collateral;
	private bool CanCreateDebris;
	
	// Use this for initialization
	void Start () {
		CanCreateDebris = true;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		if(col.relativeVelocity.magnitude > 6 && CanCreateDebris)
		{
			// Cleared first because Destroy only takes effect at the end of the frame. Without it,
			// a second collision in the same frame could spawn debris twice.
			CanCreateDebris = false;
			Instantiate(Debris, transform.position, transform.rotation);
		Collateral = Physics2D.OverlapCircleAll(transform.position, 1);
		
		foreach(Collider2D nearby in Collateral)
		{
			if(nearby.rigidbody2D)
			{
			if(nearby.gameObject.name.Contains("Brick"))
			{
				// Integer Random.Range excludes its upper bound. When CannonExplosionModifier is
				// 4, the power term is 1 for any exponent, so damage is 5, 6 or 7.
				nearby.gameObject.GetComponent<BrickShatter>().ApplyDamage(Random.Range(5, 7 + (int)Mathf.Pow(ProfileData.CannonExplosionModifier / 4f, ProfileData.ExplodeExponent)), false, 0); 
                nearby.rigidbody2D.AddForceAtPosition( new Vector3(0, 150, 0), gameObject.transform.position);
			}
			else
			{
			// These integer ranges give -250 to 249 on each axis.
			int x = Random.Range(-250, 250);
			int y = Random.Range(-250, 250);
				if(nearby.rigidbody2D)
				{
				nearby.rigidbody2D.AddForceAtPosition(new Vector2(x, y), gameObject.transform.position);
				nearby.rigidbody2D.AddTorque(Random.Range(-50, 50));
				}
			}
			}
		}
		Destroy(gameObject);
		}
	}
	
}
