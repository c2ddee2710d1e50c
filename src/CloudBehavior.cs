/*
 * Moves a cloud along its local x at a speed scaled once at Start by a random 0.5 to 2. When it
 * leaves view, its x is mirrored about the main camera.
 */
using UnityEngine;

public class CloudBehavior : MonoBehaviour {

	public float Speed;
	
	// Use this for initialization
	void Start () {
		Speed *= Random.Range (.5f, 2);
	}
	
	void OnBecameInvisible()
	{
		if (GameObject.Find ("Main Camera"))
		{
			// Example: camera x 10, cloud x 25 gives NegativeX 5, so the cloud moves to x -5, 15
			// units on the far side.
			float NegativeX = transform.position.x - GameObject.Find ("Main Camera").transform.position.x * 2;
			
			transform.position = new Vector3(-NegativeX, transform.position.y, transform.position.z);
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
		transform.Translate (new Vector3(Speed, 0, 0) * Time.deltaTime);
	}	
}
