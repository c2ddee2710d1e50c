/*
 * Drives the options menu. Start fills the resolution popup from Screen.resolutions, writes the
 * current quality settings into the labels and syncs the volume slider. It then deactivates the
 * resolution panel and this object. Each button handler changes one QualitySettings value, updates
 * its label and calls SaveSettings on the SaveLoadSettings of the "SettingsManager" object. Start
 * must run while these UI objects are active, because it finds them by name.
 */
using UnityEngine;

using System.Collections.Generic;

public class SettingsManager : MonoBehaviour {

	/// <summary>
	/// Entries take the form "1920x1080 60hz", which OnResolutionChange parses back into numbers.
	/// </summary>
	private List<string> SupportedResolutions = new List<string>();
	
	/// <summary>
	/// Splitting on both space and 'x' breaks "1920x1080 60" into width, height and refresh rate.
	/// </summary>
	private char[] delimiterChars = {' ', 'x'};
	
	UILabel AALabel;
	UILabel AFLabel;
	UILabel VsyncLabel;
	
	UILabel VolumeLabel;
	
	Resolution[] reslist;
	
	int volumechangetimes;
	
	public GameObject ResList;
	
	void Start()
	{
		
		reslist = Screen.resolutions;
		foreach(Resolution res in reslist)
		{
			SupportedResolutions.Add (res.width + "x" + res.height + " " + res.refreshRate + "hz");
		}
		AALabel = GameObject.Find ("LabelAntialiasing").GetComponent<UILabel>();
		AFLabel = GameObject.Find ("LabelAnisotropy").GetComponent<UILabel>();
		VsyncLabel = GameObject.Find ("LabelVsync").GetComponent<UILabel>();
		
		VolumeLabel = GameObject.Find ("LabelVolume").GetComponent<UILabel>();
		
		GameObject.Find("Slider_Volume").GetComponent<UISlider>().value = GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume;
		
		if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Enable || QualitySettings.anisotropicFiltering == AnisotropicFiltering.ForceEnable)
		{
			AFLabel.text = "Anisotropic Filtering: On";
		}
		else
		{
			AFLabel.text = "Anisotropic Filtering: Off";
		}
		
		// Antialiasing values other than 0, 2, 4 or 8 leave the label text unchanged.
		if (QualitySettings.antiAliasing == 0)
		{
			AALabel.text = "Antialiasing: Off";
		}
		else if (QualitySettings.antiAliasing == 2)
		{
			AALabel.text = "Antialiasing: 2x";
		}
		else if (QualitySettings.antiAliasing == 4)
		{
			AALabel.text = "Antialiasing: 4x";
		}
		else if (QualitySettings.antiAliasing == 8)
		{
			AALabel.text = "Antialiasing: 8x";
		}
		
		if (QualitySettings.vSyncCount == 0)
		{
			VsyncLabel.text = "V-Sync: Off";
		}
		else
		{
			VsyncLabel.text = "V-Sync: On";
		}
		
		GameObject.Find("Popup List").GetComponent<UIPopupList>().items = SupportedResolutions;
		GameObject.Find("Panel_ResList").SetActive (false);
		gameObject.SetActive(false);
	}
	
	public void OnResolutionChange()
	{
		string settingString = ResList.GetComponent<UIPopupList>().value;

		// Skips the placeholder entries, which do not describe a resolution.
		if (settingString != "0x0 0hz" && settingString != "Select Resolution")
		{
			string[] parts = new string[2];
			// "1920x1080 60hz" becomes "1920x1080 60" and then ["1920", "1080", "60"]. A part that
			// fails to parse stays 0.
			settingString = settingString.Replace("hz", string.Empty);
			
			parts = settingString.Split(delimiterChars,3);
			int screenWidth = 0;
			int screenHeight = 0;
			int screenRR = 0;
			int.TryParse(parts[0], out screenWidth);
			int.TryParse(parts[1], out screenHeight);
			int.TryParse(parts[2], out screenRR);
			
			Debug.Log ("Screen width: " + screenWidth);
			Debug.Log ("Screen height: " + screenHeight);
			Debug.Log ("Screen refresh: " + screenRR + "hz");
			
			// Keeps the current fullscreen state and changes only the size and refresh rate.
			Screen.SetResolution(screenWidth, screenHeight, Screen.fullScreen, screenRR);
		}

		
	}
	
	public void ToggleWindowed()
	{
		// SaveSettings reads Screen.fullScreen, so the toggle is done before saving.
		Screen.fullScreen = !Screen.fullScreen;
		GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void OnVolumeChange()
	{
		// The first call is ignored; only later calls apply the slider's value.
		volumechangetimes++;
		if (volumechangetimes > 1)
		{
			SetVolume(GameObject.Find("Slider_Volume").GetComponent<UISlider>().value);
		}
	}
	
	public void SetAnisoOn()
	{
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		AFLabel.text = "Anisotropic Filtering: On";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetAnisoOff()
	{
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		AFLabel.text = "Anisotropic Filtering: Off";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetSyncOn()
	{
		QualitySettings.vSyncCount = 1;
		VsyncLabel.text = "V-Sync: On";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetSyncOff()
	{
		QualitySettings.vSyncCount = 0;
		VsyncLabel.text = "V-Sync: Off";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetAA0()
	{
		QualitySettings.antiAliasing = 0;
		AALabel.text = "Antialiasing: Off";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetAA2()
	{
		QualitySettings.antiAliasing = 2;
		AALabel.text = "Antialiasing: 2x";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetAA4()
	{
		QualitySettings.antiAliasing = 4;
		AALabel.text = "Antialiasing: 4x";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	public void SetAA8()
	{
		QualitySettings.antiAliasing = 8;
		AALabel.text = "Antialiasing: 8x";
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
	}
	
	void SetVolume(float value)
	{
		// Stores the value on the shared settings object, writes it to disk, then applies it to
		// the listener.
		GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume = value;
		GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().SaveSettings();
		AudioListener.volume = GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume;
	}
}
