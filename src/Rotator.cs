using UnityEngine;

public class Rotator : MonoBehaviour {
	
	public float RotateSpeed;
	public float RotateSpeedMultiplier;
	public Vector3 RotationAxis;
	Transform MyTransform;
	
	// Use this for initialization
	void Start () {
		MyTransform = transform;
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per second is the product of both speeds; a multiplier of 0 stops the rotation.
		MyTransform.Rotate(RotationAxis, RotateSpeed * RotateSpeedMultiplier * Time.deltaTime );
	}
}
