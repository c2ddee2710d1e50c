/*
 * Fades this object's light up from zero at FadeInRate per second toward MaxIntensity. Once
 * TimeBeforeFadeout seconds have passed since the first Update, it fades down at FadeOutRate per
 * second. Without a light it does nothing.
 */
using UnityEngine;

public class LightFadeInOut : MonoBehaviour
{
	public float MaxIntensity;
	public float FadeInRate;
	public float FadeOutRate;
	public float TimeBeforeFadeout;
	private string CurrentOrders;
	private float CurrentTime;
	
	// Use this for initialization
	void Start ()
	{
		if(light)
		{
			light.intensity = 0;
			CurrentOrders = "fadein";
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(light)
		{
			CurrentTime += Time.deltaTime;
			
			if(CurrentOrders == "fadein" && light.intensity < MaxIntensity)
			{
				light.intensity += FadeInRate * Time.deltaTime;
			}
			
			if(CurrentOrders == "fadeout" && light.intensity > 0)
			{
				light.intensity -= FadeOutRate * Time.deltaTime;
			}
			
			if(CurrentTime >= TimeBeforeFadeout)
			{
				CurrentOrders = "fadeout";
			}
		}
	}
}
