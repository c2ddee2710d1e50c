/*
 * Shop button for cannon ammunition. Hovering writes this item's prices and description into
 * shared text objects and marks the button selected; leaving clears them. A left click while
 * selected buys one unit of the ball type mapped by ItemID (0 to 5), or ten units at ten times
 * every price when LeftShift is held. A purchase happens only if coins, ore and stone all cover
 * the cost. ItemIDs outside 0 to 5 do nothing.
 */
using UnityEngine;

public class CannonBuyButton : MonoBehaviour
{

	private GameObject SellIconGoldText;
	private GameObject SellIconOreText;
	private GameObject SellIconStoneText;
	private GameObject BuyDescription;
	public int ItemID;
	public int GoldPrice;
	public int OrePrice;
	public int StonePrice;
	public string Description;
	private bool Selected;

	void Start ()
	{
		// Looked up by name once. These text objects must exist when Start runs, and every button
		// writes to the same ones.
		SellIconGoldText = GameObject.Find ("SellIcon_Gold_Text");
		SellIconOreText = GameObject.Find ("SellIcon_Ore_Text");
		SellIconStoneText = GameObject.Find ("SellIcon_Stone_Text");
		BuyDescription = GameObject.Find ("BuyDescripText");
	}

	void Update ()
	{
		// GetMouseButtonDown is true only in the frame the button goes down, so each click buys at
		// most once.
		if (Input.GetMouseButtonDown (0) && Selected == true) {
			if (!Input.GetKey (KeyCode.LeftShift)) {
				if (ItemID == 0) {
					// All three resources are checked before any deduction, so a purchase either
					// completes fully or spends nothing.
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.CannonBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;
					}
				}
				if (ItemID == 1) {
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.ClusterBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;	
					}
				}
				if (ItemID == 2) {
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.SpikeBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;
					}
				}
				if (ItemID == 3) {
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.MagmaBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;
					}
				}
				if (ItemID == 4) {
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.AcidSludgeBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;
					}
				}
				if (ItemID == 5) {
					if (ProfileData.TotalCoins >= GoldPrice && ProfileData.TotalOre >= OrePrice && ProfileData.TotalStone >= StonePrice) {
						ProfileData.MagnetBalls++;
						ProfileData.TotalCoins -= GoldPrice;
						ProfileData.TotalOre -= OrePrice;
						ProfileData.TotalStone -= StonePrice;
					}
				}
			}
		}
		// The shift test makes this block and the one above mutually exclusive within a frame.
		if (Input.GetMouseButtonDown(0) && Selected == true){
			if(Input.GetKey (KeyCode.LeftShift)){
				if (ItemID == 0) {
					// Bulk cost is ten times each price. With GoldPrice 5 and OrePrice 2, a player
					// with 60 coins and 15 ore fails the 20-ore check and nothing changes.
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.CannonBalls += 10;
						ProfileData.TotalCoins -= (GoldPrice * 10);
						ProfileData.TotalOre -= (OrePrice * 10);
						ProfileData.TotalStone -= (StonePrice * 10);
					}
				}
				if (ItemID == 1) {
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.ClusterBalls += 10;
						ProfileData.TotalCoins -= GoldPrice *10;
						ProfileData.TotalOre -= OrePrice * 10;
						ProfileData.TotalStone -= StonePrice * 10;	
					}
				}
				if (ItemID == 2) {
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.SpikeBalls += 10;
						ProfileData.TotalCoins -= GoldPrice * 10;
						ProfileData.TotalOre -= OrePrice * 10;
						ProfileData.TotalStone -= StonePrice * 10;
					}
				}
				if (ItemID == 3) {
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.MagmaBalls += 10;
						ProfileData.TotalCoins -= GoldPrice * 10;
						ProfileData.TotalOre -= OrePrice * 10;
						ProfileData.TotalStone -= StonePrice * 10;
					}
				}
				if (ItemID == 4) {
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.AcidSludgeBalls += 10;
						ProfileData.TotalCoins -= GoldPrice * 10;
						ProfileData.TotalOre -= OrePrice * 10;
						ProfileData.TotalStone -= StonePrice * 10;
					}
				}
				if (ItemID == 5) {
					if (ProfileData.TotalCoins >= (GoldPrice * 10) && ProfileData.TotalOre >= (OrePrice * 10) && ProfileData.TotalStone >= (StonePrice * 10)) {
						ProfileData.MagnetBalls += 10;
						ProfileData.TotalCoins -= GoldPrice * 10;
						ProfileData.TotalOre -= OrePrice * 10;
						ProfileData.TotalStone -= StonePrice * 10;
					}
				}
			}
		}
	}

	void OnMouseEnter ()
	{
		// Concatenating with "" converts the integer price to text.
		SellIconGoldText.GetComponent<TextMesh> ().text = "" + GoldPrice;
		SellIconOreText.GetComponent<TextMesh> ().text = "" + OrePrice;
		SellIconStoneText.GetComponent<TextMesh> ().text = "" + StonePrice;
		BuyDescription.GetComponent<TextMesh> ().text = Description;
		// Selection depends on OnMouseEnter and OnMouseExit, which fire only when the object has a
		// collider under the mouse.
		Selected = true;
	}

	void OnMouseExit ()
	{
		SellIconGoldText.GetComponent<TextMesh> ().text = "";
		SellIconOreText.GetComponent<TextMesh> ().text = "";
		SellIconStoneText.GetComponent<TextMesh> ().text = "";
		BuyDescription.GetComponent<TextMesh> ().text = "";
		// Clearing Selected stops clicks elsewhere from buying this item.
		Selected = false;
	}
}
