/*
 * Holds the player's whole profile in static fields, so every scene reads the same resources,
 * ammo, unlocks and plot state, and keeps one instance alive across scene loads. Start runs once.
 * It sets the season from the weekday, then either loads the profile file or creates a new one. It
 * also schedules the repeating crop-to-coin conversion and the five-second autosave. Saving joins
 * every value into CRLF-separated lines and writes them Base64-encoded. Loading reads them back by
 * fixed line index, then credits time away to coins, progress points, ore yield and the gift flag.
 * On each later scene load, OnLevelWasLoaded rewires the home-base job board, dialogue and
 * tooltip.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;

public class ProfileData : MonoBehaviour {
	/// <summary>
	/// Values run from 1 to 4, so a CurrentSeason of 0 matches no season.
	/// </summary>
	public enum Season {Spring=1,Summer,Fall,Winter} //The seasons. In the game! Yay!
	public static int CratesLeft; //Amount of gift crates left until depletion. Final gift will drop resource pool. If this is 0, quit spawning gift crates, but keep resource pool.
//Numbers that will affect progression/crafting in the main menu. Also affects combat screen.
	public static int TotalMeat; //Crop "land". Already planted in an elaborate field system. Harvest points. Grown during combat.
	public static int TotalStone; //Rare Resource 1 //Currently Unused
	public static int TotalCoins; //Main currency used for crafting machines and cannons.
	public static int TotalOre; //Rare Resource 2
	/// <summary>
	/// Set to "Small" at the end of Start on every launch, and never written to the save.
	/// </summary>
	public static string NextCombatSize;
	public static int CannonBalls; //Basic Cannonball ammo. Special upgrade cannons are built inside existing Cannon inventories.
	public static int ClusterBalls; //Cluster Cannonball ammo. Unlocked in "workshop".
	public static int MagmaBalls; //Magma Cannonball ammo. Unlocked in "workshop".
	public static int SpikeBalls; //Spike Cannonball ammo. Unlocked in "workshop".
	public static int AcidSludgeBalls; //Acid Cannonball ammo. Unlocked in "workshop".
	public static int MagnetBalls; //Magnet Cannonball ammo. Unlocked in "workshop".
	/// <summary>
	/// Filled in Start from the inspector-assigned CannonBallListZ, so static callers can reach the
	/// same prefabs.
	/// </summary>
	public static GameObject[] CannonBallList;
	public GameObject[] CannonBallListZ;

	public static List<GameObject> CombatBricks = new List<GameObject>();
	/// <summary>
	/// Time of the latest save or load; SaveAllData writes its parts as the first six lines of the
	/// profile.
	/// </summary>
	private DateTime rightnow;
	/// <summary>
	/// Rebuilt from the first six save lines and used to measure how long the player was away.
	/// </summary>
	private DateTime lastdate;
	private string[] DataLines;
	private string[] Parts;
	private int LastHour;
	private int LastDay;
	private int LastMonth;
	private int LastYear;
	/// <summary>
	/// Whole minutes between the last save and this load; every offline reward in LoadProfileData
	/// is derived from it.
	/// </summary>
	private int TotalMinutesPassed;
	public static int Unlock1; //Explosive Powder
	public static int Unlock2; //Magma Balls
	public static int Unlock3; //Ignite
	public static int Unlock4; //Acid Balls
	public static int ProgressPoints; //Spend on boosting powder amounts, balls and plots of land.
	public static int CannonExplosionModifier; //Boosts power of all machines in scene by (0.1*CannonExplosionModifier) at load. *Needs to be recalculated on Cannon spawn*
	public static int CannonFireModifier; //Boosts power of all machines in scene by (0.1*CannonFireModifier) at load. *Needs to be recalculated on Cannon spawn*
	public static int CannonAcidModifier; //Boosts power of all machines in scene by (0.1*CannonAcidModifier) at load. *Needs to be recalculated on Cannon spawn*
	public static int ExplosionPowerAmount; //Increases power of all explosives on use (flat), based on heavy powder bag's amounts.
    public static int FirePowerAmount; //Increases power of all fire projectiles on use (flat), based on fire powder bag's amounts.
    public static int AcidPowerAmount; //Increases power of all acid projectiles on use (flat), based on acid fire powder bag's amounts.
	public static int JujuBowl; //Provides an "outer ring" on which your fortress can increase in diameter. Provides +1 EP every 5 minutes.
	private string SavePath;

	private string SupportedResolutions;
	public Resolution[] resolutions;
	private Resolution StartupRes;
	public static int[] PlotProgress = new int[15];//Resources
	public static int[] PlotTimeLeft = new int[15];
	public GameObject[] CannonBallIDs;

	/// <summary>
	/// Set from the weekday by HandleTime and read by the crop timer and the NPC dialogue.
	/// </summary>
	public static int CurrentSeason;
	public static bool CanStillWin=true;
	public static int GoldDuringBattle;
	public static int OreDuringBattle;
	public static int StoneDuringBattle;
	public static int MeatDuringBattle;
	public static int DestructionDuringBattle;
	public static int OrePerGold;
	public static int VaultCoins;
	public static int GrinderChance=20; //In percent/100.
	public static float AspectWidth;
	public static float AspectHeight;
	/// <summary>
	/// Set to 0.5 in Start, reset to 1 on entering level 3, and set to 1 plus the slider value by
	/// OnDifficultyChange.
	/// </summary>
	public static float DifficultyMultiplier=1;
	public static int HaveGift=0;
	public static float AcidExponent=0.66f;
	public static float ExplodeExponent=0.95f;
	public static float FlameExponent=0.85f;
	/// <summary>
	/// Cached in Start and found again on level 3; OfferTask needs both this and OKButton to be set
	/// before it runs.
	/// </summary>
	GameObject DialoguePanel;
	GameObject OKButton;
	public AudioClip Psst;
	public AudioClip Hey;
	public AudioClip Ahem;
	public AudioClip PaperCrumpleSFX;
	public GameObject Gift;

	//Ancillary Variables:
	public static GameObject ToolTip;
	public static int Ancillary1;
	public static int Ancillary2;
	public static int Ancillary3;
	public static int Ancillary4;
	public static int Ancillary5;
	public static int Ancillary6;
	public static int Ancillary7;
	public static int Ancillary8;
	public static int Ancillary9;
	public static int Ancillary10;
	public static int Ancillary11;
	public static int Ancillary12;
	public static int Ancillary13;
	public static int Ancillary14;
	public static int Ancillary15;
	public static int Ancillary16;
	public static int Ancillary17;
	public static int Ancillary18;
	public static int Ancillary19;
	public static int Ancillary20;

	public static string ExtraString1;
	public static string ExtraString2;
	public static string ExtraString3;
	public static string ExtraString4;
	public static string ExtraString5;

	/// <summary>
	/// Draws the named gizmo icon at this object's position in the editor Scene view.
	/// </summary>
	void OnDrawGizmos(){
		Gizmos.DrawIcon (transform.position, "GameDataGizmo");
	}

	/// <summary>
	/// Sets the matching unlock flag to 1; any number outside 1 to 4 changes nothing, and this
	/// method never sets a flag back to 0.
	/// </summary>
	public static void Unlock(int number) {
		if (number == 1)
			Unlock1 = 1;
		if (number == 2)
			Unlock2 = 1;
		if (number == 3)
			Unlock3 = 1;
		if (number == 4)
			Unlock4 = 1;
	}

	void AutoSave(){
		// Scheduled every five seconds by Start; while MainMenu is loaded this tick writes
		// nothing.
		if (Application.loadedLevelName!="MainMenu")//main menu not auto-saving to prevent data loss.
		SaveAllData ();
	}
	public void HandleTime(){ //This is for checking the day of the week and throwing theirresult to currentseason so it can effect the background.
		// Every weekday maps to exactly one season, taken from the local date at call time: Monday
		// is spring, Tuesday and Wednesday summer, Thursday and Friday fall, and the weekend
		// winter.
		if (DateTime.Today.DayOfWeek==DayOfWeek.Monday){
			CurrentSeason=(int)Season.Spring;
		}
		if (DateTime.Today.DayOfWeek==DayOfWeek.Tuesday || DateTime.Today.DayOfWeek==DayOfWeek.Wednesday){
			CurrentSeason=(int)Season.Summer;
		}
		if (DateTime.Today.DayOfWeek==DayOfWeek.Thursday || DateTime.Today.DayOfWeek==DayOfWeek.Friday){
			CurrentSeason=(int)Season.Fall;
		}
		if (DateTime.Today.DayOfWeek==DayOfWeek.Saturday || DateTime.Today.DayOfWeek==DayOfWeek.Sunday){
			CurrentSeason=(int)Season.Winter;
		}
		if (CurrentSeason==(int)Season.Spring)Debug.Log("It's spring.");
		if (CurrentSeason==(int)Season.Summer)Debug.Log("It's summer.");
		if (CurrentSeason==(int)Season.Fall)Debug.Log("It's fall.");
		if (CurrentSeason==(int)Season.Winter)Debug.Log("It's winter.");
	}

	void OnDifficultyChange(){
		// The multiplier is 1 plus the slider value, so a slider at 0.5 gives 1.5x. Objects named
		// Slider and DiffLabel must exist in the scene.
		DifficultyMultiplier=1+GameObject.Find("Slider").GetComponent<UISlider>().sliderValue;
		Debug.Log("Difficulty is x"+DifficultyMultiplier);
		GameObject.Find("DiffLabel").GetComponent<UILabel>().text="Difficulty: "+DifficultyMultiplier+"x";
	}

	void GrowCropsDuringBattle(){
		// Runs once a minute from Start. Outside the listed menu, tutorial and multiplayer scenes
		// it turns one meat into one coin, and it stops once meat reaches 0.
		if (Application.loadedLevelName!="MainMenu" && Application.loadedLevelName!="Tutorial" && Application.loadedLevelName!="TutorialBattlefield" && Application.loadedLevelName != "BattlefieldMultiplayer" && TotalMeat>0){
			TotalMeat--;
			TotalCoins++;
			// Spring converts a second unit: with 5 meat, one tick leaves 3 meat and adds 2 coins.
			// The extra check keeps meat from going below 0.
			if (CurrentSeason==(int)Season.Spring && TotalMeat>0){
				TotalMeat--;
				TotalCoins++;
			}
		}
	}
	void FindDialoguePanel(){
		// Hides the dialogue panel 0.2 s after Start. If no active Panel_Dialogue exists by then,
		// the cached reference is left as it was.
		if (GameObject.Find("Panel_Dialogue")){
			DialoguePanel=GameObject.Find("Panel_Dialogue");
			DialoguePanel.SetActive(false);
		}
	}
	void Start () {
		//Tooltip:
			if (GameObject.Find("Tooltip")){
				ToolTip=GameObject.Find("Tooltip");
			}

			// Crop conversion first fires after 60 s and then every 60 s; the gift check waits
			// half a second.
			InvokeRepeating("GrowCropsDuringBattle",60,60);
			Invoke("SpawnPresent",0.5f);
			if (GameObject.Find("OKButton")){
				OKButton=GameObject.Find("OKButton");
			}
			if (GameObject.Find("Panel_Dialogue")){
				DialoguePanel=GameObject.Find("Panel_Dialogue");
			}
		Invoke("FindDialoguePanel",0.2f);
		// Start always begins at 0.5x; entering level 3 or moving the difficulty slider replaces
		// this value.
		DifficultyMultiplier=0.5f;
		HandleTime();
		CannonBallList=CannonBallListZ;//Make it share.
		// Keeps this object and its invoked timers alive across scene loads. Start therefore runs
		// only once, and later scenes are handled in OnLevelWasLoaded.
		DontDestroyOnLoad (gameObject);
		// The profile, the builds and the resolution list all live under the Blasted Fortress
		// folder in the user's application-data directory.
		SavePath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
		// Creating the Builds folder also creates its Blasted Fortress parent, because
		// Directory.CreateDirectory makes every missing level of the path.
		if (!Directory.Exists(SavePath+"/Blasted Fortress/Builds/")){Directory.CreateDirectory(SavePath+"/Blasted Fortress/Builds/");} //Check if path exists, if not, creates.
		rightnow = DateTime.Now;

		// An existing profile is loaded. Otherwise the new file first gets a plain timestamp, then
		// defaults are set, and SaveAllData at once overwrites it with the full encoded save.
		if (File.Exists(SavePath + "/Blasted Fortress/Profile.bfp")) {
			Debug.Log("Welcome back!");
			LoadProfileData();
		} else {
			if (!Directory.Exists(SavePath + "/Blasted Fortress")) {Directory.CreateDirectory(SavePath + "/Blasted Fortress");} //Check if path exists, if not, creates.
			GrinderChance=20;
			File.WriteAllText(SavePath+"/Blasted Fortress/Profile.bfp",rightnow.Second+"\r\n"+rightnow.Minute+"\r\n"+rightnow.Hour+"\r\n"+rightnow.Day+"\r\n"+rightnow.Month+"\r\n"+rightnow.Year);
			Debug.Log("New User!");
			// Integer Random.Range excludes its maximum, so a new player gets 2 to 8 ore per gold.
			OrePerGold=UnityEngine.Random.Range(2,9);
			CannonBalls = 100; //New player!
			SaveAllData();
		}
	NextCombatSize="Small";
	// The resolution list is written one second later.
	Invoke ("GetResolutions",1.0f);

		// Autosave first runs five seconds after Start and then repeats every five seconds.
		InvokeRepeating("AutoSave",5.0f,5.0f);
		// When the cancel button exists, its messages are routed to this object.
		if (GameObject.Find("CancelTaskButton")){
			GameObject.Find("CancelTaskButton").GetComponent<UIButtonMessage>().target=gameObject;
		}
		if (DialoguePanel)DialoguePanel.SetActive(false);

		if (GameObject.Find("Tooltip")){
			Invoke("ShutOffTooltip",0.2f);
		}
		// Same job-board setup as in OnLevelWasLoaded, for the case where level 3 is the scene
		// this object starts in.
		if (Application.loadedLevel==3){
			// Each of the three job buttons gets a fresh task from the TaskHandler on this object
			// and then redraws. The board is hidden only afterwards, so it must be active for Find
			// to reach its buttons.
			GameObject.Find("Button_Job1").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job2").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job3").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job1").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Button_Job2").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Button_Job3").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Panel_JobBoard").SetActive(false);
		}
	}

	/// <summary>
	/// Zeroes unlocks, resources, modifiers, progress points, power amounts and Ancillary1-2. Ammo,
	/// plots, JujuBowl and the other saved values keep what they hold.
	/// </summary>
	public static void InitializeData() {
		Unlock1=0;
		Unlock2=0;
		Unlock3=0;
		Unlock4=0;
		TotalCoins=0;
		TotalMeat=0;
		TotalOre=0;
		TotalStone=0;
		CannonExplosionModifier=0;
		CannonFireModifier=0;
		CannonAcidModifier = 0;
		ProgressPoints=0;
		AcidPowerAmount=0;
		ExplosionPowerAmount=0;
		FirePowerAmount=0;
		Ancillary1=0;
		Ancillary2=0;
	}

	void GetResolutions(){
		// Builds one line per supported display mode, such as "1920x1080 60hz", and writes the
		// list to Res.bfp.
		resolutions=Screen.resolutions;//Get all the resolutions
		foreach(Resolution res in resolutions) //Start loop adding them all in.
		{
			SupportedResolutions=SupportedResolutions+res.width+"x"+res.height+" " + res.refreshRate + "hz\r\n";
			File.WriteAllText(SavePath + "/Blasted Fortress/Res.bfp",SupportedResolutions);//Save the list.
		}
	}
	void Update () {
	}
	public void OfferTask(){
	//Job offers come from the NPC who is well aware you're just stealing supplies and running.
		if (!DialoguePanel.activeSelf){
			DialoguePanel.SetActive(true);
			DialoguePanel.animation.Play("Dialogue_Foldout");
			// Integer Random.Range gives 0 to 2, one value for each of the three clips.
			int RandomGreeting=UnityEngine.Random.Range(0,3);//Don't use AudioRandomPitch, put in different clips
			if (RandomGreeting==0){DialoguePanel.audio.clip=Hey;}
			if (RandomGreeting==1){DialoguePanel.audio.clip=Psst;}
			if (RandomGreeting==2){DialoguePanel.audio.clip=Ahem;}
			DialoguePanel.audio.Play();
			OKButton.SetActive(true);
			// Gives 1 to 5. The lines for 1, 2, 3 and 5 are fixed, while the line for 4 depends on
			// CurrentSeason.
			int RandomDialogue=UnityEngine.Random.Range(1,6);
			if (RandomDialogue==1){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Got somethin' for you to do if you're not busy! Click OK to accept.");}
			if (RandomDialogue==2){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Fine day, isn't it? Hey, if you're bored, I've got a task lined up for you. Maybe it'll even be fun! Click OK to accept.");}
			if (RandomDialogue==3){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Oh, hello. I was just taking a nap. Got a job lined up for you if you want it. And you should want it, we're paying you for this stuff! Click OK to accept.");}
			if (RandomDialogue==4 && CurrentSeason==(int)Season.Winter){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Brrr! It's a bit cold to be wearing a grass skirt today, don't you agree? Well anyways, there's work for you if you want it. If not, that's fine, I get it. Just give me the cold shoulder. Oh snap, clever winter joke! Click OK to accept.");}
			if (RandomDialogue==4 && CurrentSeason==(int)Season.Fall){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Boo! Got a new task ready for you. Oh, me? Don't worry about me, I'll be keeping myself busy carving some of these pumpkins. Click OK to accept.");}
			if (RandomDialogue==4 && CurrentSeason==(int)Season.Spring){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Can't let a rainy day stop us from doing some tasks, and I've got one for you. How about it, bub? Click OK to accept.");}
			if (RandomDialogue==4 && CurrentSeason==(int)Season.Summer){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("Oh man. It's so warm outside today, I don't even feel like doing anything. Oh, but don't let that stop YOU... here, I've got something for you to do. Click OK to accept.");}
			if (RandomDialogue==5){DialoguePanel.GetComponent<DialogueBox>().BeginSpeech("HEY! Did I jostle you? No? Whatever! Listen, I've got a little job just for you. Would break my heart if you didn't take it. Click OK to accept.");}
		}
	}

	/// <summary>
	/// Runs after each scene load for this persistent object. Scene objects are found again because
	/// the previous scene's objects are destroyed with it.
	/// </summary>
	void OnLevelWasLoaded(int level) {
		if (GameObject.Find("Tooltip")){
			ToolTip=GameObject.Find("Tooltip");
		}
		if (level == 3) { //HomeBase
			// Rebuilds the job board, resets difficulty to 1, points the OK button and the NPC at
			// this object for their messages, hides the dialogue and schedules the gift.
			GameObject.Find("Button_Job1").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job2").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job3").GetComponent<TaskHolder>().myTask=GetComponent<TaskHandler>().NewTask();
			GameObject.Find("Button_Job1").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Button_Job2").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Button_Job3").GetComponent<TaskHolder>().UpdateMe();
			GameObject.Find("Panel_JobBoard").SetActive(false);
			DifficultyMultiplier=1;
			DialoguePanel=GameObject.Find("Panel_Dialogue");
			OKButton=GameObject.Find("OKButton");
			OKButton.GetComponent<UIButtonMessage>().target=gameObject;
			GameObject.Find("NPC").GetComponent<UIButtonMessage>().target=gameObject;
			DialoguePanel.SetActive(false);
			Invoke("SpawnPresent",0.5f);
		}
		if (level == 4){
			// Level 4 sets the global listener volume to twice the SettingsManager's MasterVolume,
			// when that object exists.
			if (GameObject.Find("SettingsManager"))AudioListener.volume = GameObject.Find("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume *2;
		}
		if (GameObject.Find("Tooltip")){
			Invoke("ShutOffTooltip",0.2f);
		}
	}
	void SpawnPresent(){
		// Spawns the gift whenever HaveGift is 1; this method leaves the flag unchanged.
		if (HaveGift==1)Instantiate(Gift);
	}

	void ShutOffTooltip(){
		// Deactivates the Tooltip; Start and OnLevelWasLoaded call this only after confirming that
		// the object exists.
		GameObject.Find("Tooltip").SetActive(false);
	}

	public void SaveAllData(){
		// The timestamp fields come first, so a load can measure the time away before reading
		// anything else.
		rightnow = DateTime.Now;
		string SaveText = rightnow.Second 
			+ "\r\n" + rightnow.Minute
			+ "\r\n" + rightnow.Hour
			+ "\r\n" + rightnow.Day
			+ "\r\n" + rightnow.Month
			+ "\r\n" + rightnow.Year
			+ "\r\n" + TotalCoins
			+ "\r\n" + TotalMeat
			+ "\r\n" + TotalOre
			+ "\r\n" + TotalStone
			+ "\r\n" + CannonExplosionModifier
			+ "\r\n" + CannonFireModifier
			+ "\r\n" + CannonAcidModifier
			+ "\r\n" + ProgressPoints
			+ "\r\n" + CannonBalls
			+ "\r\n" + ClusterBalls
			+ "\r\n" + SpikeBalls
			+ "\r\n" + MagmaBalls
			+ "\r\n" + AcidSludgeBalls
			+ "\r\n" + Unlock1
			+ "\r\n" + Unlock2
			+ "\r\n" + Unlock3
			+ "\r\n" + PlotProgress[0]
			+ "\r\n" + PlotProgress[1]
			+ "\r\n" + PlotProgress[2]
			+ "\r\n" + PlotProgress[3]
			+ "\r\n" + PlotProgress[4]
			+ "\r\n" + PlotProgress[5]
			+ "\r\n" + PlotTimeLeft[0]
			+ "\r\n" + PlotTimeLeft[1]
			+ "\r\n" + PlotTimeLeft[2]
			+ "\r\n" + PlotTimeLeft[3]
			+ "\r\n" + PlotTimeLeft[4]
			+ "\r\n" + PlotTimeLeft[5]
			+ "\r\n" + Unlock4
			+ "\r\n" + MagnetBalls
			+ "\r\n" + JujuBowl
			+ "\r\n" + ExplosionPowerAmount
			+ "\r\n" + FirePowerAmount
		    + "\r\n" + AcidPowerAmount
			+ "\r\n" + VaultCoins
			+ "\r\n" + GrinderChance
			+ "\r\n" + OrePerGold
			+ "\r\n" + HaveGift
			+ "\r\n" + Ancillary1
			+ "\r\n" + Ancillary2
			+ "\r\n" + Ancillary3
			+ "\r\n" + Ancillary4
			+ "\r\n" + Ancillary5
			+ "\r\n" + Ancillary6
			+ "\r\n" + Ancillary7
			+ "\r\n" + Ancillary8
			+ "\r\n" + Ancillary9
			+ "\r\n" + Ancillary10
			+ "\r\n" + Ancillary11
			+ "\r\n" + Ancillary12
			+ "\r\n" + Ancillary13
			+ "\r\n" + Ancillary14
			+ "\r\n" + Ancillary15
			+ "\r\n" + Ancillary16
			+ "\r\n" + Ancillary17
			+ "\r\n" + Ancillary18
			+ "\r\n" + Ancillary19
			+ "\r\n" + Ancillary20
			+ "\r\n" + ExtraString1
			+ "\r\n" + ExtraString2
			+ "\r\n" + ExtraString3
			+ "\r\n" + ExtraString4
			+ "\r\n" + ExtraString5
			+ "\r\n" + PlotProgress[6]
			+ "\r\n" + PlotProgress[7]
			+ "\r\n" + PlotProgress[8]
			+ "\r\n" + PlotProgress[9]
			+ "\r\n" + PlotProgress[10]
			+ "\r\n" + PlotProgress[11]
			+ "\r\n" + PlotProgress[12]
			+ "\r\n" + PlotProgress[13]
			+ "\r\n" + PlotProgress[14]
			+ "\r\n" + PlotTimeLeft[6]
			+ "\r\n" + PlotTimeLeft[7]
			+ "\r\n" + PlotTimeLeft[8]
			+ "\r\n" + PlotTimeLeft[9]
			+ "\r\n" + PlotTimeLeft[10]
			+ "\r\n" + PlotTimeLeft[11]
			+ "\r\n" + PlotTimeLeft[12]
			+ "\r\n" + PlotTimeLeft[13]
			+ "\r\n" + PlotTimeLeft[14];
		// The text is stored as Base64 of its UTF-8 bytes, so the file itself holds one line;
		// WriteAllText replaces the whole file.
		byte[] textBytes = System.Text.Encoding.UTF8.GetBytes(SaveText);
		string LoadSaveString = Convert.ToBase64String(textBytes);
		File.WriteAllText(SavePath+"/Blasted Fortress/Profile.bfp",LoadSaveString);
		Debug.Log("Game saved!");
	}

	public void LoadProfileData(){
		rightnow = DateTime.Now;
		// The file must hold Base64 of the CRLF text that SaveAllData writes; any other content
		// makes FromBase64String throw.
		StreamReader fromfile = new StreamReader(SavePath + "/Blasted Fortress/Profile.bfp");
		string CodedData = fromfile.ReadToEnd();
		fromfile.Close();
		byte[] textBytes = Convert.FromBase64String(CodedData);
		string  loadString = System.Text.Encoding.UTF8.GetString(textBytes);
		// Splits into a local DataLines, not the field of the same name. StringSplitOptions.None
		// keeps empty lines, so every index stays aligned.
		string[] DataLines = loadString.Split(new string[] {"\r\n"}, StringSplitOptions.None);
		lastdate = new DateTime(Convert.ToInt32(DataLines[5]),Convert.ToInt32(DataLines[4]),Convert.ToInt32(DataLines[3]),Convert.ToInt32(DataLines[2]),Convert.ToInt32(DataLines[1]),Convert.ToInt32(DataLines[0]));
		TimeSpan span = rightnow - lastdate;
		TotalCoins=Convert.ToInt32(DataLines[6]);
		TotalMeat=Convert.ToInt32(DataLines[7]);
		TotalOre=Convert.ToInt32(DataLines[8]);
		TotalStone=Convert.ToInt32(DataLines[9]);
		// Parsed through decimal and then cast, so a value such as 3.7 becomes 3. Only the
		// explosion modifier is capped, at 50.
		CannonExplosionModifier=(int)Convert.ToDecimal(DataLines[10]);
		if (CannonExplosionModifier > 50) {
			CannonExplosionModifier = 50;
		}
		CannonFireModifier=(int)Convert.ToDecimal(DataLines[11]);
		CannonAcidModifier=(int)Convert.ToDecimal(DataLines[12]);
		ProgressPoints=Convert.ToInt32(DataLines[13]);
		CannonBalls=Convert.ToInt32(DataLines[14]);
		ClusterBalls=Convert.ToInt32(DataLines[15]);
		SpikeBalls=Convert.ToInt32(DataLines[16]);
		MagmaBalls=Convert.ToInt32(DataLines[17]);
		AcidSludgeBalls=Convert.ToInt32(DataLines[18]);
		MagnetBalls=Convert.ToInt32(DataLines[35]);
		JujuBowl=Convert.ToInt32(DataLines[36]);
		Unlock1=Convert.ToInt32(DataLines[19]);
		Unlock2=Convert.ToInt32(DataLines[20]);
		Unlock3=Convert.ToInt32(DataLines[21]);
		Unlock4=Convert.ToInt32(DataLines[34]);
		PlotProgress[0]=Convert.ToInt32(DataLines[22]);
		PlotProgress[1]=Convert.ToInt32(DataLines[23]);
		PlotProgress[2]=Convert.ToInt32(DataLines[24]);
		PlotProgress[3]=Convert.ToInt32(DataLines[25]);
		PlotProgress[4]=Convert.ToInt32(DataLines[26]);
		PlotProgress[5]=Convert.ToInt32(DataLines[27]);
		// Older, shorter saves end before the later plots' lines, which then keep their values.
		if (DataLines.Length>86){
			PlotProgress[6]=Convert.ToInt32(DataLines[69]);
			PlotProgress[7]=Convert.ToInt32(DataLines[70]);
			PlotProgress[8]=Convert.ToInt32(DataLines[71]);
			PlotProgress[9]=Convert.ToInt32(DataLines[72]);
			PlotProgress[10]=Convert.ToInt32(DataLines[73]);
			PlotProgress[11]=Convert.ToInt32(DataLines[74]);
			PlotProgress[12]=Convert.ToInt32(DataLines[75]);
			PlotProgress[13]=Convert.ToInt32(DataLines[76]);
			PlotProgress[14]=Convert.ToInt32(DataLines[77]);
		}
		PlotTimeLeft[0]=Convert.ToInt32(DataLines[28]);
		PlotTimeLeft[1]=Convert.ToInt32(DataLines[29]);
		PlotTimeLeft[2]=Convert.ToInt32(DataLines[30]);
		PlotTimeLeft[3]=Convert.ToInt32(DataLines[31]);
		PlotTimeLeft[4]=Convert.ToInt32(DataLines[32]);
		PlotTimeLeft[5]=Convert.ToInt32(DataLines[33]);
		if (DataLines.Length>86){
			PlotTimeLeft[6]=Convert.ToInt32(DataLines[78]);
			PlotTimeLeft[7]=Convert.ToInt32(DataLines[79]);
			PlotTimeLeft[8]=Convert.ToInt32(DataLines[80]);
			PlotTimeLeft[9]=Convert.ToInt32(DataLines[81]);
			PlotTimeLeft[10]=Convert.ToInt32(DataLines[82]);
			PlotTimeLeft[11]=Convert.ToInt32(DataLines[83]);
			PlotTimeLeft[12]=Convert.ToInt32(DataLines[84]);
			PlotTimeLeft[13]=Convert.ToInt32(DataLines[85]);
			PlotTimeLeft[14]=Convert.ToInt32(DataLines[86]);
		}
		ExplosionPowerAmount=Convert.ToInt32(DataLines[37]);
		FirePowerAmount=Convert.ToInt32(DataLines[38]);
		AcidPowerAmount=Convert.ToInt32(DataLines[39]);
		VaultCoins=Convert.ToInt32(DataLines[40]);
		GrinderChance=Convert.ToInt32(DataLines[41]);
		// Truncated toward zero, so 59.9 minutes counts as 59.
		TotalMinutesPassed=(int)span.TotalMinutes;
		Debug.Log("It has been " + (int)span.TotalMinutes+ " minutes since you played the game last.");
		if (TotalMinutesPassed >=120){//If you've been gone for over 2 hours, ore returns to bare veins, and is re-randomized.
			// Integer range of 2 to 5 here, narrower than the 2 to 8 given to new players.
			OrePerGold=UnityEngine.Random.Range(2,6);
		}else{
			OrePerGold=Convert.ToInt32(DataLines[42]);
		}
		// Eight or more hours away sets the gift flag, whatever the save holds.
		if (TotalMinutesPassed >=480){
			Debug.Log("Have a new gift waiting.");
			HaveGift=1;
		}else{
			Debug.Log("Hasn't been enough time to receive a new gift. Deferring to save file.");
			HaveGift=Convert.ToInt32(DataLines[43]);
		}
		// Time away converts meat to coins one for one. With 50 meat, 30 minutes leaves 20 meat
		// and adds 30 coins, while 90 minutes adds all 50 coins and empties the meat.
		if (TotalMinutesPassed > TotalMeat){
			TotalCoins+=TotalMeat;
			TotalMeat=0;
		}else{
			if (TotalMeat>0){
				TotalMeat-=TotalMinutesPassed;
				TotalCoins+=TotalMinutesPassed;
			}
		}
		// One bonus point per thousand minutes, rounded: 2000 minutes gives 2, and a few hundred
		// minutes gives 0.
		ProgressPoints+=Mathf.RoundToInt(TotalMinutesPassed*0.001f);
		Debug.Log("You've earned "+Mathf.RoundToInt(TotalMinutesPassed*0.001f)+" bonus Progress Points!");
		Debug.Log("ExplosiveUnlock: "+Unlock1);
		Debug.Log("MagmaUnlock: "+Unlock2);
		Debug.Log("AcidUnlock: "+Unlock3);
		Debug.Log("MagnetUnlock: "+Unlock4);
		// Only saves longer than 44 lines contain the ancillary and extra-string lines; shorter
		// saves leave those fields at their current values.
		if (DataLines.Length>44){
			Debug.Log("Loading expansion variables.");
			Ancillary1=Convert.ToInt32(DataLines[44]);
			Ancillary2=Convert.ToInt32(DataLines[45]);
			Ancillary3=Convert.ToInt32(DataLines[46]);
			Ancillary4=Convert.ToInt32(DataLines[47]);
			Ancillary5=Convert.ToInt32(DataLines[48]);
			Ancillary6=Convert.ToInt32(DataLines[49]);
			Ancillary7=Convert.ToInt32(DataLines[50]);
			Ancillary8=Convert.ToInt32(DataLines[51]);
			Ancillary9=Convert.ToInt32(DataLines[52]);
			Ancillary10=Convert.ToInt32(DataLines[53]);
			Ancillary11=Convert.ToInt32(DataLines[54]);
			Ancillary12=Convert.ToInt32(DataLines[55]);
			Ancillary13=Convert.ToInt32(DataLines[56]);
			Ancillary14=Convert.ToInt32(DataLines[57]);
			Ancillary15=Convert.ToInt32(DataLines[58]);
			Ancillary16=Convert.ToInt32(DataLines[59]);
			Ancillary17=Convert.ToInt32(DataLines[60]);
			Ancillary18=Convert.ToInt32(DataLines[61]);
			Ancillary19=Convert.ToInt32(DataLines[62]);
			Ancillary20=Convert.ToInt32(DataLines[63]);
			ExtraString1=Convert.ToString(DataLines[64]);
			ExtraString2=Convert.ToString(DataLines[65]);
			ExtraString3=Convert.ToString(DataLines[66]);
			ExtraString4=Convert.ToString(DataLines[67]);
			ExtraString5=Convert.ToString(DataLines[68]);
		}
	}
}
