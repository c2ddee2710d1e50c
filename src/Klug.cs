/*
 * RockThrow spawns RockPrefab just up and right of this object and pushes it with a random force
 * of 900 to 1099 across and 400 to 499 up.
 */
using UnityEngine;

public class Klug : MonoBehaviour
{
	public GameObject RockPrefab;
	
	public void RockThrow()
	{
		GameObject myprefab = (GameObject)Instantiate(RockPrefab, this.transform.position + new Vector3(0.2f, 0.6f, 0f), Quaternion.identity );
		myprefab.rigidbody2D.AddForce(new Vector2(Random.Range(900, 1100), Random.Range(400, 500) ) );
	}
}
