/*
 * Streams the default webcam onto this object's material, starting it in Start and stopping it
 * when the object is destroyed.
 */
using UnityEngine;

public class CameraCube : MonoBehaviour {

	WebCamTexture mycam;

	void Start ()
	{
		mycam = new WebCamTexture();
		renderer.material.mainTexture = mycam;
		mycam.Play();
	}
	
	void Update ()
	{
	
	}
	
	void OnDestroy ()
	{
		mycam.Stop();
	}
}
