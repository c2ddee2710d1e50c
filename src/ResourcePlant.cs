/*
 * Holds a reference to a crop patch object; Start and Update do nothing.
 */
using UnityEngine;

public class ResourcePlant : MonoBehaviour {
	
	public GameObject MyCropPatch;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
}
