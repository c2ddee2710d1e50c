/*
 * Enables the Animator after a random 0–1 second delay, so copies spawned together start out of
 * step.
 */
using UnityEngine;

public class AnimationProperties : MonoBehaviour {

	void Start () {
		GetComponent<Animator>().enabled = false;
		Invoke("StartMe", Random.Range(0.0f, 1.0f));
	}
	
	void StartMe()
	{
		GetComponent<Animator>().enabled = true;
	}
}
