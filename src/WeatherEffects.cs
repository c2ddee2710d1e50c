/*
 * Removes the scene's rain and snow objects outside spring and winter, then each flagged effect
 * destroys itself when out of season or on a random roll.
 */
using UnityEngine;

public class WeatherEffects : MonoBehaviour {

	public bool Rain;
	public bool Snow;
	public bool Leaves;
	
	// Use this for initialization
	void Start () 
	{
		if(ProfileData.CurrentSeason != (int)ProfileData.Season.Spring)
		{
			Destroy (GameObject.Find ("Weather_Rain"));
		}
		if(ProfileData.CurrentSeason != (int)ProfileData.Season.Winter)
		{
			Destroy (GameObject.Find ("Weather_Snow"));
		}
		
		if(Rain)
		{
			// A roll from 0 to 2 above 1.5 happens about a quarter of the time, skipping an
			// in-season effect.
			if(ProfileData.CurrentSeason != (int)ProfileData.Season.Spring || Random.Range (0.0f, 2.0f) > 1.5f)
			{
				audio.Stop();
				Destroy (gameObject);
			}
		}
		if(Snow)
		{
			if(ProfileData.CurrentSeason != (int)ProfileData.Season.Winter || Random.Range (0.0f, 2.0f) > 1.5f)
			{
				Destroy (gameObject);
			}
		}
		if(Leaves)
		{
			if(ProfileData.CurrentSeason != (int)ProfileData.Season.Fall || Random.Range (0.0f, 2.0f) > 1.5f)
			{
				Destroy (gameObject);
			}
		}
	}
	
	// Update is called once per frame
	void Update () 
	{
	}
}
