using UnityEngine;

/// <summary>
/// Shop entry data: which ball it sells and its gold and ore price.
/// </summary>
public class CannonShop : MonoBehaviour {

	public int CannonballSoldID;
	
	public int GoldCost;
	public int OreCost;
	
	public GameObject GoldCostText;
	public GameObject OreCostText;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
