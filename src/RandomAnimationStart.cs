/*
 * Stops the animation, then plays it after a random delay of up to RandomStartTime seconds.
 */
using UnityEngine;

public class RandomAnimationStart : MonoBehaviour {
	public float RandomStartTime;


	void Start () {
		animation.Stop();
		Invoke ("StartAnimation", Random.Range (0,RandomStartTime));
	}
	
	void Update () {
	
	}
	void StartAnimation(){
		animation.Play();
	}
}
