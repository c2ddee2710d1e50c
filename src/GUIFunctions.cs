/*
 * Drives menu buttons. OnClick runs the actions chosen by the inspector flags, and the public
 * methods serve as direct click targets for buying powers and upgrades, starting the game,
 * returning to the menu and starting boss fights. Every action works on the static ProfileData, on
 * UI labels found by name, and on the scene's Transition fade object, which is given the next
 * scene name. OnEnable refreshes the skill panel's counters and the upgrade tooltips so they match
 * ProfileData whenever the object is shown. A difficulty click returns at once; other flags may
 * combine in one click and run in the order written.
 */
using UnityEngine;
using System.IO;

public class GUIFunctions : MonoBehaviour
{
		public bool TogglesObject;
		public GameObject ObjectToToggle;
		
		public bool ChangesScene;
		public string SceneToLoad;
	
		public bool SendsSignal;
		public string SignalToSend;
		public string WhoToSendSignalTo;
	
		public bool DeletesSelf;
	
		public bool DeletesData;
	
		public bool DeletesProfileObject;

		public bool ExitsGame;
	
		public bool UnlocksStuff;
		public int UnlockNumber;
		public int UnlockCost;
		public GameObject UnlockFX;
	
		Transform MyTransform;
	
		public bool SelectionArrow;
		/// <summary>
		/// Found by name only when the arrow is moved, not cached at start.
		/// </summary>
		GameObject MySelectionArrow;

		public bool IncreasesExplosions;
		public bool IncreasesFire;
		public bool IncreasesAcid;
	
		public bool AddExplodePower;
		public bool AddFirePower;
		public bool AddAcidPower;
		
		public bool SetsCombatSize;
		
		public bool AcceptsJobs;
		
		public bool IncreasesDifficulty;
		public bool DecreasesDifficulty;
	
		public string CombatSize;
	
