/*
 * Casts three powers (fire skull, necroblock and explosion), each spending a ProfileData charge,
 * playing the witch doctor's cast animation and locking the power buttons. Locking slides the
 * powers panel 40 units left and the disabled panel 40 units right, and the reverse move runs 10
 * seconds later. The explosion fills the telekinesis list, which the Telekinesis coroutine then
 * lifts and drops.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class PowerCaster : MonoBehaviour {
	public GameObject FlamingSkull;
	public GameObject PanelDisabledPowers;
	public GameObject PanelPowers;
	
	public GameObject Necroblock;
	
	public GameObject Telekinesis_FX;
	
	private IList<GameObject> BlockList = new List<GameObject>();
	/// <summary>
	/// Shared between CastExplosion, which refills it, and the Telekinesis coroutine, which reads
	/// it over several seconds.
	/// </summary>
	private IList<GameObject> TelekinesisList = new List<GameObject>();
	
	private UILabel AcidText;
	private UILabel FireText;
	private UILabel ExplosionText;

	// Use this for initialization
	void Start () {
		AcidText = GameObject.Find("AcidText").GetComponent<UILabel>();
		ExplosionText = GameObject.Find("ExplosText").GetComponent<UILabel>();
		FireText = GameObject.Find("FlameText").GetComponent<UILabel>();
		UpdateLabels();
		// Called here so the powers begin locked for their first 10 seconds.
		DisableButtons();
		
	}
	
	void UpdateLabels() {
		if(AcidText) {
			AcidText.text = "" + ProfileData.AcidPowerAmount;
		}
		if(FireText) {
			FireText.text = "" + ProfileData.FirePowerAmount;
		}
		if(ExplosionText) {
			ExplosionText.text = "" +ProfileData.ExplosionPowerAmount;
		}
	}
	
	void ReenableButtons() {
		if(PanelPowers) {
			PanelPowers.transform.localPosition += new Vector3(40,0,0);
		}
		PanelDisabledPowers.transform.localPosition += new Vector3(-40,0,0);
		UpdateLabels();
	}
	
	void DisableButtons() {
		UpdateLabels();
		PanelPowers.transform.localPosition += new Vector3(-40,0,0);
		PanelDisabledPowers.transform.localPosition += new Vector3(40,0,0);
		Invoke("ReenableButtons",10);
	}
	
	public void CastFireSkull(){
		if(FlamingSkull) {
			if(ProfileData.FirePowerAmount > 0) {
				StartCoroutine("WitchDoctorAnimate");
				ProfileData.FirePowerAmount--;
			   // Integer Random.Range excludes its maximum, so the skull spawns at x 5, 6 or 7 and
			   // height 12, turned 180 degrees about Y.
			   GameObject skull = (GameObject)Instantiate(FlamingSkull, new Vector3(Random.Range(5,8),12,0),Quaternion.Euler(0,180,0));
				skull.rigidbody2D.AddTorque(Random.Range(-100,100));
				DisableButtons();
			}
		}
	}
	
	public void CastNecroblock(){
		// With no object tagged Block there is nothing to replace, so no charge is spent.
		if(ProfileData.AcidPowerAmount > 0 && GameObject.FindGameObjectsWithTag("Block").Length > 0) {
			StartCoroutine("WitchDoctorAnimate");
			ProfileData.AcidPowerAmount--;
			GameObject block = PickRandomBlock();
			// The picked block's position and rotation are kept so the necroblock takes its place,
			// both in the scene and in the combat brick list.
			Vector3 blockPosition = block.transform.position;
			Quaternion blockRotation = block.transform.rotation;
			if(block) {
				ProfileData.CombatBricks.Remove(block);
				Destroy(block);
			}
			GameObject necroblock = (GameObject)Instantiate(Necroblock,blockPosition,blockRotation);
			ProfileData.CombatBricks.Add(necroblock);
			DisableButtons();
		}
	}
	
	public void CastExplosion() {
		if(ProfileData.ExplosionPowerAmount > 0) {
		
			StartCoroutine("WitchDoctorAnimate");
			ProfileData.ExplosionPowerAmount--;
			// A modifier of 10 gives 5 + (int)2.5 = 7 bricks.
			int BricksToExplode = 5 + (int)(ProfileData.CannonExplosionModifier * 0.25f);
			TelekinesisList.Clear();
			foreach( GameObject block in ProfileData.CombatBricks) {
				if(block) {
					// Kinematic bricks are skipped, and the first non-kinematic bricks in list
					// order are taken until the count runs out.
					if(!block.rigidbody2D.isKinematic) {
						if(BricksToExplode > 0) {
							TelekinesisList.Add(block);
							BricksToExplode --;
						}
					}
				}
			}
			StartCoroutine("Telekinesis");
			DisableButtons();
		}
	}
	
	
	/// <summary>
	/// Gravity is zeroed first. After 0.1 seconds, each surviving item is pushed up by 250 with a
	/// random sideways force. Two seconds later, gravity returns along with a spin and a 5000
	/// downward push.
	/// </summary>
	IEnumerator Telekinesis() {
		Debug.Log("Lifting items.");
			foreach( GameObject item in TelekinesisList) {
			GameObject TKFX = (GameObject)Instantiate(Telekinesis_FX, item.transform.position, item.transform.rotation);
			TKFX.transform.parent = item.transform;
			item.rigidbody2D.gravityScale = 0;
		}
		yield return new WaitForSeconds(0.1f);
		foreach( GameObject item in TelekinesisList) {
			if(item) {
			item.rigidbody2D.AddForce(new Vector2(Random.Range(-15f,15f),250));
			}
		}
		yield return new WaitForSeconds(2);
		foreach( GameObject item in TelekinesisList) {
			if(item) {
			item.rigidbody2D.gravityScale = 1;
			item.rigidbody2D.AddTorque(Random.Range(-100,100));
			item.rigidbody2D.AddForce(new Vector2(0,-5000));
			}
		}
	}
	
	GameObject PickRandomBlock() {
		GameObject[] blocksToBrickify = GameObject.FindGameObjectsWithTag("Block");
		// Random.Range over ints never returns the array length, so the index is valid; the caller
		// checks that some Block exists.
		int randomBlock = Random.Range(0,blocksToBrickify.Length);
		return blocksToBrickify[randomBlock];
	}
	
	/// <summary>
	/// Holds the animator's Cast flag true for one frame, then clears it.
	/// </summary>
	IEnumerator WitchDoctorAnimate() {
		GameObject.Find("Tribe_WitchDoctor").GetComponent<Animator>().SetBool("Cast",true);
				yield return new WaitForEndOfFrame();
				GameObject.Find("Tribe_WitchDoctor").GetComponent<Animator>().SetBool("Cast",false);
	}
}
