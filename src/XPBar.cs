/*
 * Animates experience gain on an NGUI bar whose width is twice ProfileData.Ancillary1, drawing
 * from a static queue shared by every XPBar. AddXPToQueue adds points and restarts AddXP, which
 * spends one point per pass with a sprite flash and reruns itself until the queue empties, then
 * enables the wrap-up finish button if that panel exists.
 */
using UnityEngine;
using System.Collections;

public class XPBar : MonoBehaviour {

	private static int XPQueue;
	private static int MaxXPValue = 24;

	void Start () {
		if(GameObject.Find ("XPBar"))
		{
			GameObject.Find ("XPBar").GetComponent<UISprite>().width = ProfileData.Ancillary1*2;
		}
	}

	void OnLevelWasLoaded(int level) {

		if(GameObject.Find ("XPBar") && level > -1)
		{
			GameObject.Find ("XPBar").GetComponent<UISprite>().width = ProfileData.Ancillary1*2;
		}

	}

	public void AddXPToQueue(int amount)
	{
		// Zero or negative amounts still queue one point.
		if(amount > 0)
		{
			XPQueue = XPQueue + amount;
		}
		else
		{
			XPQueue = XPQueue + 1;
		}
		// Stopping by name before restarting keeps a single AddXP chain running on this component.
		StopCoroutine("AddXP");
		GameObject.Find ("XPParticles").GetComponent<UISprite>().alpha=0.0f;
		StartCoroutine("AddXP");
	}

	IEnumerator AddXP()
	{
		if(XPQueue>0)
		{
			XPQueue--;
		}
		// At 24 a pass resets the bar to 0 and adds a progress point instead; from 23 with two
		// queued points the bar reaches 24, then rolls over.
		if(ProfileData.Ancillary1 < MaxXPValue)
		{
			if(GameObject.Find ("XPBar"))
			{
				GameObject.Find ("XPBar").audio.Play();
			}
			GameObject.Find ("XPParticles").GetComponent<UISprite>().alpha=1.0f;
			ProfileData.Ancillary1++;
			
			GameObject.Find ("XPParticles").GetComponent<UISprite>().spriteName="XPEffect1";
			yield return new WaitForSeconds(0.025f);
			GameObject.Find ("XPParticles").GetComponent<UISprite>().spriteName="XPEffect2";
			yield return new WaitForSeconds(0.025f);
			GameObject.Find ("XPParticles").GetComponent<UISprite>().spriteName="XPEffect3";
			yield return new WaitForSeconds(0.025f);
			GameObject.Find ("XPParticles").GetComponent<UISprite>().spriteName="XPEffect4";
			yield return new WaitForSeconds(0.025f);
			GameObject.Find ("XPParticles").GetComponent<UISprite>().alpha=0.5f;
			yield return new WaitForSeconds(0.025f);
			GameObject.Find ("XPParticles").GetComponent<UISprite>().alpha=0.0f;
		}
		else
		{
			ProfileData.Ancillary1 = 0;
			ProfileData.ProgressPoints = ProfileData.ProgressPoints + 1;
		}

		if(GameObject.Find ("XPBar"))
		{
			GameObject.Find ("XPBar").GetComponent<UISprite>().width = ProfileData.Ancillary1*2;
		}
		yield return new WaitForSeconds(0.05f);
		if(XPQueue > 0)
		{
			StartCoroutine("AddXP");
		}
		else if(GameObject.Find ("Panel_BattleWrapUp"))
			{
				GameObject.Find ("Panel_BattleWrapUp").GetComponent<BattleEndStats>().EnableFinishButton();
			}
	}
}
