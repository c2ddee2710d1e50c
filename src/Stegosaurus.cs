/*
 * Barf stores a coin count and sets the Animator's "Barf" bool. Each call to BarfCoins spawns up
 * to two coins at Barfpoint and pushes them left. The call that uses up the count clears the bool
 * at the end of the frame and restarts the SlotMachine's StartNewRound coroutine.
 */
using UnityEngine;
using System.Collections;

public class Stegosaurus : MonoBehaviour {
	public GameObject CoinPrefab;
	public GameObject Barfpoint;
	
	int CoinsLeftToBarf;
	
	public void Barf(int amount){
		CoinsLeftToBarf = amount;
		this.GetComponent<Animator>().SetBool("Barf",true);
	}
	
	IEnumerator ShutOffBool(){
		yield return new WaitForEndOfFrame();
		this.GetComponent<Animator>().SetBool("Barf",false);
	}
	
	public void BarfCoins(){
		if(CoinsLeftToBarf > 0){
			// Only the first coin of a call plays the sound.
			GetComponent<ImpactSounds>().MakeCustomNoise(GetComponent<ImpactSounds>().PossibleAudioEffects[0],5f);
			GameObject newcoin;
			newcoin = (GameObject)Instantiate(CoinPrefab,Barfpoint.transform.position,Quaternion.identity);
			newcoin.rigidbody2D.AddForce(-Vector2.right*600f);
			CoinsLeftToBarf -=1;
		}
		
		if(CoinsLeftToBarf > 0){
			GameObject newcoin;
			newcoin = (GameObject)Instantiate(CoinPrefab,Barfpoint.transform.position,Quaternion.identity);
			newcoin.rigidbody2D.AddForce(-Vector2.right*600f);
			CoinsLeftToBarf -=1;
		}

		if(CoinsLeftToBarf <= 0){
			StartCoroutine("ShutOffBool");
		}else{
			// The early return means a new round starts only on the call that empties the count.
			// For example, Barf(3) spawns two coins and returns on the first call, then spawns the
			// last coin and starts the round on the second.
			return;
		}
		
		StartNewRound();
	}
	
	void StartNewRound(){
		// Stopping the coroutine before starting it leaves a single StartNewRound running.
		GameObject.Find("SlotMachine_Dowel").GetComponent<SlotMachine>().StopCoroutine("StartNewRound");
		GameObject.Find("SlotMachine_Dowel").GetComponent<SlotMachine>().StartCoroutine("StartNewRound");
	}
}
