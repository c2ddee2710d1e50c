/*
 * Turns this object about Y by a random 0, 90, 180 or 270 degrees once at start; integer
 * Random.Range yields 0 to 3.
 */
using UnityEngine;

public class RandomDirection : MonoBehaviour {
	float DirectionY;
	float DirectionZ;
	float DirectionX;
	Transform MyTransform;
	void Start () {
		MyTransform = transform;
		DirectionZ=Random.Range(0,4);
		DirectionZ=Mathf.RoundToInt(DirectionZ);
		if (DirectionZ==1){MyTransform.Rotate(new Vector3(0,90,0));}
		if (DirectionZ==2){MyTransform.Rotate(new Vector3(0,180,0));}
		if (DirectionZ==3){MyTransform.Rotate(new Vector3(0,270,0));}
	}
}
