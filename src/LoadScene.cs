/*
 * Each method starts a fade to a named scene through the TransitionFade on the Transition object:
 * the scene name and the FadeInNow flag are set first, then FadeOut is called.
 */
using UnityEngine;

public class LoadScene : MonoBehaviour
{
	public void LoadHomeBase ()
	{
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "HomeBase";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void LoadStegoSlots ()
	{
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "SlotMachineGame";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
}
