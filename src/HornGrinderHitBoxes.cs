using UnityEngine;

/// <summary>
/// Holds a position index and a grinder reference for hit boxes.
/// </summary>
public class HornGrinderHitBoxes : MonoBehaviour {

	public int Position;
	public GameObject HornGrinder;
	
	// Update is called once per frame
	void Update () {
	
	}
}
