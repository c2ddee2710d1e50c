/*
 * Moves coins from TotalCoins into VaultCoins in steps of 1, 10 or 100, and keeps the vault label
 * and deposit buttons in step with ProfileData. Button updates wait until a ProfileData object
 * exists in the scene.
 */
using UnityEngine;

public class VaultEntry : MonoBehaviour {
	public UIImageButton PlusOne;
	public UIImageButton PlusTen;
	public UIImageButton PlusHundred;
	public UILabel VaultLabel;

	// Use this for initialization
	void Start () {
		InvokeRepeating("UpdateCoinAmount", .1f, .1f);
	}
	
	void UpdateCoinAmount(){
		// Polls until a GameObject named ProfileData exists, shows the vault total, then stops
		// polling. Update reads that stop as its signal to start.
		if(GameObject.Find("ProfileData")){
			VaultLabel.text = "" + ProfileData.VaultCoins;
			CancelInvoke("UpdateCoinAmount");
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(!IsInvoking("UpdateCoinAmount")){
			// Each button is enabled only when its amount can be afforded. For example, with 57
			// coins the 1 and 10 buttons are on and the 100 button is off.
			if(ProfileData.TotalCoins >= 1)
				PlusOne.isEnabled = true;
			else
				PlusOne.isEnabled = false;
			if(ProfileData.TotalCoins >= 10)
				PlusTen.isEnabled = true;
			else
				PlusTen.isEnabled = false;
			if(ProfileData.TotalCoins >= 100)
				PlusHundred.isEnabled = true;
			else
				PlusHundred.isEnabled = false;
		}
		
	}
	
	/// <summary>
	/// Does nothing when the player has too few coins, but the label is refreshed either way.
	/// </summary>
	public void AddOne(){
		if(ProfileData.TotalCoins >= 1){
			ProfileData.VaultCoins++;
			ProfileData.TotalCoins--;
		}
		VaultLabel.text = "" + ProfileData.VaultCoins;
	}
	
	public void AddHundred(){
		if(ProfileData.TotalCoins >= 100){
			ProfileData.VaultCoins += 100;
			ProfileData.TotalCoins -= 100;
		}
		VaultLabel.text = "" + ProfileData.VaultCoins;
	}
	
	public void AddTen(){
		if(ProfileData.TotalCoins >= 10){
			ProfileData.VaultCoins += 10;
			ProfileData.TotalCoins -= 10;
		}
		VaultLabel.text = "" + ProfileData.VaultCoins;
	}
	
	public void GoDown(){
		GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "Vault";
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
	}
}
