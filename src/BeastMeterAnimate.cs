using UnityEngine;

public class BeastMeterAnimate : MonoBehaviour {

	public GameObject HealthBar;
	// The meter's width with its fraction: the widget holds whole units.
	float MeterWidth;

	void Start () {
		MeterWidth = GetComponent<UISprite>().width;
	}

	// Update is called once per frame
	void Update () {

		if(HealthBar)
		{
			// Moves toward the health bar width at 15 units per second, so the backing meter
			// trails behind damage and healing; it can overshoot slightly each frame, and the
			// widget shows the nearest whole width.
			if(MeterWidth < HealthBar.GetComponent<UISprite>().width)
			{
				MeterWidth += 15.0f * Time.deltaTime;
			}
			else if(MeterWidth > HealthBar.GetComponent<UISprite>().width)
			{
				MeterWidth -= 15.0f * Time.deltaTime;
			}
			GetComponent<UISprite>().width = Mathf.RoundToInt(MeterWidth);
		}
	}
}
