/*
 * On its first 2D collision, the crate plays its attached audio, waits half a second, then spawns
 * a break effect, random batches of meat, ore, coin and stone items, and an explosion effect at
 * its position before destroying itself. The Squeezed flag keeps later collisions from repeating
 * this.
 */
using UnityEngine;
using System.Collections;

public class BonusCrate : MonoBehaviour 
{
	
	public GameObject BreakEffect;
	public GameObject ExplosionFX;
	public GameObject MeatItem;
	public GameObject CoinsItem;
	public GameObject OreItem;
	public GameObject StoneItem;
	bool Squeezed;

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnCollisionEnter2D (Collision2D col)
	{
		// Only the first collision starts Squeeze, so the resources are given once.
		if(!Squeezed)
		{
			Squeezed = true;
			StartCoroutine("Squeeze");
		}
	}
	
	IEnumerator Squeeze()
	{
		audio.Play();
		
		// The delay lets the sound play before GiveResources destroys the object.
		yield return new WaitForSeconds(0.5f);
		GiveResources();
	}
	
	void GiveResources()
	{
		Instantiate(BreakEffect,transform.position, Quaternion.Euler(new Vector3 (0,0,0)));
		// The integer Random.Range(0,11) gives 0 to 10, and i <= count runs count+1 times, so each
		// item type spawns 1 to 11 copies; count 0 still gives one.
		for (int count = Random.Range(0,11), i = 0; i <= count; i=i+1) 
		{
		Instantiate(MeatItem,transform.position, Quaternion.identity);
		}
		for (int count = Random.Range(0,11), i = 0; i <= count; i=i+1) 
		{
			Instantiate(OreItem,transform.position, Quaternion.identity);
		}
		for (int count = Random.Range(0,11), i = 0; i <= count; i=i+1) 
		{
			Instantiate(CoinsItem,transform.position, Quaternion.identity);
		}
		for (int count = Random.Range(0,11), i = 0; i <= count; i=i+1) 
		{
			Instantiate(StoneItem,transform.position, Quaternion.identity);
		}
		
		Instantiate(ExplosionFX,transform.position, transform.rotation);

		Destroy(gameObject);	
	}
}
