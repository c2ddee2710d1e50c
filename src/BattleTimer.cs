/*
 * Counts a battle down one second at a time and shows the value on the attached label ten times a
 * second. Start hides the three result panels and schedules both repeating calls. AddTime and
 * StartCountdown let other code extend or restart the clock, and StopCountdown halts the ticking.
 * When the count reaches zero, CountDown either ends a normal battle with the fail screen or, in
 * beast and god battles, makes any beast in the scene escape.
 */
using UnityEngine;

public class BattleTimer : MonoBehaviour {

	public int TotalTime;
	public int CurrentTime;
	private UILabel MyUILabel;
	public AudioClip WarningSound;
	public AudioClip TimeUpSound;
	private GameObject FailScreen;
	public GameObject BeastWinScreen;
	public GameObject BeastFailScreen;

	// Use this for initialization
	void Start () {
		FailScreen = GameObject.Find("Panel_BattleFail");
		BeastWinScreen = GameObject.Find("Panel_BeastVictory");
		BeastFailScreen = GameObject.Find("Panel_BeastFailure");

		FailScreen.SetActive(false);
		BeastFailScreen.SetActive(false);
		BeastWinScreen.SetActive(false);

		CurrentTime = TotalTime;
		MyUILabel = GetComponent<UILabel>();
		// The first tick comes five seconds in, so a TotalTime of 60 is shown as 60 until then.
		InvokeRepeating("CountDown", 5.0f, 1.0f);
		InvokeRepeating("UpdateText", 0.0f, 0.1f);
	}

	public void AddTime(int Seconds)
	{
		// Time is only added while some remains, so a clock that has reached zero stays at zero.
		if(CurrentTime > 0)
		{
			CurrentTime += Seconds;
		}
	}

	void UpdateText()
	{
		MyUILabel.text = string.Empty + CurrentTime;
	}

	public void StopCountdown()
	{
		CancelInvoke("CountDown");
		CancelInvoke("AddTime");
	}

	public void StartCountdown()
	{
		InvokeRepeating("CountDown", 0.0f, 1.0f);
		InvokeRepeating("UpdateText", 0.0f, 0.1f);
	}

	void CountDown()
	{
		if(CurrentTime > 0)
		{
			CurrentTime -= 1;
		}

		// Plays on every tick from 10 down, including the tick that reaches zero.
		if(CurrentTime <= 10) //Warning sound
		{
			audio.clip = WarningSound;
			audio.Play();
		}

		if(CurrentTime <= 0) //Time up, disable cannon
		{
			// Any NextCombatSize other than these five names counts as a normal battle.
			if(ProfileData.NextCombatSize != "Beast" && ProfileData.NextCombatSize != "AcidGod" && ProfileData.NextCombatSize != "FireGod" && ProfileData.NextCombatSize != "ExplosionGod" && ProfileData.NextCombatSize != "MagnetGod")
			{

				GameObject.Find("ProfileData").GetComponent<TaskHandler>().Event_WinStreakReset();

				GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
				audio.Stop();
				CancelInvoke("CountDown");
				CancelInvoke("AddTime");
				audio.clip = TimeUpSound;
				audio.Play();
				ProfileData.CanStillWin = false;
				FailScreen.SetActive(true);
				GameObject.Find("Main Camera").audio.Stop();
			}
			else //Beast battle, the beast escapes.
			{
				CancelInvoke("CountDown");
				CancelInvoke("AddTime");
				// Each beast variant is looked up by its clone name, and every one found in the
				// scene begins escaping.
				if(GameObject.Find("TheBeast(Clone)")){GameObject.Find("TheBeast(Clone)").GetComponent<Beast_Behavior>().StartEscape();}
				if(GameObject.Find("TheBeast_GENIX(Clone)")){GameObject.Find("TheBeast_GENIX(Clone)").GetComponent<Beast_Behavior>().StartEscape();}
				if(GameObject.Find("TheBeast_Lumamon(Clone)")){GameObject.Find("TheBeast_Lumamon(Clone)").GetComponent<Beast_Behavior>().StartEscape();}
				if(GameObject.Find("TheBeast_NEMMEL(Clone)")){GameObject.Find("TheBeast_NEMMEL(Clone)").GetComponent<Beast_Behavior>().StartEscape();}
				if(GameObject.Find("TheBeast_Szalec(Clone)")){GameObject.Find("TheBeast_Szalec(Clone)").GetComponent<Beast_Behavior>().StartEscape();}
			}
		}
	}
}