	/// <summary>
	/// Difficulty is checked first because its branches return, ending the click before any later
	/// action runs.
	/// </summary>
	void OnClick ()
	{
		// Steps the multiplier up through 0.5, 1, 1.5 and 2, wrapping to 0.5, and keeps the
		// DiffLabel text in step. Each value is exact in binary, so the equality tests match; any
		// other value matches no branch and the click falls through to the actions below.
		if(IncreasesDifficulty == true)
		{
			GameObject Label = GameObject.Find("DiffLabel");
			if(ProfileData.DifficultyMultiplier == 0.5f)
			{
				ProfileData.DifficultyMultiplier = 1f;
				Label.GetComponent<UILabel>().text = "Difficulty: 1.0x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 1f)
			{
				ProfileData.DifficultyMultiplier = 1.5f;
				Label.GetComponent<UILabel>().text = "Difficulty: 1.5x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 1.5f)
			{
				ProfileData.DifficultyMultiplier = 2f;
				Label.GetComponent<UILabel>().text = "Difficulty: 2.0x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 2f)
			{
				ProfileData.DifficultyMultiplier = 0.5f;
				Label.GetComponent<UILabel>().text = "Difficulty: 0.5x";
				return;
			}
		}
		
		// Same cycle downward: 2 goes to 1.5, and 0.5 wraps round to 2.
		if(DecreasesDifficulty == true)
		{
			GameObject Label = GameObject.Find("DiffLabel");
			if(ProfileData.DifficultyMultiplier == 0.5f)
			{
				ProfileData.DifficultyMultiplier = 2f;
				Label.GetComponent<UILabel>().text = "Difficulty: 2.0x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 1f)
			{
				ProfileData.DifficultyMultiplier = 0.5f;
				Label.GetComponent<UILabel>().text = "Difficulty: 0.5x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 1.5f)
			{
				ProfileData.DifficultyMultiplier = 1f;
				Label.GetComponent<UILabel>().text = "Difficulty: 1.0x";
				return;
			}
			else if(ProfileData.DifficultyMultiplier == 2f)
			{
				ProfileData.DifficultyMultiplier = 1.5f;
				Label.GetComponent<UILabel>().text = "Difficulty: 1.5x";
				return;
			}
		}
		
		if(TogglesObject == true)
		{
			if(ObjectToToggle.activeSelf == true)
			{
				ObjectToToggle.SetActive(false);
			}
			else
			{
				ObjectToToggle.SetActive(true);
			}
					
		}
				
		if(DeletesData == true)
		{
			// Resets the in-memory profile and removes its scene object, then relabels the play
			// button and deletes the save file, so PlayGame afterwards finds no file and starts
			// the tutorial.
			if(GameObject.Find("ProfileData"))
			{
				ProfileData.InitializeData();
				Destroy(GameObject.Find("ProfileData"));
			}

			GameObject.Find("Label_Play").GetComponent<UILabel>().text = "New Game";
			File.Delete(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/Profile.bfp");
		}
				
		if(SelectionArrow == true)
		{
			if(this.gameObject.GetComponent<InventorySlot>().ObjectHeld != null)
			{
				MySelectionArrow = GameObject.Find("SelectionArrow");
				// The arrow sits 0.65 units above the slot at a fixed depth, and moves only when
				// the slot holds an item.
				MySelectionArrow.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.65f, -2.4f);
			}
		}
				
		if(SendsSignal == true)
		{
			if(!string.IsNullOrEmpty(WhoToSendSignalTo))
			{
				// With a target name, the named menu and this button's grandparent menu both
				// toggle; otherwise SignalToSend is broadcast as a method name to this object and
				// its children.
				GameObject.Find(WhoToSendSignalTo).GetComponent<MenuSlideinSlideout>().ToggleTarget();
				transform.parent.parent.GetComponent<MenuSlideinSlideout>().ToggleTarget();
			}
			else
			{
				this.BroadcastMessage(SignalToSend);
			}
		}
		
		// Removes the profile scene object without resetting the data or touching the save file.
		if(DeletesProfileObject == true)
		{
			if(GameObject.Find("ProfileData"))
			{
				Destroy(GameObject.Find("ProfileData"));
			}
		}
				
		if(DeletesSelf == true)
		{
			if(transform.parent)
			{
				Destroy(transform.parent.gameObject);
			}
			// Destroy is deferred to the end of the frame, so the remaining checks still run for
			// this click.
			Destroy(this.gameObject);
		}
		
		// Each upgrade click costs 10 points while the tier is below 1000; with 25 points one
		// click raises the tier by one and leaves 15. The button's tooltip is then shown again.
		if(this.IncreasesExplosions == true && ProfileData.CannonExplosionModifier < 1000 && ProfileData.ProgressPoints >= 10)
		{
			ProfileData.CannonExplosionModifier++;
			ProfileData.ProgressPoints-=10;
			GetComponent<TooltipShower>().ShowToolTip();
		}
				
				
		if(this.IncreasesFire == true && ProfileData.CannonFireModifier < 1000 && ProfileData.ProgressPoints >= 10)
		{
			ProfileData.CannonFireModifier++;
			ProfileData.ProgressPoints-=10;
			GetComponent<TooltipShower>().ShowToolTip();
		}
				
		if(this.IncreasesAcid == true && ProfileData.CannonAcidModifier < 1000 && ProfileData.ProgressPoints >= 10)
		{
			ProfileData.CannonAcidModifier++;
			ProfileData.ProgressPoints-=10;
			GetComponent<TooltipShower>().ShowToolTip();
		}
		
		// Power charges cost 3 points each and have no ceiling here.
		if(AddExplodePower == true && ProfileData.ProgressPoints >= 3)
		{
			ProfileData.ExplosionPowerAmount++;
			ProfileData.ProgressPoints-=3;
		}
		
		if(AddFirePower == true && ProfileData.ProgressPoints >= 3)
		{
			ProfileData.FirePowerAmount++;
			ProfileData.ProgressPoints-=3;
		}
		
		if(AddAcidPower == true && ProfileData.ProgressPoints >= 3)
		{
			ProfileData.AcidPowerAmount++;
			ProfileData.ProgressPoints-=3;
		}
				
		if(this.SetsCombatSize == true)
		{
			ProfileData.NextCombatSize = this.CombatSize;
			ProfileData.CanStillWin = true;
		}
				
		if(ExitsGame == true)
		{
			Application.Quit();
		}
				
		if(UnlocksStuff && ProfileData.ProgressPoints >= UnlockCost)
		{
			// Spawns the effect, charges the cost, records the unlock and removes the button so it
			// cannot buy the unlock again.
			Instantiate(UnlockFX, transform.position, transform.rotation);
			ProfileData.ProgressPoints -= UnlockCost;
			ProfileData.Unlock(UnlockNumber);
			Destroy (gameObject);
		}
		
		// Clears the per-battle counters before the fade starts, then hands the target scene to
		// the Transition object's fade component and starts its fade-out.
		if(ChangesScene == true)
		{
					ProfileData.GoldDuringBattle = 0;
					ProfileData.OreDuringBattle = 0;
					ProfileData.StoneDuringBattle = 0;
					ProfileData.MeatDuringBattle = 0;
					ProfileData.DestructionDuringBattle = 0;
			
			GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = SceneToLoad;
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
		}
		
		if(AcceptsJobs == true)
		{
			// Takes a job only when none is held; further clicks do nothing while HaveTask is
			// true.
			if(GameObject.Find("ProfileData").GetComponent<TaskHandler>().HaveTask == false)
			{	
				TaskHandler ThisTaskHandler = GameObject.Find("ProfileData").GetComponent<TaskHandler>();
				TaskHolder ThisPostedTask = GetComponent<TaskHolder>();
					
					// The handler is marked busy before its window opens and its fields are
					// filled.
					ThisTaskHandler.HaveTask = true;	
					
					ThisTaskHandler.TaskWindow.SetActive(true);
					ThisTaskHandler.TaskWindow.animation.Play("Dialogue_Foldout");
					
					ThisTaskHandler.CheckMark.SetActive(false);
					
					// Copies the posted task's name, description, tracking flags, goal amounts and
					// reward into the handler, which holds the active job.
					ThisTaskHandler.CurrentName = "Task: " + ThisPostedTask.myTask.Name;
					ThisTaskHandler.CurrentDescription = ThisPostedTask.myTask.Description;
	
					ThisTaskHandler.TracksAnyBlockBreak = ThisPostedTask.myTask.TracksAnyBlockBreak;
					ThisTaskHandler.TracksFireTicks = ThisPostedTask.myTask.TracksFireTicks;
					ThisTaskHandler.TracksIgnitions = ThisPostedTask.myTask.TracksIgnitions;
					ThisTaskHandler.TracksStoneBlockBreak = ThisPostedTask.myTask.TracksStoneBlockBreak;
					ThisTaskHandler.TracksWinStreaks = ThisPostedTask.myTask.TracksWinStreaks;
					ThisTaskHandler.TracksWoodBlockBreak = ThisPostedTask.myTask.TracksWoodBlockBreak;
					
					ThisTaskHandler.Reward = ThisPostedTask.myTask.Reward;
					
					ThisTaskHandler.AnyBlocksAmount = ThisPostedTask.myTask.AnyBlocksAmount;
					ThisTaskHandler.WoodBlocksAmount = ThisPostedTask.myTask.WoodBlocksAmount;
					ThisTaskHandler.StoneBlocksAmount = ThisPostedTask.myTask.StoneBlocksAmount;
					ThisTaskHandler.IgnitionsAmount = ThisPostedTask.myTask.IgnitionsAmount;
					ThisTaskHandler.FireTicksAmount = ThisPostedTask.myTask.FireTicksAmount;
					ThisTaskHandler.WinStreakAmount = ThisPostedTask.myTask.WinStreakAmount;
					
					// Called after every field is copied, so the status reflects the new task.
					ThisTaskHandler.UpdateStatus();
					
					if(GameObject.Find("JobPost"))
					{
						// Disables the job board's buttons, but only if a JobPost object exists in
						// the scene.
						GameObject.Find("JobPost").GetComponent<JobBoard>().DisableButtons();
					}
			}
		}
		
	}
	
	/// <summary>
	/// Clears the per-battle counters, then fades to HomeBase when the saved profile file exists,
	/// otherwise to Tutorial.
	/// </summary>
	public void PlayGame()
	{
			ProfileData.GoldDuringBattle = 0;
			ProfileData.OreDuringBattle = 0;
			ProfileData.StoneDuringBattle = 0;
			ProfileData.MeatDuringBattle = 0;
			ProfileData.DestructionDuringBattle = 0;
		
		if(File.Exists(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/" + "Profile" + ".bfp"))
		{

			GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "HomeBase";
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
		}
		else
		{	
			GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Tutorial";
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
		}
	}
	
	/// <summary>
	/// Buys one charge for 1 point while the count is below 999, so it tops out at 999, and
	/// refreshes its counter. This one raises ExplosionPowerAmount and writes
	/// Text_TelekinesisPower.
	/// </summary>
	public void AddTelekinesisPower()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.ExplosionPowerAmount < 999)
		{
			ProfileData.ExplosionPowerAmount++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_TelekinesisPower").GetComponent<UILabel>().text = "" + ProfileData.ExplosionPowerAmount;
		}
	}
	
	/// <summary>
	/// Same rule for FirePowerAmount, shown in Text_FirePower.
	/// </summary>
	public void AddSkullPower()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.FirePowerAmount < 999)
		{
			ProfileData.FirePowerAmount++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_FirePower").GetComponent<UILabel>().text = "" + ProfileData.FirePowerAmount;
		}
	}
	
	/// <summary>
	/// Same rule for AcidPowerAmount, shown in Text_AcidPower.
	/// </summary>
	public void AddNecroPower()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.AcidPowerAmount < 999)
		{
			ProfileData.AcidPowerAmount++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_AcidPower").GetComponent<UILabel>().text = "" + ProfileData.AcidPowerAmount;
		}
	}
	
	/// <summary>
	/// Chooses its work by the object's name, so one script serves the skill panel and the three
	/// upgrade buttons.
	/// </summary>
	void OnEnable()
	{
		if(gameObject.name == "Panel_Skills")
		{
			GameObject.Find("Text_TelekinesisPower").GetComponent<UILabel>().text = "" + ProfileData.ExplosionPowerAmount;
			GameObject.Find("Text_FirePower").GetComponent<UILabel>().text = "" + ProfileData.FirePowerAmount;
			GameObject.Find("Text_AcidPower").GetComponent<UILabel>().text = "" + ProfileData.AcidPowerAmount;
			
			GameObject.Find("Text_AcidUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonAcidModifier;
			GameObject.Find("Text_ExplosionUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonExplosionModifier;
			GameObject.Find("Text_FireUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonFireModifier;
		}
		
		if(gameObject.name == "Btn_UpgradeAcid")
		{
			// The acid bonus is modifier raised to AcidExponent, shown to two decimals, and the
			// damage figure is twice that; at modifier 4 with an exponent of 0.5 the text reads
			// 2.00 seconds and 4.00%.
			GetComponent<SpriteHover>().Tooltip = "[000000]Critical Power[101010]\r\nThe effects of acid linger for [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonAcidModifier, ProfileData.AcidExponent)) +
				"[101010] more seconds,\r\nand all critical hits deal [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonAcidModifier, ProfileData.AcidExponent) * 2) + "[101010]% more damage.";
		}
		
		if(gameObject.name == "Btn_UpgradeExplosions")
		{
			// The float cast keeps the quarter fractional: at modifier 10 the base is 2.5 rather
			// than 2 before the power is taken. The object count is modifier × 0.25 truncated,
			// which gives 2 at modifier 10.
			GetComponent<SpriteHover>().Tooltip = "[000000]Explosive Power[101010]\r\nAll explosions deal [104060]" + (int)Mathf.Pow(((float)ProfileData.CannonExplosionModifier /4), ProfileData.ExplodeExponent) +
				"[101010] more maximum damage\r\nand Levitation can affect [104060]" + (int)(ProfileData.CannonExplosionModifier * 0.25f) + "[101010] more objects.";
		}
		
		if(gameObject.name == "Btn_UpgradeFire")
		{
			// Extra burn ticks are modifier raised to FlameExponent, shown to two decimals.
			GetComponent<SpriteHover>().Tooltip = "[000000]Fire Power[101010]\r\nWhen blocks catch fire for any reason, they\r\nwill burn for [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonFireModifier, ProfileData.FlameExponent)) +
				"[101010] more ticks.";
		}
	}
	
	/// <summary>
	/// Buys one acid tier for 1 point while the tier is below 999. It then rebuilds the tooltip
	/// with the same formula OnEnable uses and shows it at once, so the new figure appears without
	/// hovering again.
	/// </summary>
	public void AddNecroUpgrade()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.CannonAcidModifier < 999)
		{
			ProfileData.CannonAcidModifier++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_AcidUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonAcidModifier;
			
			GetComponent<SpriteHover>().Tooltip = "[000000]Critical Power[101010]\r\nThe effects of acid linger for [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonAcidModifier, ProfileData.AcidExponent)) +
				"[101010] more seconds,\r\nand all critical hits deal [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonAcidModifier, ProfileData.AcidExponent) * 2) + "[101010]% more damage.";
			UITooltip.ShowText(GetComponent<SpriteHover>().Tooltip);
		}
	}
	
	/// <summary>
	/// Same purchase for explosion tiers; the tooltip formula matches the one in OnEnable.
	/// </summary>
	public void AddExplosionUpgrade()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.CannonExplosionModifier < 999)
		{
			ProfileData.CannonExplosionModifier++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_ExplosionUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonExplosionModifier;
			
			GetComponent<SpriteHover>().Tooltip = "[000000]Explosive Power[101010]\r\nAll explosions deal [104060]" + (int)Mathf.Pow( ((float)ProfileData.CannonExplosionModifier / 4), ProfileData.ExplodeExponent) +
				"[101010] more maximum damage\r\nand Levitation can affect [104060]" + (int)(ProfileData.CannonExplosionModifier * 0.25f) + "[101010] more objects.";
			UITooltip.ShowText(GetComponent<SpriteHover>().Tooltip);
		}
	}
	
