/*
 * One reel of the slot machine. Its face cycles from 0 to 3. A collision while unlocked locks the
 * block and asks the parent SlotMachine to check the reels. Locking switches off the Animator and
 * shows the glow sprite for the current face.
 */
using UnityEngine;
using System.Collections;

public class SlotMachine_Blocks : MonoBehaviour {

	public int BlockFace;
	
	public Sprite[] FaceGraphics;
	
	public Sprite[] GlowGraphics;
	
	public bool Locked;
	
	// Use this for initialization
	void Start () {
		
	}
	
	public void NextBlock()
	{
		// Wraps from 3 back to 0; the animator flag named after the new face is set one frame
		// later.
		if (BlockFace < 3)
		{
			BlockFace++;
		}
		else
		{
			BlockFace = 0;
		}
		Debug.Log ("Block face is: " + BlockFace);
		StartCoroutine("SetFaceGraphic");
	}
	
	IEnumerator SetFaceGraphic()
	{
		yield return new WaitForEndOfFrame();
		GetComponent<Animator>().SetBool(("" + BlockFace), true);
	}
	
	void OnCollisionEnter2D (Collision2D col)
	{
		if (Locked == false)
		{
			Lock();
			// The parent object must carry the SlotMachine component.
			transform.parent.GetComponent<SlotMachine>().CheckBlocks();
		}
	}
	
	
	
	public void Unlock()
	{
		Locked = false;
		GetComponent<Animator>().enabled = true;
	}
	
	public void Lock()
	{
		//use this to check if all blocks are locked
		
		Locked = true;
		// GlowGraphics needs one entry for each face, 0 to 3, because BlockFace indexes it
		// directly.
		GetComponent<Animator>().enabled = false;
		(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = GlowGraphics[BlockFace];
	}
	
}
