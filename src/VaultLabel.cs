/*
 * Shows ProfileData.VaultCoins at start and refreshes it every 0.1 seconds.
 */
using UnityEngine;

public class VaultLabel : MonoBehaviour {

	// Use this for initialization
	void Start () {
		GetComponent<UILabel>().text = "" + ProfileData.VaultCoins;
		InvokeRepeating("UpdateText", .1f, .1f);
	}
	
	void UpdateText(){
		GetComponent<UILabel>().text = "" + ProfileData.VaultCoins;
	}
}
