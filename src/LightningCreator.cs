/*
 * Every five seconds, if ThrowBolts is set, a strike happens with StrikeChance percent odds: the
 * roll is 0 to 99, so 30 means 30 in 100.
 */
using UnityEngine;

public class LightningCreator : MonoBehaviour
{
	public GameObject LightningObject;
	public AudioClip LightningSound;
	public int StrikeChance;
	public bool ThrowBolts;
	public SpriteRenderer Lightflash;
	
	// Use this for initialization
	void Start ()
	{
		InvokeRepeating ( "Strike", 5f, 5f);
	}
	
	public void Strike()
	{
		if(ThrowBolts == true && Random.Range ( 0, 100 ) < StrikeChance )
		{
			this.GetComponent<Animator>().SetTrigger ("Flash");
			// The bolt spawns at a whole-number x from -12 to 12 and at height 7.2.
			Instantiate( LightningObject, new Vector3 (Random.Range ( -12, 13 ), 7.2f, 0f), this.transform.rotation );
			this.GetComponent<ImpactSounds>().MakeCustomNoise(LightningSound, Random.Range ( 3f, 4f ));
		}
	}
}
