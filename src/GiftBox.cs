/*
 * Lets the player open a gift box by clicking it while the mouse is over it. The click plays a
 * rustle and the box animation. Pop, when invoked, clears the gift flag, credits 50 coins, plays
 * effects, sprays coin objects and removes the box.
 */
using UnityEngine;

public class GiftBox : MonoBehaviour {
	
	public GameObject PhysCoin;
	public Material OnMouseMaterial;
	public Material OffMouseMaterial;
	private bool Selected;
	
	private bool CantPop;
  
	public AudioClip PopSound;
	public AudioClip RustleSound;
	
	// Use this for initialization
	void Start () {
		animation[animation.clip.name].speed = 3;
	}
	
	void Update()
	{
		if(Input.GetMouseButtonDown(0))
		{
			if(Selected && !CantPop)
			{
				GetComponent<ImpactSounds>().MakeCustomNoise(RustleSound, 5);
				// Set before the animation plays so further clicks cannot restart it or repeat the
				// sound.
				CantPop = true;
				animation.Play();
			}
			
		}
	}
	
	void OnHover(bool isHovering)
	{
		Selected = isHovering;
	}
	
	void Pop()
	{
		ProfileData.HaveGift = 0;
		
		GetComponent<BoxCollider>().enabled = false;
		GetComponent<ImpactSounds>().MakeCustomNoise(PopSound, 2);
		particleSystem.Play();
		// The 50-coin reward is credited once here, independent of the 14 CreateCoin calls below.
		ProfileData.TotalCoins += 50;
		
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();
		CreateCoin();

		Destroy(gameObject);
	}
	
	void CreateCoin()
	{
		collider.isTrigger = true;
		
		GameObject newCoin = (GameObject)Instantiate(PhysCoin, transform.position + Vector3.up * 0.5f, Quaternion.identity);
		// Each coin starts half a unit above the box. It gets an upward impulse of 1 to 2 and up
		// to 0.5 sideways on each horizontal axis.
		newCoin.rigidbody.AddForce(new Vector3(Random.Range(-0.5f, 0.5f), Random.Range(1f, 2f), Random.Range(-0.5f, 0.5f)), ForceMode.Impulse);
	}
}
