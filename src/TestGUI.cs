/*
 * Draws a single styled "Click" button, 100 by 30, at (10, 90); clicking it has no effect.
 */
using UnityEngine;

public class TestGUI : MonoBehaviour {
	
	public GUIStyle Style;
	
	// Use this for initialization
	void Start () {
	
	}
	
	void OnGUI () {
	
		if(GUI.Button(new Rect(10,90,100,30),"Click",Style)){
		}
	}
}
