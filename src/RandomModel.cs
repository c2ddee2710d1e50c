/*
 * Puts one mesh, picked at random from PossibleMeshes, on this object at start.
 */
using UnityEngine;

public class RandomModel : MonoBehaviour {
	public Mesh[] PossibleMeshes;

	void Start () {
		// Casting the float range 0 to Length-0.01 down to int gives each index from 0 to
		// Length-1.
		int RandomHolder=(int)Random.Range(0,PossibleMeshes.Length-0.01f);
		GetComponent<MeshFilter>().mesh=PossibleMeshes[RandomHolder];
	}
	
	void Update () {
	
	}
}
