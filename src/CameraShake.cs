/*
 * Shakes the object around a fixed rest position. StartShake runs the Shake coroutine, which picks
 * five random x/y targets 0.03 s apart, with their range shrinking from 100% to 60% of
 * ShakeStrength. Meanwhile Update lerps the position toward the current target at 20 × deltaTime
 * per frame. StopShake then halts the coroutine and snaps back to the rest position.
 */
using UnityEngine;
using System.Collections;

public class CameraShake : MonoBehaviour
{

	public float ShakeTime;
	public float ShakeInterval;
	public float ShakeStrength;
	private float CurrentTime;
	private Vector3 ShakeTarget;
	public Vector3 PositionBeforeShaking;
	private bool TimeToShake;

	void Start ()
	{
		// The rest position is captured once. If the object moves later, every shake still ends
		// back at this point.
		PositionBeforeShaking = transform.position;
	}

	void Update ()
	{
		CurrentTime += 1 * Time.deltaTime;
		if (TimeToShake) {
			// Lerping instead of jumping smooths each offset, so the object only partly reaches a
			// target before the next one replaces it.
			transform.position = Vector3.Lerp (transform.position, ShakeTarget, 20 * Time.deltaTime);
		}
	}

	public void StartShake ()
	{
		// Started by string name so that StopCoroutine("Shake") can stop it.
		StartCoroutine ("Shake");
	}

	public IEnumerator Shake ()
	{
		TimeToShake = true;
		ShakeTarget = PositionBeforeShaking + new Vector3 (Random.Range (-ShakeStrength, ShakeStrength), Random.Range (-ShakeStrength, ShakeStrength), 0);
		yield return new WaitForSeconds (0.03f);
		ShakeTarget = PositionBeforeShaking + new Vector3 (Random.Range (-ShakeStrength * 0.9f, ShakeStrength * 0.9f), Random.Range (-ShakeStrength * 0.9f, ShakeStrength * 0.9f), 0);
		yield return new WaitForSeconds (0.03f);
		ShakeTarget = PositionBeforeShaking + new Vector3 (Random.Range (-ShakeStrength * 0.8f, ShakeStrength * 0.8f), Random.Range (-ShakeStrength * 0.8f, ShakeStrength * 0.8f), 0);
		yield return new WaitForSeconds (0.03f);
		ShakeTarget = PositionBeforeShaking + new Vector3 (Random.Range (-ShakeStrength * 0.7f, ShakeStrength * 0.7f), Random.Range (-ShakeStrength * 0.7f, ShakeStrength * 0.7f), 0);
		yield return new WaitForSeconds (0.03f);
		ShakeTarget = PositionBeforeShaking + new Vector3 (Random.Range (-ShakeStrength * 0.6f, ShakeStrength * 0.6f), Random.Range (-ShakeStrength * 0.6f, ShakeStrength * 0.6f), 0);
		yield return new WaitForSeconds (0.03f);
		StopShake ();
	}

	void StopShake ()
	{
		StopCoroutine("Shake");
		TimeToShake = false;
		transform.position = PositionBeforeShaking;
	}
}
