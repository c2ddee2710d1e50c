/*
 * When the scene starts, applies the saved master volume to the global audio listener, if the
 * settings object exists.
 */
using UnityEngine;

public class SetListenerVolume : MonoBehaviour {

	void Start () {
		if (GameObject.Find ("SettingsManager"))
		{
			AudioListener.volume = GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume;
		}
	}
}
