/*
 * Returns to HomeBase when the player clicks while the exit is hovered. Hovering swaps each glow
 * to the selected material, and the tooltip is hidden shortly after load.
 */
using UnityEngine;

public class VaultExit : MonoBehaviour {
	public Material GlowTex;
	public Material GlowTex_Selected;
	public GameObject[] Glows;
	private bool Selected;

	// Use this for initialization
	void Start () {
		Invoke("ShutOffTooltip", .25f);
	}
	
	void ShutOffTooltip(){
		// Finds the tooltip by name, so it must still be active after 0.25 s.
		GameObject.Find("Tooltip").SetActive(false);
	}
	
	// Update is called once per frame
	void Update () {
		// Selected comes only from OnHover, so a click counts only while the pointer is over the
		// exit.
		if(Input.GetMouseButtonDown(0) && Selected){
			GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "HomeBase";
			GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
			GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
		}
	}
	
	void OnHover(bool isHovering){
		if(isHovering){
			foreach(GameObject glow in Glows){
				glow.renderer.material = GlowTex_Selected;
				Selected = true;
			}
		}
		else{
			foreach(GameObject glow in Glows){
				glow.renderer.material = GlowTex;
				Selected = false;
			}
		}
	}
}
