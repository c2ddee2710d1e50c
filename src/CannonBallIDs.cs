/*
 * Holds an inspector-assigned array of cannon ball objects and has no behaviour of its own.
 */
using UnityEngine;

public class CannonBallIDs : MonoBehaviour
{
	public GameObject[] CannonBalls;
	void Start ()
	{
	
	}
}
