/*
 * While a ProfileData object exists, polls every 0.01 seconds and sets this object's sprite to
 * match ProfileData.CurrentSeason. An unrecognised season value stops the polling.
 */
using UnityEngine;

public class SeasonalSprite : MonoBehaviour {

	public Sprite SpringSprite;
	public Sprite SummerSprite;
	public Sprite AutumnSprite;
	public Sprite WinterSprite;
	
	void Start () {
		InvokeRepeating("UpdateThis", 0.01f, 0.01f);
	}
	
	void UpdateThis()
	{
		if (GameObject.Find("ProfileData"))
		{
			if (ProfileData.CurrentSeason == (int)ProfileData.Season.Spring)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = SpringSprite;
			}
			else if (ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = SummerSprite;
			}
			else if (ProfileData.CurrentSeason == (int)ProfileData.Season.Fall)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = AutumnSprite;
			}
			else if (ProfileData.CurrentSeason == (int)ProfileData.Season.Winter)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = WinterSprite;
			}
			else
			{
				// Polling stops only on an unknown season; while ProfileData is absent, it keeps
				// retrying.
				CancelInvoke("UpdateThis");
			}
		}
		
	}
}
