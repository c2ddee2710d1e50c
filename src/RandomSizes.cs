/*
 * Randomizes each axis of the local scale once, within MaxStretch of its starting value, then
 * disables itself. A scale of 1 with MaxStretch 0.2 gives 0.8 to 1.2.
 */
using UnityEngine;

public class RandomSizes : MonoBehaviour {
	public float MaxStretch;
	void Start () {
		transform.localScale=new Vector3(Random.Range(transform.localScale.x-MaxStretch,transform.localScale.x+MaxStretch),Random.Range(transform.localScale.y-MaxStretch,transform.localScale.y+MaxStretch),Random.Range(transform.localScale.z-MaxStretch,transform.localScale.z+MaxStretch));
		GetComponent<RandomSizes>().enabled=false;
	}
	
	void Update () {
	}
}
