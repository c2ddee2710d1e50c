/*
 * Runs a shop panel for shot types. Each Select_ method records the chosen item as a string, shows
 * or hides a lock image from the matching unlock flag, swaps a preview copy onto a stand, and
 * fills in the cost and owned-count labels. OnPurchase later matches that same string to deduct
 * resources from ProfileData and add stock. Start must locate every label before the first
 * selection writes to them. The panel is shown or hidden by sliding it sideways.
 */
using UnityEngine;

public class GUI_WorkshopHandler : MonoBehaviour {
	

	public GameObject TrophyStand;
	public GameObject DescriptionLabel;
	/// <summary>
	/// Found by name in Start. Enable and Disable shift it by 5 units along x to show or hide it.
	/// </summary>
	private GameObject WorkshopPanel;
	
	//Cost Displays

	private GameObject CostLabel_Gold;
	private GameObject CostLabel_Ore;
	private GameObject CostLabel_Stone;
	private GameObject OwnedItemsLabel;
	/// <summary>
	/// Units bought per click: 10 while left Shift is held, otherwise 1.
	/// </summary>
	private int Multiplier;
	
	//Gallery Items

	public GameObject GalleryStabilizer;
	public GameObject GalleryJujuBeads;
	public GameObject GalleryBeastbane;
	public GameObject GalleryCannonball;
	public GameObject GalleryClusterBall;
	public GameObject GalleryExplodingBall;
	public GameObject GalleryMagmaBall;
	public GameObject GalleryAcidBall;
	public GameObject GalleryMagnetBall;
	
	/// <summary>
	/// The preview currently on the stand. Each selection destroys it before creating a new one, so
	/// at most one preview exists at a time.
	/// </summary>
	private GameObject DisplayItem;
	
	//UNLOCKS
	private GameObject LockTex;
	
	/// <summary>
	/// Set to true in Start so the first Disable call actually slides the panel away. Afterwards it
	/// stops the same offset from being applied twice.
	/// </summary>
	private bool Enabled;
	
	/// <summary>
	/// Must match the literal strings tested in OnPurchase exactly, including "Corrosive Shot" for
	/// the acid item; a mismatch makes purchases do nothing.
	/// </summary>
	private string SelectedItem;
	
	//Descriptions
	
	private string DescripCannonball = "This basic cannonball is a necessity for any siege. It has a low cost and deals bonus damage to Stone blocks. Has a slight penalty against Wood blocks.";
	private string DescripClusterball = "Each Cluster Shot is actually 3 smaller cannonballs that fire simultaneously. Because they're so light, they are penalized against Stone blocks, but easily tear apart Wood blocks.";
	private string DescripExplosiveball = "Explosive Shot is incredibly heavy and should be lobbed at an upward arc. It will stick to any block that is anchored. Its delayed explosion damages the area and throws most objects around.";
	private string DescripMagmaball = "Magma Shot ignites any block it rolls over, causing long-term burn damage. It's heavy and difficult to fire, so it should be lobbed in an arc. Deals poor impact damage.";
	private string DescripAcidball = "Acid Shot suffers an impact damage penalty, but applies an Acid debuff to blocks as well as exploding a cloud of acid on hard impacts. Acid increases the chance that a block will be struck critically.";
	private string DescripMagnetball = "Magnet Shot sticks to anchored blocks identically to its big brother, Explosive Shot. Instead of exploding, it will strongly attract non-block objects such as resource crates and furniture.";
	
	void Start () {
		Enabled = true;
		WorkshopPanel = GameObject.Find("Panel_Workshop");
		LockTex = GameObject.Find("Texture_Locked");
		LockTex.SetActive(false);
		CostLabel_Gold = GameObject.Find("Label_GoldCost");
		CostLabel_Ore = GameObject.Find("Label_OreCost");
		CostLabel_Stone = GameObject.Find("Label_StoneCost");
		OwnedItemsLabel = GameObject.Find("Label_OwnedItems");
		
		// Runs after the lookups above because it writes to those labels. It also leaves a preview
		// and SelectedItem in place before the panel is hidden.
		Select_Cannonball();
		Disable();
	}
	
	public void Disable()
	{
		if(Enabled)
		{
		WorkshopPanel.transform.position -= new Vector3(5, 0, 0);
		Enabled = false;		
		}
	}

