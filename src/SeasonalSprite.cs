using UnityEngine;

/// <summary>
/// Swaps the sprite to match the current season.
/// </summary>
public class SeasonalSprite : MonoBehaviour {

	public Sprite SpringSprite;
	public Sprite SummerSprite;
	public Sprite AutumnSprite;
	public Sprite WinterSprite;
	
	void Start () {
		// Polls every 0.01 s so a season change shows almost at once.
		InvokeRepeating("UpdateThis", 0.01f, 0.01f);
	}
	
	void UpdateThis()
	{
		if (GameObject.Find("ProfileData"))
		{
			if (ProfileData.CurrentSeason == 1)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = SpringSprite;
			}
			else if (ProfileData.CurrentSeason == 2)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = SummerSprite;
			}
			else if (ProfileData.CurrentSeason == 3)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = AutumnSprite;
			}
			else if (ProfileData.CurrentSeason == 4)
			{
				(GetComponent("SpriteRenderer") as SpriteRenderer).sprite = WinterSprite;
			}
			else
			{
				// Any season outside 1 to 4 stops the polling for good.
				CancelInvoke("UpdateThis");
			}
		}
		
	}
}
