/*
 * Keeps the game's settings across scenes. On startup it makes sure a folder exists under the
 * user's application data. It then loads Settings.bfs if present, or writes defaults, and writes
 * default bindings to Controls.bfs when that file is missing. After two seconds it loads the logo
 * scene. Other scripts find it on the "SettingsManager" object and call SaveSettings after
 * changing quality or volume.
 */
using System.IO;
using UnityEngine;
using System;

public class SaveLoadSettings : MonoBehaviour {

	private string SavePath;
	
	public float MasterVolume;
	
	//Graphical Settings
	int fullscreen;
	
	public static string AimUp;
	public static string AimDown;
	public static string Fire;
	public static string Shield;
	
	void Start () {
		Screen.showCursor = false;
		DontDestroyOnLoad (this.gameObject);
		SavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);

		if (!Directory.Exists(SavePath + "/Blasted Fortress"))
		{
			Directory.CreateDirectory(SavePath + "/Blasted Fortress");
		}
		
		if (File.Exists (SavePath + "/Blasted Fortress/Settings.bfs"))
		{
			Debug.Log ("Settings file found. Loading settings.");
			LoadSettings();
			
			
		}
		else
		{
			MasterVolume = 1f;
			SaveSettings();
		}
		
		// Start does not read an existing Controls.bfs; the static bindings are filled from it
		// only when LoadControlSettings is called.
		if (!File.Exists (SavePath + "/Blasted Fortress/Controls.bfs"))
		{
			AimUp = "A";
			AimDown = "D";
			Fire = "F";
			Shield = "Space";
			SaveControlSettings(AimUp, AimDown, Fire, Shield);
		}
		
		Invoke("MoveForward", 2);
		
	}
	
	void MoveForward()
	{
		Application.LoadLevel("LanviRexLogo");
	}
	
	void LoadSettings()
	{
		
		StreamReader sr = new StreamReader(SavePath + "/Blasted Fortress/Settings.bfs");
		string settings = sr.ReadToEnd();
		sr.Close();
		string[] lines = settings.Split("\r\n"[0]);
		
		// The line order must match SaveSettings: antialiasing, anisotropy, vsync, volume,
		// fullscreen.
		QualitySettings.antiAliasing = Convert.ToInt32(lines[0]);
		// Anisotropy values other than 0 or 1 leave the current setting unchanged.
		if (Convert.ToInt32(lines[1]) == 0)
		{
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		}
		if (Convert.ToInt32(lines[1]) == 1)
		{
			QualitySettings.anisotropicFiltering = AnisotropicFiltering.Enable;
		}
		
		Debug.Log ("Loading Anisotropy from file, it was " + Convert.ToInt32(lines[1]));
		QualitySettings.vSyncCount = Convert.ToInt32(lines[2]);
		
		Debug.Log ("Loading master volume as " + (float)Convert.ToDouble(lines[3]));
		MasterVolume = (float)Convert.ToDouble(lines[3]);
		
		if (Convert.ToInt32(lines[4]) == 0)
		{
			Screen.fullScreen = false;
		}
		else
		{
			Screen.fullScreen = true;
		}
	}
	
	public void SaveSettings()
	{
		int anisotropy;
		// Any mode other than Disable, ForceEnable included, is saved as 1 and loads back as
		// Enable.
		if (QualitySettings.anisotropicFiltering == AnisotropicFiltering.Disable)
		{
			anisotropy = 0;
		}
		else
		{
			anisotropy = 1;
		}

		if (Screen.fullScreen)
		{
			fullscreen = 1;
			Debug.Log ("Saving fullscreen as TRUE");
		}
		else if (Screen.fullScreen == false)
		{
			fullscreen = 0;
			Debug.Log ("Saving fullscreen as FALSE");
		}
		string PrefsSettings = QualitySettings.antiAliasing + "\r\n" + 
								anisotropy + "\r\n" + 
								QualitySettings.vSyncCount  + "\r\n" +
								MasterVolume + "\r\n" +
								fullscreen;
		File.WriteAllText(SavePath + "/Blasted Fortress/Settings.bfs", PrefsSettings);

	}
	
	public void SaveControlSettings(string RotateUp, string RotateDown, string Fire, string Shield)
	{
		string ControlSettings = RotateUp + "\r\n" + RotateDown + "\r\n" + Fire + "\r\n" + Shield;
		
		File.WriteAllText(SavePath + "/Blasted Fortress/Controls.bfs", ControlSettings);
		Debug.Log ("Saved control settings.");
	}
	
	public void LoadControlSettings()
	{
		StreamReader sr = new StreamReader(SavePath + "/Blasted Fortress/Controls.bfs");
		string controlsettings = sr.ReadToEnd();
		sr.Close();
		// Splits on the full "\r\n" pair, so the four entries carry no stray newline; the file
		// must hold at least four lines.
		string[] lines = controlsettings.Split(new string[] {"\r\n"}, StringSplitOptions.None);
		
		AimUp = lines[0];
		AimDown = lines[1];
		Fire = lines[2];
		Shield = lines[3];
		Debug.Log ("Loaded control settings: " + controlsettings);
	}
}
