/*
 * Harvests a plant clicked while hovered: its crop patch's plot progress resets, a progress point
 * is earned and meat may be added again, then the plant shrinks, rises and spins until destroyed.
 */
using UnityEngine;

public class Plant : MonoBehaviour {
	
	public GameObject MyCropPatch;
	bool Hovering;
	public AudioClip SnapNoise;
	bool Shrink;

	private void Update() {
		if(  Input.GetMouseButtonDown(0) && Hovering  ) {
			Shrink = true;
			collider.enabled = false;
			ProfileData.ProgressPoints+= 1;
			ProfileData.PlotProgress[MyCropPatch.GetComponent<CropPatch>().PlotNumber] = 0;
			MyCropPatch.GetComponent<CropPatch>().CanAddMeat = true;
			GetComponent<ImpactSounds>().MakeCustomNoise(SnapNoise,1.5f);
		}
		if(Shrink) {
			if(transform.localScale.x > 0) {
			// At 2 units per second, a scale of 1 reaches zero in about half a second.
			transform.localScale -= new Vector3(2,2,2) * Time.deltaTime;
			transform.Translate(Vector3.up * 2 * Time.deltaTime);
			transform.Rotate(new Vector3(90 * Time.deltaTime,0,0));
			if(transform.localScale.x <= 0) {
				Destroy(this.gameObject);
			}
			}
		}
	}
	
	void OnHover (bool isHovering) {
			Hovering = isHovering;
	}
}
