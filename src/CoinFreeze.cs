/*
 * Settles a dropped coin. After a 0.25 s delay, LateUpdate makes the rigidbody kinematic and
 * disables this script once both velocity components are within 0.01 of zero. Harden, scheduled at
 * Start for 10 seconds later, removes the rigidbody, the box collider and this component.
 */
using UnityEngine;

public class CoinFreeze : MonoBehaviour {

	Vector3 LastPos;
	Transform MyTrans;
	Vector3 Velocity;
	
	bool MeasureVelocity;
	
	// Use this for initialization
	void Start () 
	{
		MyTrans = transform;
		// Without this delay, a coin that starts at rest would freeze before it moves.
		Invoke("StartMeasuring", 0.25f);
		Invoke ("Harden", 10);
		
		// Flips the sign of the sorting order; for example 5 becomes -5, which draws behind
		// sprites with a higher order.
		GetComponent<SpriteRenderer>().sortingOrder = -GetComponent<SpriteRenderer>().sortingOrder;
	}
	
	void StartMeasuring()
	{
		MeasureVelocity = true;
	}
	
	void LateUpdate()
	{
		if (MeasureVelocity)
		{
			if (rigidbody2D.velocity.y > -.01f && rigidbody2D.velocity.y < .01f && rigidbody2D.velocity.x > -.01f && rigidbody2D.velocity.x < .01f)
			{
				if (rigidbody2D)
				{
					rigidbody2D.isKinematic = true;
					GetComponent<CoinFreeze>().enabled = false;
					MeasureVelocity = false;
				}
			}
		
			LastPos = MyTrans.position;
		}
	}
	
	void Harden()
	{
		Destroy (GetComponent<Rigidbody2D>());
		Destroy (GetComponent<BoxCollider2D>());
		Destroy(this);
	}
}
