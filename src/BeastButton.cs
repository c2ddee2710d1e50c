using UnityEngine;

public class BeastButton : MonoBehaviour {

	public GameObject OpenedWindow;

	/// <summary>
	/// Has no caller in this class, so it must be reached by name, for example through a message or
	/// a UI event.
	/// </summary>
	void OpenWindow()
	{
		OpenedWindow.SetActive(true);
	}
}
