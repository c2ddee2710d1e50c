/*
 * Runs the workshop ammo shop: on start it shows the stored count of each of six ammo types and
 * greys out and disables the four lockable buttons, and each BuyAmmo method spends coins, ore and
 * stone from ProfileData to add ammo. Buying one or, with either Shift key held, ten is
 * all-or-nothing: if any resource falls short nothing changes. After every attempt the matching
 * Text_CB label is refreshed from ProfileData.
 */
using UnityEngine;

public class WorkshopClick : MonoBehaviour 
{
	/// <summary>
	/// Per-unit prices as gold, ore and stone; a ten-pack costs exactly ten times these, so Ammo6
	/// costs 40 gold, 10 ore and 10 stone with Shift held.
	/// </summary>
	private int Ammo1GoldCost = 1;
	private int Ammo1OreCost = 0;
	private int Ammo1StoneCost = 0;
	
	private int Ammo2GoldCost = 1;
	private int Ammo2OreCost = 1;
	private int Ammo2StoneCost = 0;
	
	private int Ammo3GoldCost = 1;
	private int Ammo3OreCost = 1;
	private int Ammo3StoneCost = 1;
	
	private int Ammo4GoldCost = 2;
	private int Ammo4OreCost = 1;
	private int Ammo4StoneCost = 1;
	
	private int Ammo5GoldCost = 2;
	private int Ammo5OreCost = 1;
	private int Ammo5StoneCost = 2;
	
	private int Ammo6GoldCost = 4;
	private int Ammo6OreCost = 1;
	private int Ammo6StoneCost = 1;
	
	/// <summary>
	/// Buttons for ammo types 3 to 6, gated by Unlock1 to Unlock4; types 1 and 2 have no lock.
	/// </summary>
	public UISprite CB3;
	public UISprite CB4;
	public UISprite CB5;
	public UISprite CB6;
	
