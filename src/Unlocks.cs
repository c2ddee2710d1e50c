using UnityEngine;

public class Unlocks : MonoBehaviour {
	/* An instance of this class will know which lock it is.
	 * It will reference the ProfileData faction unlocks array.
	 * At the start of a mission, it will test if its number is 0 or 1.
	 * If a number is 0, hide it. If it's 1, hide the lock.
	 */
	public int LockNumber;
	/// <summary>
	/// Stays all zero until SetupLocks runs at 0.5 s, so every lock reads as locked until then.
	/// LockNumber must be 0 to 3.
	/// </summary>
	private int[] Locks = new int[4];
	
	// Use this for initialization
	void Start () {
		// Polls every 0.1 s so unlocks gained later show up. Values other than 0 and 1 change
		// nothing.
		InvokeRepeating("DetectLocks", .1f, .1f);
		Invoke("SetupLocks", .5f);
	}
	
	void SetupLocks(){
		Locks[0] = ProfileData.Unlock1;
		Locks[1] = ProfileData.Unlock2;
		Locks[2] = ProfileData.Unlock3;
		Locks[3] = ProfileData.Unlock4;
		if(Locks[LockNumber] == 1){
			// Unlocked lock icons without a UIButton are destroyed. Buttons remain and are enabled
			// by DetectLocks.
			if(!GetComponent("UIButton")){
				Destroy(gameObject);
			}
		}
	}
	
	void DetectLocks(){
		if(Locks[LockNumber] == 0 && !GetComponent("UIButton")){
			GetComponent<UISprite>().UpdateVisibility(false);
		}
		// Objects with a UIButton are also expected to carry a UIImageButton.
		if(Locks[LockNumber] == 0 && GetComponent("UIButton")){
			GetComponent<UIImageButton>().isEnabled = false;
			GetComponent<UIButton>().isEnabled = false;
		}
		if(Locks[LockNumber] == 1 && !GetComponent("UIButton")){
			GetComponent<UISprite>().UpdateVisibility(true);
		}
		if(Locks[LockNumber] == 1 && GetComponent("UIButton")){
			GetComponent<UIImageButton>().isEnabled = true;
			GetComponent<UIButton>().isEnabled = true;
		}
	}
}
