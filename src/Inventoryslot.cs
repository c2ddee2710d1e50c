/*
 * An inventory slot that shows how many balls of one type the profile holds and, when clicked,
 * makes that ball the cannon's next shot. ObjectHeldID indexes both BallIndex and the matching
 * ProfileData count. UpdateIcon refreshes the label and held prefab every quarter second,
 * OnMouseEnter and OnMouseExit track hover, and Update turns a left click during hover into a
 * selection on the CannonFire of the Cannon_Pipe object.
 */
using UnityEngine;

public class InventorySlot : MonoBehaviour
{
	public int ObjectHeldID;
	public GameObject ObjectHeld;
	public int ObjectAmount;
	public GameObject MyDisplayIcon;
	private bool Selected;
	private GameObject Cannon;
	public GameObject MyText;
	private UILabel MyLabel;
	public GameObject[] BallIndex;

	// Use this for initialization
	void Start ()
	{
		this.MyLabel = this.MyText.GetComponent<UILabel>();
		InvokeRepeating("UpdateIcon", 0f, 0.25f );
		Cannon = GameObject.Find ("Cannon_Pipe");
		// An ObjectHeldID outside BallIndex throws here.
		ObjectHeld = BallIndex[ObjectHeldID];
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Selected is true only between OnMouseEnter and OnMouseExit, so a click counts only over
		// this slot; unlike RemotelySelectMe, this path does not move the selection arrow.
		if (Input.GetMouseButtonDown(0) && Selected == true)
		{
			if(Cannon != null)
			{
				Cannon.GetComponent<CannonFire>().NextCannonball = ObjectHeld;
				Cannon.GetComponent<CannonFire>().SelectedBallPane = this.gameObject;
			}
		}
	}
	
	public void RemotelySelectMe()
	{
		Cannon.GetComponent<CannonFire>().NextCannonball = ObjectHeld;
		Cannon.GetComponent<CannonFire>().SelectedBallPane = this.gameObject;
		GameObject.Find ("SelectionArrow").transform.position = this.transform.position;
	}
	
	void OnMouseEnter()
	{
		Selected = true;
		
	}
	
	void OnMouseExit()
	{
		Selected = false;
		
	}
	
	private void UpdateIcon()
	{
		// IDs 0 to 5 map to the six counts; any other ID leaves the label and held object
		// untouched.
		if( ObjectHeldID == 0)
		{
			this.ObjectHeld = this.BallIndex[0];
			this.ObjectAmount = ProfileData.CannonBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
		if( ObjectHeldID == 1)
		{
			this.ObjectHeld = this.BallIndex[1];
			this.ObjectAmount = ProfileData.ClusterBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
		if( ObjectHeldID == 2)
		{	
			this.ObjectHeld = this.BallIndex[2];
			this.ObjectAmount = ProfileData.SpikeBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
		if( ObjectHeldID == 3)
		{
			this.ObjectHeld = this.BallIndex[3];
			this.ObjectAmount = ProfileData.MagmaBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
		if( ObjectHeldID == 4)
		{
			this.ObjectHeld = this.BallIndex[4];
			this.ObjectAmount = ProfileData.AcidSludgeBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
		if( ObjectHeldID == 5)
		{
			this.ObjectHeld = this.BallIndex[5];
			this.ObjectAmount = ProfileData.MagnetBalls;
			this.MyLabel.text = string.Empty + this.ObjectAmount;
		}
	}
}
