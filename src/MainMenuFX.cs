/*
 * Every six seconds spawns ExplosionPrefab at a random x between -2 and 2 and a height of 1.5,
 * then shrinks it to a tenth of unit scale.
 */
using UnityEngine;

public class MainMenuFX : MonoBehaviour
{
	public GameObject ExplosionPrefab;
	
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating( "Explode", 6f, 6f );
	}
	
	private void Explode()
	{
		float Randomness = Random.Range ( -2f, 2f );
		Vector3 JoyfullCatharsisSpot = new Vector3( Randomness, 1.5f, 0.15f );
		GameObject FireFlower = (GameObject)Instantiate( ExplosionPrefab, JoyfullCatharsisSpot, this.transform.rotation );
		FireFlower.transform.localScale = new Vector3( 0.1f, 0.1f, 0.1f );
	}
}
