/*
 * Nudges the attached interactive cloth with a tiny force every LateUpdate.
 */
using UnityEngine;

public class Cape : MonoBehaviour {
	

	void LateUpdate () 
	{
		GetComponent<InteractiveCloth>().AddForceAtPosition (new Vector3(0.01f, 0.01f, 0.01f), transform.position, 0.1f);
	}
}
