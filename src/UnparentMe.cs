using UnityEngine;

public class UnparentMe : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Detaches while keeping the world position. From then on the object no longer moves with,
		// or is destroyed with, its former parent.
		transform.parent = null;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
