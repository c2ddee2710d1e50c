/*
 * Two behaviours in one component. Without IsMagnetBall, it pulls ItemCrate bodies within 5 units
 * with a force that ramps up over time, and the first time it hits a kinematic Brick it freezes,
 * joins and parents itself to it and shakes the camera. With IsMagnetBall, it pulls basic and
 * cluster cannonballs and Langridge objects within 10 units toward a point one unit above itself.
 */
using UnityEngine;

public class Magnet : MonoBehaviour
{
	private bool CanStillStick;
	private float Power;
	public bool IsMagnetBall;
	Collider2D[] Collateral = new Collider2D[20];  
	
	
	
	// Use this for initialization
	void Start ()
	{
		if(IsMagnetBall == false)
		{
			CanStillStick = true;
			InvokeRepeating ( "MagneticPull", 1f, 0.05f );
		}
		 else {
			Power = 0.5f;
			InvokeRepeating ( "MagneticPull2", 0.1f, 0.02f );
		}
	}
	
	void Update()
	{
		if (Power < 100 && IsMagnetBall == false)
		{
			// Power grows 25 per second from 0, so it passes 100 after about four seconds and then
			// stops.
			Power += 25f * Time.deltaTime;
		}
	}
	
	private void MagneticPull()
	{
		Collateral = Physics2D.OverlapCircleAll(this.transform.position, 5f );
        foreach( Collider2D collateraldamage in Collateral )
		{
			if (collateraldamage.rigidbody2D && collateraldamage.gameObject.name.Contains ("ItemCrate"))
			{
				// The offset is multiplied by the distance again, so force grows with the square
				// of distance: 2 units away at Power 100 gives 2 times 2 times 0.5 times 100,
				// which is 200.
				collateraldamage.rigidbody2D.AddForce((this.transform.position - collateraldamage.transform.position) * Vector3.Distance (this.transform.position, collateraldamage.transform.position) * 0.5f * Power );
			}
		}
	}
	
	private void MagneticPull2()
	{
		Collateral = Physics2D.OverlapCircleAll(this.transform.position, 10f );
        foreach( Collider2D collateraldamage in Collateral )
		{
			if (collateraldamage.rigidbody2D)
			{
				if (collateraldamage.gameObject.name.Contains ("CannonballBasic") || collateraldamage.gameObject.name.Contains ("CannonballCluster") || collateraldamage.gameObject.name.Contains ("Langridge"))
				{
					Power = 10f;
					collateraldamage.rigidbody2D.AddForce((this.transform.position + new Vector3( 0f, 1f, 0f ) - collateraldamage.transform.position) * Vector3.Distance (this.transform.position, collateraldamage.transform.position) * 0.5f * Power  );
				}
			}
		}
	}
	
	void OnCollisionEnter (Collision col)
	{
	
		if(IsMagnetBall == false)
		{
			if( col.gameObject.name.Contains ("Brick") && CanStillStick == true )
			{
				if(col.gameObject.rigidbody.isKinematic == true)
				{
					this.rigidbody.isKinematic = true;
					gameObject.AddComponent<FixedJoint>();
					this.gameObject.GetComponent<FixedJoint>().connectedBody = col.rigidbody;
					this.transform.parent = col.gameObject.transform; 
					// Cleared so later collisions can't add a second joint.
					CanStillStick = false;
					Camera.mainCamera.GetComponent<CameraShake>().StartShake();
				}
			}
		}
	}
}
