/*
 * Shows and hides a shared tooltip for the element it sits on, filling primary, secondary and
 * descriptive labels. Start finds the tooltip and labels by name when they are not assigned, with
 * ProfileData.ToolTip as a fallback for the tooltip. Hover and mouse events lead either to hiding
 * or to ShowToolTip. ShowToolTip builds upgrade text from ProfileData values, activates
 * everything, reruns Start, and then fills or hides each label.
 */
using UnityEngine;

public class TooltipShower : MonoBehaviour {
	
	public GameObject ToolTip;
	
	public GameObject ToolTextPrimary;
	public GameObject ToolTextSecondary;
	public GameObject ToolTextDescriptive;
	public GameObject ToolTextDescriptiveBG;
	
	public string PrimaryText;
	public string SecondaryText;
	public string DescriptiveText;
	
	public bool FlameUpg = false;
	public bool AcidUpg = false;
	public bool ExplodeUpg = false;
	
	public bool PowerFlame = false;
	public bool PowerExplode = false;
	public bool PowerAcid = false;
	
	// Use this for initialization
	void Start () 
	{
		if(!ToolTip)
		{
			// GameObject.Find returns only active objects, so a hidden tooltip falls back to the
			// one held in ProfileData.
			if(GameObject.Find("Tooltip"))
			{
				ToolTip = GameObject.Find("Tooltip");
			}
			else
			{
				ToolTip = ProfileData.ToolTip;
			}
		}
		
		if(!ToolTextPrimary)
		ToolTextPrimary = GameObject.Find("PrimaryToolText");
		
		if(!ToolTextSecondary)
		ToolTextSecondary = GameObject.Find("SecondaryToolText");
		
		if(!ToolTextDescriptive)
		ToolTextDescriptive = GameObject.Find("DescriptiveToolText");
		
		if(!ToolTextDescriptiveBG)
		ToolTextDescriptiveBG = GameObject.Find("TooltipBG");
	}
	
	/// <summary>
	/// Hover events carrying a flag take the same show and hide paths as mouse enter and exit.
	/// </summary>
	void OnHover(bool isOver)
	{
		if(isOver)
			ShowToolTip();
		else
			OnMouseExit();
	}
	
	void OnMouseEnter()
	{
		ShowToolTip();
	}
	
	void OnMouseExit()
	{
		if(ToolTip)
		{
			ToolTip.SetActive(false);
		}
	}
	
	public void ShowToolTip()
	{
	
		// The upgrade flags are checked in order, so when several are set the last one (acid)
		// supplies the text. Example: modifier 2 and exponent 3 give 8.00, and the
		// quarter-modifier term gives 0.5 cubed, shown as 0.1.
		if(ExplodeUpg)
		{
			// Bracketed hex codes in the label markup color the text after them, green for the
			// numbers and white for the rest.
			DescriptiveText = "Enhances the force from explosions by [81F781]" + string.Format("{0:0.00}",Mathf.Pow(ProfileData.CannonExplosionModifier, ProfileData.ExplodeExponent)) + "[FFFFFF]%, making it easier to cut through block piles. " +
				"Barrels and Explosive Shot also deal [81F781] " + string.Format("{0:0.0}",Mathf.Pow((float)ProfileData.CannonExplosionModifier / 4, ProfileData.ExplodeExponent)) + "[ffffff] more maximum damage.";
		}
		
		if(FlameUpg)
		{
			DescriptiveText = "Increases the number of burn damage ticks by [81F781]" + string.Format("{0:0.00}",Mathf.Pow(ProfileData.CannonFireModifier, ProfileData.FlameExponent)) + "[FFFFFF] when blocks are set on fire.";
		}
		
		if(AcidUpg)
		{
			DescriptiveText = "Acid lingers for [81F781]" + string.Format("{0:0.00}",Mathf.Pow(ProfileData.CannonAcidModifier, ProfileData.AcidExponent)) + "[FFFFFF] more seconds and imparts a [81F781]" + string.Format("{0:0.00}",Mathf.Pow((float)ProfileData.CannonAcidModifier / 4, ProfileData.AcidExponent)) + "%[FFFFFF] greater critical hit chance to affected blocks.";
		}
	
		ToolTip.SetActive(true);
		// Labels under a tooltip that was hidden at Start can only be found once it shows.
		Start();
		if(ToolTextPrimary)
		ToolTextPrimary.SetActive(true);
		
		if(ToolTextSecondary)
		ToolTextSecondary.SetActive(true);
		
		if(ToolTextDescriptive)
		ToolTextDescriptive.SetActive(true);
		
		if(ToolTextDescriptiveBG)
		ToolTextDescriptiveBG.SetActive(true);
		
		// A null text is not equal to string.Empty, so it takes this branch rather than hiding the
		// label. A label another tooltip hid before this one found it stays unfound and is skipped.
		if(PrimaryText != string.Empty && ToolTextPrimary)
		{
			ToolTextPrimary.GetComponent<UILabel>().text = PrimaryText;
		}
		else if(ToolTextPrimary)
		{
			ToolTextPrimary.SetActive(false);
		}
		
		if(SecondaryText != string.Empty && ToolTextSecondary)
		{
			ToolTextSecondary.GetComponent<UILabel>().text = SecondaryText;
		}
		else if(ToolTextSecondary)
		{
			ToolTextSecondary.SetActive(false);
		}
		
		// An empty descriptive text hides its background along with the label.
		if(DescriptiveText != string.Empty && ToolTextDescriptive)
		{
			ToolTextDescriptive.GetComponent<UILabel>().text = DescriptiveText;
		}
		else
		{
			if(ToolTextDescriptive)
			ToolTextDescriptive.SetActive(false);
			if(ToolTextDescriptiveBG)
			ToolTextDescriptiveBG.SetActive(false);
		}
	}
}
