using UnityEngine;

public class HideCursor : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Hides the system cursor for as long as this scene runs.
		Screen.showCursor = false;
	}
	

}
