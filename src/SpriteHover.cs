/*
 * Shows a tooltip and swaps a SpriteRenderer to the Selected sprite while hovered, restoring the
 * sprite captured in Start when the hover ends. A click opens the GUIWindows window at index
 * OpenedWindow if it is not already open.
 */
using UnityEngine;

public class SpriteHover : MonoBehaviour {
	public Sprite Unselected;
	public Sprite Selected;
	
	public string Tooltip;
	public int OpenedWindow;
	
	void Start () {
		if(GetComponent("SpriteRenderer")){
			// This overwrites any Unselected sprite set in the inspector with the renderer's
			// current sprite.
			Unselected = GetComponent<SpriteRenderer>().sprite;
		}

	}
	
	void OnHover(bool isHovering){
		if(isHovering){
			UITooltip.ShowText(Tooltip);
			// Without a Selected sprite, the renderer is left alone and only the tooltip changes.
			if(Selected && GetComponent("SpriteRenderer")){
				GetComponent<SpriteRenderer>().sprite = Selected;
			}
		
		}else{
			UITooltip.ShowText("");
			if(Selected && GetComponent("SpriteRenderer")){
				GetComponent<SpriteRenderer>().sprite = Unselected;
			}
		}
	}
	
	void OnClick(){
		// A negative OpenedWindow turns clicking off.
		if(OpenedWindow >= 0){
			// A window that is already active is left as it is.
			if(!GameObject.Find("_GUIElements").GetComponent<GUIWindows>().Windows[OpenedWindow].activeSelf){
				GameObject.Find("_GUIElements").GetComponent<GUIWindows>().Windows[OpenedWindow].SetActive(true);
				// Disabling and re-enabling the Animator sends it back to its default state, so
				// the opening animation plays from the start.
				GameObject.Find("_GUIElements").GetComponent<GUIWindows>().Windows[OpenedWindow].GetComponent<Animator>().enabled = false;
				GameObject.Find("_GUIElements").GetComponent<GUIWindows>().Windows[OpenedWindow].GetComponent<Animator>().enabled = true;
			}
		}
	}
}
