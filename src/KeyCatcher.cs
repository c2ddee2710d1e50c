/*
 * Stores the name of the key in any key event as SaveLoadSettings.AimUp and logs it.
 */
using UnityEngine;

public class KeyCatcher : MonoBehaviour
{
	public string keyPressed;
	// Use this for initialization
	void Start ()
	{

	}
	
	void OnGUI()
	{
		Event e = Event.current;
        if (e.isKey)
		{
			SaveLoadSettings.AimUp = string.Empty + e.keyCode;
			Debug.Log ("Detected key code: " + e.keyCode);
		}
	}
}
