/*
 * Drives a menu screen. Held scroll buttons pan a camera sideways between fixed limits. The
 * difficulty and size buttons write the choice both to an on-screen label and to the shared
 * ProfileData. The start button zeroes the per-battle tallies and then hands off to a fade
 * transition aimed at the battle level. The scroll methods only raise or clear flags; the panning
 * itself happens each frame in Update.
 */
using UnityEngine;

public class GUIWindows : MonoBehaviour {

	public GameObject[] Windows;
	private bool DoScrollLeft = false;
	private bool DoScrollRight = false;
	public GameObject camera;
	private float boundary = 10.0f;
	
	public void OpenWorkshop()
	{
	}
	
	
	/// <summary>
	/// Pair this with StopScrollLeft: the flag stays set, and the camera keeps moving, until that
	/// method is called.
	/// </summary>
	public void ScrollLeft()
	{
		DoScrollLeft = true;
	}
	
	public void StopScrollLeft()
	{
		DoScrollLeft = false;
	}
	
	public void ScrollRight()
	{
		DoScrollRight = true;
	}
	
	public void StopScrollRight()
	{
		DoScrollRight = false;
	}
	
	public void SetDiff1()
	{
		GameObject.Find("Text_Difficulty").GetComponent<UILabel>().text = "Difficulty: 0.5x";
		ProfileData.DifficultyMultiplier = 0.5f;
	}

	public void SetDiff2()
	{
		GameObject.Find("Text_Difficulty").GetComponent<UILabel>().text = "Difficulty: 1.0x";
		ProfileData.DifficultyMultiplier = 1.0f;
	}

	public void SetDiff3()
	{
		GameObject.Find("Text_Difficulty").GetComponent<UILabel>().text = "Difficulty: 1.5x";
		ProfileData.DifficultyMultiplier = 1.5f;
	}

	public void SetDiff4()
	{
		GameObject.Find("Text_Difficulty").GetComponent<UILabel>().text = "Difficulty: 2.0x";
		ProfileData.DifficultyMultiplier = 2.0f;
	}

	public void SetSize1()
	{
		GameObject.Find("Text_Size").GetComponent<UILabel>().text = "Size: Small";
		ProfileData.NextCombatSize = "Small";
	}

	public void SetSize2()
	{
		GameObject.Find("Text_Size").GetComponent<UILabel>().text = "Size: Medium";
		ProfileData.NextCombatSize = "Medium";
	}

	public void SetSize3()
	{
		GameObject.Find("Text_Size").GetComponent<UILabel>().text = "Size: Large";
		ProfileData.NextCombatSize = "Large";
	}
	
	public void StartCombat()
	{
		// Every per-battle counter is reset first, so the next battle starts its tallies from
		// zero.
		ProfileData.GoldDuringBattle = 0;
		ProfileData.OreDuringBattle = 0;
		ProfileData.StoneDuringBattle = 0;
		ProfileData.MeatDuringBattle = 0;
		ProfileData.DestructionDuringBattle = 0;
		ProfileData.CanStillWin = true;
		// The target level is assigned before FadeOut is started on the same transition object.
		GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	void Update()
	{
		if(DoScrollLeft)
		{
			// The bound is tested before moving, so one frame's step can end slightly past the
			// limit. At 5 units per second and 60 frames per second, that overshoot is about 0.08
			// units.
			if(camera.transform.position.x > -boundary)
			camera.transform.Translate(new Vector3(-5 * Time.deltaTime, 0, 0));
		}
		if(DoScrollRight)
		{
			if(camera.transform.position.x < boundary)
			camera.transform.Translate(new Vector3(5 * Time.deltaTime, 0, 0));
		}
	}
}
