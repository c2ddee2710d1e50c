/*
 * Fires a spinning projectile that sticks to a kinematic brick with a distance joint and explodes
 * three seconds after Start. Update applies torque until the first stick sets CanStillStick and
 * StopSpinning, so it sticks at most once. When it explodes, it releases the joint and gathers
 * every collider within 1.5 units. It then damages and pushes bricks, pushes furniture, kills
 * archers, spawns the Explosion effect, shakes the camera and destroys itself.
 */
using UnityEngine;

public class Spinner : MonoBehaviour {
	
	void Start () {
		CanStillStick = true;
		// The timer runs whether or not the projectile has stuck, and Explode is where the object
		// is destroyed.
		Invoke("Explode",3f);
	}

	private bool CanStillStick;
	private bool StopSpinning;
	/// <summary>
	/// Explode replaces this array with the result of OverlapCircleAll, so its starting size of
	/// five does not limit how many hits are handled.
	/// </summary>
	private Collider2D[] Collateral = new Collider2D[5];
	public GameObject Explosion;

	void Update () {
	
		if(!StopSpinning){
		// Scaling by frame time keeps the added spin per second roughly the same at any frame
		// rate.
		rigidbody2D.AddTorque(10f * Time.deltaTime);
		}
	}

	void OnCollisionEnter2D(Collision2D col){
		// Only kinematic bricks can hold the projectile, and only before the first stick.
		if(col.gameObject.name.Contains("Brick") && CanStillStick && col.gameObject.rigidbody2D.isKinematic){
			this.gameObject.AddComponent<DistanceJoint2D>();
			this.gameObject.GetComponent<DistanceJoint2D>().collideConnected = false;
			this.gameObject.GetComponent<DistanceJoint2D>().connectedBody = col.rigidbody;
			this.gameObject.GetComponent<DistanceJoint2D>().distance = 0.5f;

			CanStillStick = false;
			StopSpinning = true;
			GameObject.Find("Main Camera").GetComponent<CameraShake>().StartShake();
		}
	}

	void Explode(){
		if(GetComponent<DistanceJoint2D>()){
			// Clearing the connected body frees the projectile from the brick before the blast
			// forces are applied.
			GetComponent<DistanceJoint2D>().connectedBody = null;
		}
		
		Collateral = Physics2D.OverlapCircleAll(transform.position,1.5f);

		foreach(Collider2D col in Collateral){
			if(col.rigidbody2D && col.gameObject != this.gameObject){
				if(col.gameObject.name.Contains("Brick")){

					if(col.gameObject.GetComponent<BrickShatter>()){
							// The integer Random.Range excludes its max. With
							// CannonExplosionModifier 0 and a positive exponent, the Pow term is
							// 0, so the damage is 5, 6 or 7.
							col.gameObject.GetComponent<BrickShatter>().ApplyDamage(Random.Range(5,8 + (int)Mathf.Pow(ProfileData.CannonExplosionModifier/4f,ProfileData.ExplodeExponent)),false,0);
						}
				
					// The upward force is 250 + 1.5·Pow(modifier, exponent); for example, modifier
					// 4 and exponent 2 gives 250 + 24 = 274. It is applied at the projectile's
					// position, so bricks off to one side also spin.
					col.rigidbody2D.AddForceAtPosition(new Vector3(Random.Range(-200f,200f),250f + 1.5f*Mathf.Pow(ProfileData.CannonExplosionModifier,ProfileData.ExplodeExponent),0f),gameObject.transform.position);
				
			

				}
				
				// These name checks are independent ifs inside the rigidbody check. Tables and
				// chairs add 0.2 of the modifier to the upward force, while chandeliers add only
				// 0.01.
				if(col.gameObject.name.Contains("Table")){
					col.rigidbody2D.AddForceAtPosition(new Vector3(Random.Range(-200f,200f),250f + ProfileData.CannonExplosionModifier*0.2f,0f),gameObject.transform.position);
				}
					if(col.gameObject.name.Contains("Chair")){
					col.rigidbody2D.AddForceAtPosition(new Vector3(Random.Range(-200f,200f),250f + ProfileData.CannonExplosionModifier*0.2f,0f),gameObject.transform.position);
				}
					if(col.gameObject.name.Contains("Chandelier")){
					col.rigidbody2D.AddForceAtPosition(new Vector3(Random.Range(-200f,200f),250f + ProfileData.CannonExplosionModifier*0.01f,0f),gameObject.transform.position);
				}
				
				if(col.gameObject.name.Contains("Archer")){
					// Any object with a rigidbody and "Archer" in its name must carry an Archer
					// component here.
					col.gameObject.GetComponent<Archer>().Die();
				}
			}
		}
		
		Instantiate(Explosion,transform.position,Quaternion.Euler(Vector3.zero));
		
		if(Camera.mainCamera.GetComponent<CameraShake>()){
			Camera.mainCamera.GetComponent<CameraShake>().StartShake();
		}
		Destroy(this.gameObject);
	}
}
