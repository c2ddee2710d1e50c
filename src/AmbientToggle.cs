/*
 * Swaps the AudioSource between day and night clips; Start loads night silently, and each toggle
 * plays day always and night only outside winter.
 */
using UnityEngine;

public class AmbientToggle : MonoBehaviour {

	public AudioClip DayAmbience;
	public AudioClip NightAmbience;
	
	void Start () {
		//Set night stuff here.
		audio.Stop();
		audio.clip = NightAmbience;
	}
	public void ToggleAmbience(){
		// A clip matching neither field leaves the toggle doing nothing.
		if(audio.clip == DayAmbience)
		{
			audio.clip = NightAmbience;
			if(ProfileData.CurrentSeason != (int)ProfileData.Season.Winter)
			{
				audio.Play();
			}
			else
			{
				audio.Stop();
			}
		}
		else
		if(audio.clip == NightAmbience)
		{
			audio.clip = DayAmbience;
			audio.Play();
		}
	}
}
