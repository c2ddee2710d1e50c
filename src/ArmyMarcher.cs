/*
 * Moves the object along world x at Speed units per second until x reaches 35, then snaps it back
 * to x = -20 with y and z kept, so it loops.
 */
using UnityEngine;

public class ArmyMarcher : MonoBehaviour {

	public float Speed;
	
	void Start () {
	
	}

	void Update () {
		//Marching army...wrap em around when they're done.
		if(transform.position.x < 35)
		{
			transform.Translate(new Vector3(Speed * Time.deltaTime,0,0),Space.World);
		}
		else
		{
			transform.position = new Vector3(-20,transform.position.y,transform.position.z);
		}
	}
}
