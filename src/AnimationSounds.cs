using UnityEngine;

public class AnimationSounds : MonoBehaviour {

	public AudioClip SoundToPlay;
	public AnimationClip AnimationToUse;
	public float TimeToPlaySound;
	
	void Start () {
		//Setup sounds for animation, they just play on their own.
		audio.clip = SoundToPlay;
		// The event is added to the shared clip asset, so every object using that clip gets it;
		// the receiver is optional so objects without PlaySound don't error.
		AnimationEvent evt = new AnimationEvent();
		evt.time = TimeToPlaySound;
		evt.messageOptions = SendMessageOptions.DontRequireReceiver;
		evt.functionName = "PlaySound";
		AnimationToUse.AddEvent(evt);
	}
	
	void PlaySound(){
		audio.Play();
	}
}
