/*
 * Holds a cannonball's display name, tooltip text and inventory icon.
 */
using UnityEngine;

public class CannonballObject : MonoBehaviour {

	public string CannonBallName;
	public string CannonBallTooltip;
	public Texture MyInventoryIcon;
	
	
	// Use this for initialization
	void Start () {
	
	}
}
