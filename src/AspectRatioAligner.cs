using UnityEngine;

public class AspectRatioAligner : MonoBehaviour {

	//Aligns front scenery to centered on background, not view.
	public float horizontal;
	public float vertical;
	// Use this for initialization
	void Start () {
		// Viewport coordinates run 0 to 1, so horizontal 0.5 and vertical 0.5 place the object at
		// the GUI camera's centre.
		transform.position = GameObject.Find("GUICamera").camera.ViewportToWorldPoint(new Vector3(horizontal,vertical,0));
		// Pushes the object 20 units deeper along z after placement.
		transform.Translate(new Vector3(0,0,20),Space.World);
	}
	
	// Update is called once per frame
	void Update () {
	}
}
