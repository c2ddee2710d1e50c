using UnityEngine;

public class HealProjectile : MonoBehaviour {

	public Vector3 Target;
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	// Moves half the remaining distance each frame, so it slows near Target and never quite
	// reaches it.
	transform.position = Vector3.Lerp(transform.position, Target, 0.5f);
	}
}
