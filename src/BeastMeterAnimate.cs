using UnityEngine;

public class BeastMeterAnimate : MonoBehaviour {

	public GameObject HealthBar;

	// Update is called once per frame
	void Update () {

		if(HealthBar)
		{
			// Moves toward the health bar width at 15 units per second, so the backing meter
			// trails behind damage and healing; it can overshoot slightly each frame and jitter
			// around the target.
			if(transform.localScale.x < HealthBar.transform.localScale.x)
			{
				transform.localScale += new Vector3(15.0f, 0.0f, 0.0f) * Time.deltaTime;
			}
			if(transform.localScale.x > HealthBar.transform.localScale.x)
			{
				transform.localScale -= new Vector3(15.0f, 0.0f, 0.0f) * Time.deltaTime;
			}
		}
	}
}
