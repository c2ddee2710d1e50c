/*
 * Animates a face by swapping the material's main texture. After a random start of 0.5 to 1
 * second, BlinkOrWink rolls every three seconds and may start one short coroutine that flips
 * through frames and ends back on IdleSkin.
 */
using UnityEngine;
using System.Collections;

public class BlinkingFolk : MonoBehaviour {

	public Texture IdleSkin;
	public Texture Blink1;
	public Texture Blink2;
	public Texture Wink1;
	public Texture Wink2;
	public Texture OFace1;
	public Texture OFace2;

	// Use this for initialization
	void Start () {
		InvokeRepeating("BlinkOrWink", Random.Range(0.5f, 1.0f), 3.0f);
	}
	
	// Update is called once per frame
	void Update () {
	}

	void BlinkOrWink()
	{
		int roll = Random.Range(0, 100);

		// Rolls 0 to 14 pick a special face (a quarter of those wink, so about 3.75% wink and
		// 11.25% make the O-face), 15 to 64 blink, and 65 to 99 do nothing.
		if(roll < 15)
		{
			roll = Random.Range(0, 100);

			if(roll < 25)
			{
				StartCoroutine("Wink");
			}
			else
			{
				StartCoroutine("OFace");
			}
		}
		else if(roll < 65)
		{
			StartCoroutine("Blink");
		}
	}

	IEnumerator Blink()
	{

		renderer.material.mainTexture = Blink1;
		// Each blink frame lasts 0.05 seconds, so a blink takes 0.15 seconds, while a wink holds
		// its middle frame for 0.25.
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = Blink2;
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = Blink1;
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = IdleSkin;
	}

	IEnumerator Wink()
	{
		
		renderer.material.mainTexture = Wink1;
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = Wink2;
		yield return new WaitForSeconds(0.25f);
		renderer.material.mainTexture = Wink1;
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = IdleSkin;
	}

	IEnumerator OFace()
	{
		// Missing O-face frames are skipped, but the face still returns to IdleSkin at the end.
		if(OFace1)
		{
			renderer.material.mainTexture = OFace1;
		}
		yield return new WaitForSeconds(0.05f);
		if(OFace2)
		{
			renderer.material.mainTexture = OFace2;
		}
		yield return new WaitForSeconds(0.25f);
		if(OFace1)
		{
			renderer.material.mainTexture = OFace1;
		}
		yield return new WaitForSeconds(0.05f);
		renderer.material.mainTexture = IdleSkin;
	}
}
