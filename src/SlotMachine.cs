/*
 * Runs a slot-machine minigame. Start locks every block, then runs a Ready/Set/Go countdown that
 * unlocks the blocks with random faces, and pulses each block's spin animation once a second. A
 * block locks itself when hit and calls CheckBlocks. Once all blocks are locked, the first three
 * faces decide the amount passed to Stegosaurus.Barf; three zeros restart the countdown instead.
 */
using UnityEngine;
using System.Collections;

public class SlotMachine : MonoBehaviour {

	public GameObject PopupText;
	public GameObject Stegosaurus;
	public GameObject[] Blocks;
	public int[] Numbers;

	// Use this for initialization
	void Start () {
		// Numbers is sized to Blocks, but CheckBlocks reads indexes 0 to 2, so at least three
		// blocks are needed.
		Numbers = new int[Blocks.Length];
		StartCoroutine("StartNewRound");
		InvokeRepeating("TurnBlocks", 1, 1);
		LockBlocks();
	}
	
	void LockBlocks()
	{
		foreach (GameObject Block in Blocks)
		{
			Block.GetComponent<SlotMachine_Blocks>().Lock();	
		}
	}
	
	public IEnumerator StartNewRound()
	{
		yield return new WaitForSeconds(1f);
		// Setting Start true and then false one frame later pulses the label's animation for each
		// word.
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", true);
		GameObject.Find("ReadyLabel").GetComponent<UILabel>().text = "Ready...";
		yield return new WaitForEndOfFrame();
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", false);
		yield return new WaitForSeconds(1f);
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", true);
		GameObject.Find("ReadyLabel").GetComponent<UILabel>().text = "Set...";
		yield return new WaitForEndOfFrame();
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", false);
		yield return new WaitForSeconds(1f);
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", true);
		GameObject.Find("ReadyLabel").GetComponent<UILabel>().text = "Go!";
		yield return new WaitForEndOfFrame();
		GameObject.Find("ReadyLabel").GetComponent<Animator>().SetBool("Start", false);
		foreach (GameObject Block in Blocks)
		{
			Block.GetComponent<SlotMachine_Blocks>().Unlock();
			// The integer range gives faces 0 to 3, matching the four faces NextBlock cycles
			// through.
			Block.GetComponent<SlotMachine_Blocks>().BlockFace = Random.Range(0, 4);
		}
	}
	
	void TurnBlocks()
	{
		foreach (GameObject Block in Blocks)
		{
			// Clears every face flag, then sets Spin for one frame; ShutOffBlockAnim receives the
			// block as its coroutine argument.
			Block.GetComponent<Animator>().SetBool("0", false);
			Block.GetComponent<Animator>().SetBool("1", false);
			Block.GetComponent<Animator>().SetBool("2", false);
			Block.GetComponent<Animator>().SetBool("3", false);
			Block.GetComponent<Animator>().SetBool("Spin", true);
			StartCoroutine("ShutOffBlockAnim", Block);
		}
	}
	
	IEnumerator ShutOffBlockAnim(GameObject block)
	{
		yield return new WaitForEndOfFrame();
		block.GetComponent<Animator>().SetBool("Spin", (false));
		
	}
	
	public void CheckBlocks()
	{
		foreach (GameObject Block in Blocks)
		{
			if (Block.GetComponent<SlotMachine_Blocks>().Locked == false)
			{
				return;
			}
		}
		
		// Three 3s pay 20, three 2s pay 15 and three 1s pay 10; a mixed result pays the sum, so
		// faces 3, 1, 0 pay 4.
		for (int i = 0; i < 3; i++)
		{
			Numbers[i] = Blocks[i].GetComponent<SlotMachine_Blocks>().BlockFace;
		}
		
		if (Numbers[0] == 3 && Numbers[1] == 3 && Numbers[2] == 3)
		{
			Stegosaurus.GetComponent<Stegosaurus>().Barf(20);
		}
		else if (Numbers[0] == 2 && Numbers[1] == 2 && Numbers[2] == 2)
		{
			Stegosaurus.GetComponent<Stegosaurus>().Barf(15);
		}
		else if (Numbers[0] == 1 && Numbers[1] == 1 && Numbers[2] == 1)
		{
			Stegosaurus.GetComponent<Stegosaurus>().Barf(10);
		}
		else if (Numbers[0] == 0 && Numbers[1] == 0 && Numbers[2] == 0)
		{
			// The running countdown is stopped first, so only one countdown runs at a time.
			StopCoroutine("StartNewRound");
			StartCoroutine("StartNewRound");
		}
		else
		{
			Stegosaurus.GetComponent<Stegosaurus>().Barf(Numbers[0] + Numbers[1] + Numbers[2]);
		}
		
		
	}
}
