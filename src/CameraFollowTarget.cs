/*
 * Slides the camera along x toward a target and lets the arrow keys move that target left or right
 * at 5 units per second.
 */
using UnityEngine;

public class CameraFollowTarget : MonoBehaviour
{

	public GameObject Target;

	void Start ()
	{
	}

	void Update () 
	{
		if(transform.position.x < Target.transform.position.x){
			// Speed is the full 3D distance divided by 3.2 per second. At 6.4 units apart the
			// camera moves 2 units/s, so it eases in as it closes.
			transform.Translate (new Vector3((Vector3.Distance (transform.position, Target.transform.position) / 3.2f) * Time.deltaTime, 0 , 0));
		}
		if(transform.position.x > Target.transform.position.x){
			transform.Translate (-new Vector3((Vector3.Distance (transform.position, Target.transform.position) / 3.2f) * Time.deltaTime, 0 , 0));
		}

		if (Input.GetKey (KeyCode.LeftArrow)) {
			Target.transform.Translate (new Vector3(-5 * Time.deltaTime, 0, 0));
		}
		if (Input.GetKey (KeyCode.RightArrow)) {
			Target.transform.Translate (new Vector3(5 * Time.deltaTime, 0, 0));
		}

	
	}
}
