/*
 * Every FlickerFrequency seconds picks a new whole-number target brightness, and every 0.02
 * seconds blends the light toward it by ChangeSpeed times the frame time.
 */
using UnityEngine;

public class LightFlicker : MonoBehaviour
{
	public int MinBrightness;
	public int MaxBrightness;
	public float FlickerFrequency;
	public float ChangeSpeed;
	
	private Light MyLight;
	private float BrightnessToBlendTo;
	
	// Use this for initialization
	void Start ()
	{
		MyLight = this.gameObject.light;
		InvokeRepeating( "ChangeBrightness", FlickerFrequency, FlickerFrequency );
		InvokeRepeating( "UpdateIntensity", 0f, 0.02f );
	}
	
	private void UpdateIntensity()
	{
		MyLight.intensity = Mathf.Lerp( MyLight.intensity, BrightnessToBlendTo, ChangeSpeed * Time.deltaTime );
	}
	
	private void ChangeBrightness()
	{
		// The integer overload excludes the maximum, so bounds of 1 and 4 give 1, 2 or 3.
		BrightnessToBlendTo = Random.Range( MinBrightness, MaxBrightness );
	}
}