	void Start()
	{
		// Each Text_CB1 to Text_CB6 object must exist in the scene, as GameObject.Find returns
		// null otherwise; concatenating with an empty string turns the count into text.
		GameObject.Find ("Text_CB1").GetComponent<UILabel>().text = "" + ProfileData.CannonBalls;
		GameObject.Find ("Text_CB2").GetComponent<UILabel>().text = "" + ProfileData.ClusterBalls;
		GameObject.Find ("Text_CB3").GetComponent<UILabel>().text = "" + ProfileData.SpikeBalls;
		GameObject.Find ("Text_CB4").GetComponent<UILabel>().text = "" + ProfileData.MagmaBalls;
		GameObject.Find ("Text_CB5").GetComponent<UILabel>().text = "" + ProfileData.AcidSludgeBalls;
		GameObject.Find ("Text_CB6").GetComponent<UILabel>().text = "" + ProfileData.MagnetBalls
		;
		
		// An unlock value of 0 means locked: the sprite is tinted black and its BoxCollider
		// switched off so NGUI sends it no clicks; any other value restores white and the
		// collider.
		if(ProfileData.Unlock1 == 0)
		{
			CB3.color = Color.black;
			CB3.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			CB3.color = Color.white;
			CB3.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		if(ProfileData.Unlock2 == 0)
		{
			CB4.color = Color.black;
			CB4.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			CB4.color = Color.white;
			CB4.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		if(ProfileData.Unlock3 == 0)
		{
			CB5.color = Color.black;
			CB5.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			CB5.color = Color.white;
			CB5.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
		if(ProfileData.Unlock4 == 0)
		{
			CB6.color = Color.black;
			CB6.gameObject.GetComponent<BoxCollider>().enabled = false;
		}
		else
		{
			CB6.color = Color.white;
			CB6.gameObject.GetComponent<BoxCollider>().enabled = true;
		}
	}
	
	public void BuyAmmo1()
	{
		// Shift held on either side selects the ten-unit purchase; otherwise one unit is bought.
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			// All three resources are checked before any is spent, so a failed check leaves
			// ProfileData untouched; with Ammo1's zero ore and stone costs only coins matter.
			if(ProfileData.TotalCoins >= Ammo1GoldCost && ProfileData.TotalOre >= Ammo1OreCost && ProfileData.TotalStone >= Ammo1StoneCost)
			{
				ProfileData.CannonBalls++;
				ProfileData.TotalCoins -= Ammo1GoldCost;
				ProfileData.TotalOre -= Ammo1OreCost;
				ProfileData.TotalStone -= Ammo1StoneCost;
			}
		}
		else
		{
			// There is no partial fill: with 9 coins, a Shift purchase of Ammo1 buys nothing
			// rather than 9 balls.
			if(ProfileData.TotalCoins >= Ammo1GoldCost * 10 && ProfileData.TotalOre >= Ammo1OreCost * 10 && ProfileData.TotalStone >= Ammo1StoneCost * 10)
			{
				ProfileData.CannonBalls += 10;
				ProfileData.TotalCoins -= Ammo1GoldCost * 10;
				ProfileData.TotalOre -= Ammo1OreCost * 10;
				ProfileData.TotalStone -= Ammo1StoneCost * 10;
			}
		}
		// The label refresh runs whether or not the purchase went through.
		GameObject.Find ("Text_CB1").GetComponent<UILabel>().text = "" + ProfileData.CannonBalls;
	}
	
	public void BuyAmmo2()
	{
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			// Same pattern as BuyAmmo1, for cluster balls at 1 gold and 1 ore each.
			if(ProfileData.TotalCoins >= Ammo2GoldCost && ProfileData.TotalOre >= Ammo2OreCost && ProfileData.TotalStone >= Ammo2StoneCost)
			{
				ProfileData.ClusterBalls++;
				ProfileData.TotalCoins -= Ammo2GoldCost;
				ProfileData.TotalOre -= Ammo2OreCost;
				ProfileData.TotalStone -= Ammo2StoneCost;
			}
		}
		else
		{
			if(ProfileData.TotalCoins >= Ammo2GoldCost * 10 && ProfileData.TotalOre >= Ammo2OreCost * 10 && ProfileData.TotalStone >= Ammo2StoneCost * 10)
			{
				ProfileData.ClusterBalls += 10;
				ProfileData.TotalCoins -= Ammo2GoldCost * 10;
				ProfileData.TotalOre -= Ammo2OreCost * 10;
				ProfileData.TotalStone -= Ammo2StoneCost * 10;
			}
		}
		GameObject.Find ("Text_CB2").GetComponent<UILabel>().text = "" + ProfileData.ClusterBalls;
	}
	
	public void BuyAmmo3()
	{
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			// Spike balls need one of each resource, so the Shift purchase requires at least 10 of
			// all three.
			if(ProfileData.TotalCoins >= Ammo3GoldCost && ProfileData.TotalOre >= Ammo3OreCost && ProfileData.TotalStone >= Ammo3StoneCost)
			{
				ProfileData.SpikeBalls++;
				ProfileData.TotalCoins -= Ammo3GoldCost;
				ProfileData.TotalOre -= Ammo3OreCost;
				ProfileData.TotalStone -= Ammo3StoneCost;
			}
		}
		else
		{
			if(ProfileData.TotalCoins >= Ammo3GoldCost * 10 && ProfileData.TotalOre >= Ammo3OreCost * 10 && ProfileData.TotalStone >= Ammo3StoneCost * 10)
			{
				ProfileData.SpikeBalls += 10;
				ProfileData.TotalCoins -= Ammo3GoldCost * 10;
				ProfileData.TotalOre -= Ammo3OreCost * 10;
				ProfileData.TotalStone -= Ammo3StoneCost * 10;
			}
		}
		GameObject.Find ("Text_CB3").GetComponent<UILabel>().text = "" + ProfileData.SpikeBalls;
	}
	
