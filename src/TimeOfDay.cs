/*
 * Advances a day fraction from 0 to 1 over SecondsPerDay seconds, wrapping back to 0, and drives a
 * light and a sky material from it. Once a second CheckTime decides night or day and cross-fades
 * the light's animation. Each frame Update moves two sky blend factors toward day or night and
 * clamps both to the range 0 to 1.
 */
using UnityEngine;

public class TimeOfDay : MonoBehaviour 
{
	
	public GameObject LightSource;
	
	public GameObject SkyBG;
	Material SkyMat;
	
	public int SecondsPerDay = 0;
	
	public float CurrentDayPercent = 0;
	float DayPercent = 0;
	
	public bool NightTime = false;
	
	
	
	
	
	
	// Use this for initialization
	void Start () {
		DayPercent = CurrentDayPercent;
		
		SkyMat = SkyBG.renderer.material;
		
		InvokeRepeating("CheckTime", 0, 1);
	}
	
	
	void CheckTime()
	{
		// Night covers fractions below 0.25 and from 0.725 up, and the NightTime flag makes each
		// crossfade start only when the state changes.
		if(DayPercent < 0.25f || DayPercent >= 0.725f)
		{
			if(NightTime == false)
			{
				NightTime = true;
				if(LightSource.animation)
				{
					LightSource.animation.CrossFade("Light_Midnight", 5f, PlayMode.StopAll);
				}
			}
		}
		else
		{
			if(NightTime)
			{
				NightTime = false;
				LightSource.animation.CrossFade("Light_Noon", 5f, PlayMode.StopAll);
			}
		}
	}
	
	
	
	// Update is called once per frame
	void Update () 
	{
		if(DayPercent < 1)
		{
			// With SecondsPerDay 120, each second adds 1/120, so a full cycle takes two minutes.
			DayPercent += (1f/SecondsPerDay) * Time.deltaTime;
		}
		else
		{
			DayPercent = 0;
		}
		
		
		// The daytime blend only runs while the light's intensity is below 0.6.
		if(DayPercent >= 0.15f && DayPercent < 0.65f && LightSource.light.intensity < 0.6)
		{
			float day1 = SkyMat.GetFloat("_Factor1");
			if(SkyMat.GetFloat("_Factor1") < 1)
			{
				// Factors move ten times faster than the day fraction, so with SecondsPerDay 100 a
				// full 0 to 1 blend takes about ten seconds.
				SkyMat.SetFloat("_Factor1", day1 += (10f/SecondsPerDay) * Time.deltaTime);
			}
			
			float day2 = SkyMat.GetFloat("_Factor2");
			if(SkyMat.GetFloat("_Factor1") > 0)
			{
				SkyMat.SetFloat("_Factor2", day2 -= (10f/SecondsPerDay) * Time.deltaTime);
			}
		}
		
		if(DayPercent < 0.15f || DayPercent >= 0.65f)
		{
			float day2 = SkyMat.GetFloat("_Factor2");
			if(SkyMat.GetFloat("_Factor2") < 1)
			{
				SkyMat.SetFloat("_Factor2", day2 += (10f/SecondsPerDay) * Time.deltaTime);
			}
			
			float day1 = SkyMat.GetFloat("_Factor1");
			if(SkyMat.GetFloat("_Factor1") > 0)
			{
				SkyMat.SetFloat("_Factor1", day1 -= (10f/SecondsPerDay) * Time.deltaTime);
			}
		}
		
		if(SkyMat.GetFloat("_Factor1") > 1)
		{
			SkyMat.SetFloat("_Factor1", 1f);
		}
		if(SkyMat.GetFloat("_Factor1") < 0)
		{
			SkyMat.SetFloat("_Factor1", 0);
		}
		
		
		
		if(SkyMat.GetFloat("_Factor2") > 1)
		{
			SkyMat.SetFloat("_Factor2", 1);
		}
		if(SkyMat.GetFloat("_Factor2") < 0)
		{
			SkyMat.SetFloat("_Factor2", 0);
		}
	}
}
