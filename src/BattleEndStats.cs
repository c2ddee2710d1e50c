/*
 * Plays the end-of-battle tally. InitializeIt locks the finish button, switches the camera music
 * and starts a chain of coroutines, each started by name when the previous ends: gold, ore, stone,
 * meat, destruction, time bonus, then experience. Each counter animates its label up to the
 * matching ProfileData total. The time step adds its bonus into DestructionDuringBattle before the
 * experience step divides that total, so the order matters.
 */
using UnityEngine;
using System.Collections;

public class BattleEndStats : MonoBehaviour {

	public UILabel GoldText;
	public UILabel OreText;
	public UILabel StoneText;
	public UILabel MeatText;
	public UILabel DestructText;
	public UILabel TimeBonusText;
	public UILabel ProgressText;
	public GameObject FinishButton;
	
	private int CountedGold;
	private int CountedOre;
	private int CountedStone;
	private int CountedMeat;
	private int CountedDestruction;
	
	private bool GoldDoneCounting = false;
	private bool OreDoneCounting = false;
	private bool StoneDoneCounting = false;
	private bool MeatDoneCounting = false;
	
	public AudioClip BattleEndClip;
	
	/// <summary>
	/// The finish button stays disabled until EnableFinishButton is called.
	/// </summary>
	public void InitializeIt(){
		FinishButton.GetComponent<UIImageButton>().isEnabled = false;
		StartCoroutine("CountGold");
		Invoke("ChangeMusic",0.1f);
	}
	
	void ChangeMusic(){
		GameObject Cam = GameObject.Find("Main Camera");
		Cam.audio.clip = BattleEndClip;
		// Each call lowers the camera's current volume by 0.2 rather than setting a fixed level.
		Cam.audio.volume -= 0.2f;
		Cam.audio.loop = false;
		Cam.audio.Play();
	}
	
	/// <summary>
	/// Counts up in steps of 11, then 6, then 1 near the end, and the last shown value always
	/// equals the total. Example with 23: shows 11, 22, 23. A total of 0 skips the loop and leaves
	/// the label as it was.
	/// </summary>
	IEnumerator CountGold(){
		yield return new WaitForSeconds(0.5f);
		int Inc = 1;
		while(Inc <= ProfileData.GoldDuringBattle)
		{
			if(Inc < ProfileData.GoldDuringBattle-10)
			{ Inc += 10; }
			else
			if(Inc < ProfileData.GoldDuringBattle-5)
			{ Inc += 5; }
			
			GoldText.text = ""+Inc;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		// Coroutines are chained by name strings, so renaming a method breaks the chain.
		StartCoroutine("CountOre");
	}
	
	IEnumerator CountOre(){
		yield return new WaitForSeconds(0.5f);
		int Inc = 1;
		while(Inc <= ProfileData.OreDuringBattle)
		{
			if(Inc < ProfileData.OreDuringBattle-10)
			{ Inc += 10; }
			else
			if(Inc < ProfileData.OreDuringBattle-5)
			{ Inc += 5; }
			
			OreText.text = ""+Inc;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		StartCoroutine("CountStone");
	}
	
	IEnumerator CountStone(){
		yield return new WaitForSeconds(0.5f);
		int Inc = 1;
		while(Inc <= ProfileData.StoneDuringBattle)
		{
			if(Inc < ProfileData.StoneDuringBattle-10)
			{ Inc += 10; }
			else
			if(Inc < ProfileData.StoneDuringBattle-5)
			{ Inc += 5; }
			
			StoneText.text = ""+Inc;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		StartCoroutine("CountMeat");
	}
	
	IEnumerator CountMeat(){
		yield return new WaitForSeconds(0.5f);
		int Inc = 1;
		while(Inc <= ProfileData.MeatDuringBattle)
		{
			if(Inc < ProfileData.MeatDuringBattle-10)
			{ Inc += 10; }
			else
			if(Inc < ProfileData.MeatDuringBattle-5)
			{ Inc += 5; }
			
			MeatText.text = ""+Inc;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CountDestruction");
	}
	
	/// <summary>
	/// Same counting scheme with coarser steps of 51 and 11; this label is shown before the time
	/// bonus is added.
	/// </summary>
	IEnumerator CountDestruction(){
		yield return new WaitForSeconds(1.0f);
		int Inc = 1;
		while(Inc <= ProfileData.DestructionDuringBattle)
		{
			if(Inc < ProfileData.DestructionDuringBattle-50)
			{ Inc += 50; }
			else
			if(Inc < ProfileData.DestructionDuringBattle-10)
			{ Inc += 10; }

			DestructText.text = "Points: "+Inc;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CountTime");
	}
	
	
	/// <summary>
	/// Runs once per remaining second on the BattleTimer, showing Inc * 2 as the bonus.
	/// </summary>
	IEnumerator CountTime(){
		yield return new WaitForSeconds(0.5f);
		int Inc = 1;
		while(Inc <= GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().CurrentTime)
		{
			TimeBonusText.text = "Time Bonus: +"+(Inc*2);

			// Adds 2 points per remaining second, so 20 seconds left adds 40 to the total used for
			// experience.
			ProfileData.DestructionDuringBattle += 2;
			audio.Play();
			yield return new WaitForSeconds(0.002f);
			Inc++;
		}
		yield return new WaitForSeconds(0.1f);
		StartCoroutine("CountProgressPoints");
	}
	

	IEnumerator CountProgressPoints(){
		yield return new WaitForSeconds(1.0f);
		// Integer division by 50, plus 1 in fall; e.g. 470 points give 9, or 10 in fall.
		int ProgressEarned = (ProfileData.DestructionDuringBattle / 50);
		if(ProfileData.CurrentSeason == (int)ProfileData.Season.Fall)
		{ ProgressEarned+=1; }
		ProgressText.text = "Experience: "+ProgressEarned;
		GameObject.Find("ProfileData").GetComponent<XPBar>().AddXPToQueue(ProgressEarned);
	}
	
	/// <summary>
	/// Re-enables the button that InitializeIt disabled.
	/// </summary>
	public void EnableFinishButton(){
		FinishButton.GetComponent<UIImageButton>().isEnabled = true;
	}
}