	public void BuyAmmo4()
	{
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			if(ProfileData.TotalCoins >= Ammo4GoldCost && ProfileData.TotalOre >= Ammo4OreCost && ProfileData.TotalStone >= Ammo4StoneCost)
			{
				ProfileData.MagmaBalls++;
				ProfileData.TotalCoins -= Ammo4GoldCost;
				ProfileData.TotalOre -= Ammo4OreCost;
				ProfileData.TotalStone -= Ammo4StoneCost;
			}
		}
		else
		{
			if(ProfileData.TotalCoins >= Ammo4GoldCost * 10 && ProfileData.TotalOre >= Ammo4OreCost * 10 && ProfileData.TotalStone >= Ammo4StoneCost * 10)
			{
				ProfileData.MagmaBalls += 10;
				ProfileData.TotalCoins -= Ammo4GoldCost * 10;
				ProfileData.TotalOre -= Ammo4OreCost * 10;
				ProfileData.TotalStone -= Ammo4StoneCost * 10;
			}
		}
		GameObject.Find ("Text_CB4").GetComponent<UILabel>().text = "" + ProfileData.MagmaBalls;
	}
	
	public void BuyAmmo5()
	{
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			// Acid sludge balls cost 2 gold, 1 ore and 2 stone; with 5 gold, 3 ore and 3 stone one
			// unit is bought, leaving 3, 2 and 1.
			if(ProfileData.TotalCoins >= Ammo5GoldCost && ProfileData.TotalOre >= Ammo5OreCost && ProfileData.TotalStone >= Ammo5StoneCost)
			{
				ProfileData.AcidSludgeBalls++;
				ProfileData.TotalCoins -= Ammo5GoldCost;
				ProfileData.TotalOre -= Ammo5OreCost;
				ProfileData.TotalStone -= Ammo5StoneCost;
			}
		}
		else
		{
			if(ProfileData.TotalCoins >= Ammo5GoldCost * 10 && ProfileData.TotalOre >= Ammo5OreCost * 10 && ProfileData.TotalStone >= Ammo5StoneCost * 10)
			{
				ProfileData.AcidSludgeBalls += 10;
				ProfileData.TotalCoins -= Ammo5GoldCost * 10;
				ProfileData.TotalOre -= Ammo5OreCost * 10;
				ProfileData.TotalStone -= Ammo5StoneCost * 10;
			}
		}
		GameObject.Find ("Text_CB5").GetComponent<UILabel>().text = "" + ProfileData.AcidSludgeBalls;
	}
	
	public void BuyAmmo6()
	{
		if(!Input.GetKey (KeyCode.LeftShift) && !Input.GetKey (KeyCode.RightShift))
		{
			// Magnet balls are the dearest in gold at 4 per unit; the rest of the flow matches the
			// other BuyAmmo methods.
			if(ProfileData.TotalCoins >= Ammo6GoldCost && ProfileData.TotalOre >= Ammo6OreCost && ProfileData.TotalStone >= Ammo6StoneCost)
			{
				ProfileData.MagnetBalls++;
				ProfileData.TotalCoins -= Ammo6GoldCost;
				ProfileData.TotalOre -= Ammo6OreCost;
				ProfileData.TotalStone -= Ammo6StoneCost;
			}
		}
		else
		{
			if(ProfileData.TotalCoins >= Ammo6GoldCost * 10 && ProfileData.TotalOre >= Ammo6OreCost * 10 && ProfileData.TotalStone >= Ammo6StoneCost * 10)
			{
				ProfileData.MagnetBalls += 10;
				ProfileData.TotalCoins -= Ammo6GoldCost * 10;
				ProfileData.TotalOre -= Ammo6OreCost * 10;
				ProfileData.TotalStone -= Ammo6StoneCost * 10;
			}
		}
		// Text_CB6 shows the magnet ball count, matching the mapping set up in Start.
		GameObject.Find ("Text_CB6").GetComponent<UILabel>().text = "" + ProfileData.MagnetBalls;
	}
}