	/// <summary>
	/// Same purchase for fire tiers.
	/// </summary>
	public void AddFireUpgrade()
	{
		if(ProfileData.ProgressPoints >= 1 && ProfileData.CannonFireModifier < 999)
		{
			ProfileData.CannonFireModifier++;
			ProfileData.ProgressPoints--;
			
			GameObject.Find("Text_FireUpgrade").GetComponent<UILabel>().text = "" + ProfileData.CannonFireModifier;
			
			GetComponent<SpriteHover>().Tooltip = "[000000]Fire Power[101010]\r\nWhen blocks catch fire for any reason, they\r\nwill burn for [104060]" + string.Format("{0:0.00}", Mathf.Pow (ProfileData.CannonFireModifier, ProfileData.FlameExponent)) +
				"[101010] more ticks.";
			UITooltip.ShowText(GetComponent<SpriteHover>().Tooltip);
		}
	}
	
	public void QuitToMenu()
	{
		// timeScale persists across scene loads, so it is reset to 1 here in case the game was
		// paused or slowed.
		Time.timeScale = 1;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "MainMenu";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	/// <summary>
	/// Each fight method stores a combat key in NextCombatSize and fades to Battlefield; only the
	/// key differs between these methods.
	/// </summary>
	public void FightRandomBeast()
	{
		ProfileData.NextCombatSize = "Beast";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void FightFireGod()
	{
		ProfileData.NextCombatSize = "FireGod";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void FightAcidGod()
	{
		ProfileData.NextCombatSize = "AcidGod";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void FightExplosionGod()
	{
		ProfileData.NextCombatSize = "ExplosionGod";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void FightMagnetGod()
	{
		ProfileData.NextCombatSize = "MagnetGod";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "Battlefield";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
}