	/// <summary>
	/// Reselects the cannonball each time the panel opens, so it reopens on that item whatever was
	/// chosen before.
	/// </summary>
	public void Enable()
	{
		if(!Enabled)
		{
		WorkshopPanel.transform.position += new Vector3(5, 0, 0);
		Select_Cannonball();
		Enabled = true;		
		}
	}
	
	/// <summary>
	/// Closing only hides the panel; the selection and preview stay until the next Enable replaces
	/// them.
	/// </summary>
	void OnCloseBox()
	{
		Disable();
	}
	
	//CHANGERS
	
	void Select_Cannonball()
	{
		SelectedItem = "Cannonball";
		LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripCannonball;
		if(DisplayItem)
		Destroy(DisplayItem);
		// Parenting to the stand and then setting localPosition puts the preview at a fixed height
		// on the stand, wherever the prefab itself sits. The preview takes the stand's rotation.
		DisplayItem = (GameObject)Instantiate(GalleryCannonball, GalleryCannonball.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		DisplayItem.transform.localPosition = new Vector3(0,    2.8f, 0);
		// These labels are display text only and are never read back. The prices actually charged
		// are the constants in OnPurchase, so change both together.
		CostLabel_Gold.GetComponent<UILabel>().text = "2";
		CostLabel_Ore.GetComponent<UILabel>().text = "1";
		CostLabel_Stone.GetComponent<UILabel>().text = "0";
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.CannonBalls;
	}
	
	void Select_Clusterball()
	{
		SelectedItem = "Cluster Shot";
		LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripClusterball;
		if(DisplayItem)
		Destroy(DisplayItem);
		DisplayItem = (GameObject)Instantiate(GalleryClusterBall, GalleryClusterBall.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		// This preview sits higher on the stand than the others: 3.2 against 2.8.
		DisplayItem.transform.localPosition = new Vector3(0,    3.2f, 0);
		CostLabel_Gold.GetComponent<UILabel>().text = "3";
		CostLabel_Ore.GetComponent<UILabel>().text = "3";
		CostLabel_Stone.GetComponent<UILabel>().text = "0";
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.ClusterBalls;
	}
	
	void Select_Explosiveball()
	{
		SelectedItem = "Explosive Shot";
		// The lock image only mirrors the flag. Buying is gated separately in OnPurchase, which
		// requires the same flag to equal 1.
		if(ProfileData.Unlock1 == 0)
		LockTex.SetActive(true);
		else LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripExplosiveball;
		if(DisplayItem)
		Destroy(DisplayItem);
		DisplayItem = (GameObject)Instantiate(GalleryExplodingBall, GalleryExplodingBall.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		DisplayItem.transform.localPosition = new Vector3(0,    2.8f, 0);
		CostLabel_Gold.GetComponent<UILabel>().text = "5";
		CostLabel_Ore.GetComponent<UILabel>().text = "10";
		CostLabel_Stone.GetComponent<UILabel>().text = "5";
		// The explosive item's stock is kept in the SpikeBalls counter.
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.SpikeBalls;
	}
	
	void Select_Magmaball()
	{
		SelectedItem = "Magma Shot";
		if(ProfileData.Unlock2 == 0)
		LockTex.SetActive(true);
		else LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripMagmaball;
		if(DisplayItem)
		Destroy(DisplayItem);
		DisplayItem = (GameObject)Instantiate(GalleryMagmaBall, GalleryMagmaBall.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		DisplayItem.transform.localPosition = new Vector3(0,    2.8f, 0);
		CostLabel_Gold.GetComponent<UILabel>().text = "10";
		CostLabel_Ore.GetComponent<UILabel>().text = "5";
		CostLabel_Stone.GetComponent<UILabel>().text = "10";
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.MagmaBalls;
	}
	
	void Select_Acidball()
	{
		SelectedItem = "Corrosive Shot";
		if(ProfileData.Unlock3 == 0)
		LockTex.SetActive(true);
		else LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripAcidball;
		if(DisplayItem)
		Destroy(DisplayItem);
		DisplayItem = (GameObject)Instantiate(GalleryAcidBall, GalleryAcidBall.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		DisplayItem.transform.localPosition = new Vector3(0,    2.8f, 0);
		CostLabel_Gold.GetComponent<UILabel>().text = "10";
		CostLabel_Ore.GetComponent<UILabel>().text = "15";
		CostLabel_Stone.GetComponent<UILabel>().text = "5";
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.AcidSludgeBalls;
	}
	
	void Select_Magnetball()
	{
		SelectedItem = "Magnet Shot";
		if(ProfileData.Unlock4 == 0)
		LockTex.SetActive(true);
		else LockTex.SetActive(false);
		DescriptionLabel.GetComponent<UILabel>().text = DescripMagnetball;
		if(DisplayItem)
		Destroy(DisplayItem);
		DisplayItem = (GameObject)Instantiate(GalleryMagnetBall, GalleryMagnetBall.transform.position, TrophyStand.transform.rotation);
		DisplayItem.transform.parent = TrophyStand.transform;
		DisplayItem.transform.localPosition = new Vector3(0,    2.8f, 0);
		CostLabel_Gold.GetComponent<UILabel>().text = "20";
		CostLabel_Ore.GetComponent<UILabel>().text = "15";
		CostLabel_Stone.GetComponent<UILabel>().text = "5";
		OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.MagnetBalls;
	}
	
	/// <summary>
	/// Each branch checks every required resource against price times Multiplier before deducting
	/// anything. A purchase is therefore all or nothing: if any one resource falls short, nothing
	/// changes.
	/// </summary>
	void OnPurchase() {
		
		if(Input.GetKey(KeyCode.LeftShift))
			Multiplier = 10;
		else 
			Multiplier = 1;
		
// Example: with Shift held, Multiplier is 10, so this needs at least 20 coins and 10 ore and
// yields 10 cannonballs. With only 15 coins it buys none, not 7.
if(SelectedItem == "Cannonball" && ProfileData.TotalCoins >= 2 * Multiplier && ProfileData.TotalOre >= 1 * Multiplier)
		{
			ProfileData.CannonBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 2 * Multiplier;
			ProfileData.TotalOre -= 1 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.CannonBalls;
		}
		
		if(SelectedItem == "Cluster Shot" && ProfileData.TotalCoins >= 3 * Multiplier && ProfileData.TotalOre >= 3 * Multiplier)
		{
			ProfileData.ClusterBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 3 * Multiplier;
			ProfileData.TotalOre -= 3 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.ClusterBalls;
		}
		
		// The locked items also need their unlock flag to equal exactly 1. At Multiplier 1 this
		// one costs 5 coins, 10 ore and 5 stone.
		if(SelectedItem == "Explosive Shot" && ProfileData.Unlock1 == 1 && ProfileData.TotalCoins >= 5 * Multiplier && ProfileData.TotalOre >= 10 * Multiplier && ProfileData.TotalStone >= 5 * Multiplier)
		{
			ProfileData.SpikeBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 5 * Multiplier;
			ProfileData.TotalOre -= 10 * Multiplier;
			ProfileData.TotalStone -= 5 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.SpikeBalls;
		}
		
if(SelectedItem == "Magma Shot" && ProfileData.Unlock2 == 1 && ProfileData.TotalCoins >= 10 * Multiplier && ProfileData.TotalOre >= 5 * Multiplier && ProfileData.TotalStone >= 10 * Multiplier)
		{
			ProfileData.MagmaBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 10 * Multiplier;
			ProfileData.TotalOre -= 5 * Multiplier;
			ProfileData.TotalStone -= 10 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.MagmaBalls;
		}
		
		if(SelectedItem == "Corrosive Shot" && ProfileData.Unlock3 == 1 && ProfileData.TotalCoins >= 10 * Multiplier && ProfileData.TotalOre >= 15 * Multiplier && ProfileData.TotalStone >= 5 * Multiplier)
		{
			ProfileData.AcidSludgeBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 10 * Multiplier;
			ProfileData.TotalOre -= 15 * Multiplier;
			ProfileData.TotalStone -= 5 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.AcidSludgeBalls;
		}
		
		if(SelectedItem == "Magnet Shot" && ProfileData.Unlock4 == 1 && ProfileData.TotalCoins >= 20 * Multiplier && ProfileData.TotalOre >= 15 * Multiplier && ProfileData.TotalStone >= 5 * Multiplier)
		{
			ProfileData.MagnetBalls += 1 * Multiplier;
			ProfileData.TotalCoins -= 20 * Multiplier;
			ProfileData.TotalOre -= 15 * Multiplier;
			ProfileData.TotalStone -= 5 * Multiplier;
			OwnedItemsLabel.GetComponent<UILabel>().text = "" + ProfileData.MagnetBalls;
		}
		
	}
	
	
	
}
