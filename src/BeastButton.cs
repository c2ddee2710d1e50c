using UnityEngine;

public class BeastButton : MonoBehaviour {

	public GameObject OpenedWindow;

	/// <summary>
	/// Reached by name, through a message or a UI event.
	/// </summary>
	void OpenWindow()
	{
		OpenedWindow.SetActive(true);
	}
}
