/*
 * Plays sounds through short-lived spawned audio objects. A hard enough 2D collision picks a
 * random clip from the list, and MakeCustomNoise plays a given clip on request. Each spawned
 * object's lifetime is set to its clip's length.
 */
using UnityEngine;

public class ImpactSounds : MonoBehaviour {

	public GameObject LooseSound;
	
	public float Volume;
	public AudioClip[] PossibleAudioEffects;
	private float ClipLength;
	/// <summary>
	/// Holds only the most recently spawned sound; earlier ones are no longer referenced here.
	/// </summary>
	private GameObject newsound;
	private bool CanFrac;
	
	public bool SuppressImpacts;
	
	void Start () {
		// A Volume left at zero falls back to full volume, 1.
		if(Volume == 0)
		Volume = 1.0f;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		if(!SuppressImpacts)
		{
		// Only impacts faster than 2 units per second make a sound, and an empty clip list turns
		// them off.
		if(col.relativeVelocity.magnitude > 2 && PossibleAudioEffects.Length > 0)
		{
			newsound = (GameObject)Instantiate(LooseSound, transform.position, transform.rotation);
			// The int range excludes Length, so it gives indices 0..Length-1.
			newsound.audio.clip = PossibleAudioEffects[Random.Range(0, PossibleAudioEffects.Length)];
			newsound.audio.pitch = Random.Range(0.9f, 1.1f);
			newsound.audio.volume = Volume;
			newsound.audio.Play();
			newsound.GetComponent<DecayAndDisappear>().TimeBeforeDie = newsound.audio.clip.length;
		}
		}
	}
	
	
	void Kill()
	{
		Destroy(newsound);
	}
	
	public void MakeCustomNoise(AudioClip clip, float vol)
	{
		newsound = (GameObject)Instantiate(LooseSound, transform.position, transform.rotation);
			newsound.audio.clip = clip;
			newsound.audio.pitch = Random.Range(0.9f, 1.1f);
			newsound.audio.volume = vol;
			
			// A volume above 1 is also turned into a larger minDistance: GiftBox's volume 5 adds 4
			// to it.
			if(vol > 1.0f)
			newsound.audio.minDistance +=vol -1;
			
			newsound.audio.Play();
			newsound.GetComponent<DecayAndDisappear>().TimeBeforeDie = newsound.audio.clip.length;	
	}
}
