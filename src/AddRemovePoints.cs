/*
 * Every frame, enables or disables this object's GUIButton from profile totals. With PlusButton
 * off it needs at least 50 TotalCoins and also tints the material light or dark; with PlusButton
 * on it needs ProgressPoints above zero and leaves the tint alone.
 */
using UnityEngine;

public class AddRemovePoints : MonoBehaviour {

	public bool PlusButton;	
	
	void Start () {
	
	}
	
	void Update () {
		//Change buttons depending on if points are available or not.
		if(ProfileData.TotalCoins >= 50 && PlusButton == false)
		{
			GetComponent<GUIButton>().enabled = true;
			renderer.material.SetColor("_TintColor",new Color(0.75f,0.75f,0.75f,0.5f));
		}
		
		if(ProfileData.TotalCoins < 50 && PlusButton == false)
		{
			GetComponent<GUIButton>().enabled = false;
			renderer.material.SetColor("_TintColor",new Color(0.2f,0.2f,0.2f,0.25f));
		}
		
		if(ProfileData.ProgressPoints > 0 && PlusButton == true)
		{
			GetComponent<GUIButton>().enabled = true;
		}
		
		if(ProfileData.ProgressPoints <= 0 && PlusButton == true)
		{
			GetComponent<GUIButton>().enabled = false;
		}
	}
}
