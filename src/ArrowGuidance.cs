/*
 * Tilts an arrow nose-up while it rises and nose-down while it falls, until three seconds pass or
 * it first collides, whichever comes first.
 */
using UnityEngine;

public class ArrowGuidance : MonoBehaviour {

	GameObject Cannon;
	public float GuidancePower;
	bool TrackingStopped = false;
	public bool Dead;
	Vector3 UpGoal = new Vector3(0,180,90);
	Vector3 DownGoal = new Vector3(0,180,-90);
	
	void Start () {
		if(GameObject.Find("Cannon_Pipe"))
		{
			Cannon = GameObject.Find("Cannon_Pipe");
		}
		Invoke("StopTracking",3);
	}
	
	void StopTracking(){
		TrackingStopped = true;
		
	}
	
	void OnCollisionEnter2D (Collision2D col) {
			Dead = true;
			StopTracking();
	}
	
	void LateUpdate () {
		//rotatation sheit..
		if(TrackingStopped == false)
		{
			float y = rigidbody2D.velocity.y;
	        if(y > 0)
	        {
				// The turn rate in degrees per second is 10 times the vertical speed; when falling
				// y is negative, so -10 * y keeps it positive, e.g. y = -4 gives 40.
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(UpGoal),10 * y * Time.deltaTime);
			}
			
			if(y < 0)
	        {
				transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.Euler(DownGoal),-10 * y * Time.deltaTime);
			}
		}
	}
}
