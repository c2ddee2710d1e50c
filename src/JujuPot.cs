/*
 * Lets the player spend progress points on the juju bowl and shows the result. UpdateTiers sets a
 * bar target and unlocks beast buttons by bowl level, and UpdateBar moves the TierBar sprite one
 * unit toward that target every 0.025 seconds, which is 40 units a second.
 */
using UnityEngine;

public class JujuPot : MonoBehaviour
{
	
	public UISprite TierBar;
	public UIImageButton T1RandomBeast;
	public UIImageButton T2ExplosiveBeast;
	public UIImageButton T2FireBeast;
	public UIImageButton T3AcidBeast;
	public UIImageButton T3MagnetBeast;
	private int TargetHeight;
	
	// Use this for initialization
	void Start ()
	{
		UpdateTiers();	
		InvokeRepeating("UpdateBar", 0f, 0.025f );
	}
	
	private void UpdateTiers()
	{
		Debug.Log("Jujubowl amount is " + ProfileData.JujuBowl);
		// Ten height per bowl point, capped at 100: a bowl of 7 gives 70 and enables only the
		// tier-one button.
		this.TargetHeight = ProfileData.JujuBowl * 10;
		if(this.TargetHeight > 100)
		{
			this.TargetHeight = 100;
		}
		
		T1RandomBeast.isEnabled = false;
		T2ExplosiveBeast.isEnabled = false;
		T2FireBeast.isEnabled = false;
		T3AcidBeast.isEnabled = false;
		T3MagnetBeast.isEnabled = false;
		
		if(ProfileData.JujuBowl >= 6)
		{
			T1RandomBeast.isEnabled = true;
		} 
		if(ProfileData.JujuBowl >= 8)
		{
			T2FireBeast.isEnabled = true;
			T2ExplosiveBeast.isEnabled = true;
		} 
		if(ProfileData.JujuBowl >= 10)
		{
			T3MagnetBeast.isEnabled = true;
			T3AcidBeast.isEnabled = true;
		} 
	}
	
	private void UpdateBar()
	{
		if(this.TierBar.height < this.TargetHeight)
		{
			this.TierBar.height ++;
		}
		
		if(this.TierBar.height > this.TargetHeight)
		{
			this.TierBar.height--;
		}
	}
		
	
	public void IncreaseJujuPot()
	{
		// Without a point nothing happens; otherwise one point moves into the bowl and the tiers
		// are recomputed.
		if(ProfileData.ProgressPoints >= 1)
		{
			ProfileData.ProgressPoints --;
			ProfileData.JujuBowl ++;
			UpdateTiers();
		}
	}
}
