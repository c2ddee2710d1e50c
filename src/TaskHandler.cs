/*
 * Holds the single active task: which counter it tracks, how much remains, the text in its window
 * and its reward. A task arrives either from GenerateNewTask or from TaskHolder.TakeTask, which
 * copies a Task built by NewTask. Gameplay calls the Event_ methods, which count down, refresh the
 * labels through UpdateStatus and call Finish when the target is reached. Finish or Cancel shows
 * the result and then calls Hide after two seconds. The window, labels and checkmark are looked up
 * by name in Start and on each level load, so those objects must exist at those times.
 */
using UnityEngine;

public class TaskHandler : MonoBehaviour {

	Task BoardTask1, BoardTask2, BoardTask3;
	
	/// <summary>
	/// These mirror Task's fields and are overwritten directly by TaskHolder.TakeTask. The amounts
	/// hold what is still left to do and count down in the Event_ methods.
	/// </summary>
	public bool TracksAnyBlockBreak;
	public int AnyBlocksAmount;
	public bool TracksStoneBlockBreak;
	public int StoneBlocksAmount;
	public bool TracksWoodBlockBreak;
	public int WoodBlocksAmount;
	public bool TracksIgnitions;
	public int IgnitionsAmount;
	public bool TracksFireTicks;
	public int FireTicksAmount;
	public bool TracksWinStreaks;
	public int WinStreakAmount;


	//Prefabs
	public GameObject TaskWindow_Prefab;
	
	//Scene Objects
	public GameObject TaskWindow;
	public GameObject CheckMark;
	
	public string CurrentName;
	public string CurrentDescription;
	public UILabel TaskName;
	public UILabel TaskDescription;
	public UILabel TaskStatus;
	
	
	/// <summary>
	/// This is set when a task is generated or taken, and cleared only in Hide. It therefore stays
	/// true through the two seconds of the COMPLETE! or FAILED! display.
	/// </summary>
	public bool HaveTask;
	/// <summary>
	/// This is the XP queued on XPBar when the task finishes.
	/// </summary>
	public int Reward;


	
	void Start () {

		// A new window is instantiated before the name lookups below, which resolve to objects
		// present in the scene at that point.
		TaskWindow = (GameObject)Instantiate(TaskWindow_Prefab);
		GameObject.Find("CancelTaskButton").GetComponent<UIButtonMessage>().target = this.gameObject;
		CheckMark = GameObject.Find("Checkmark");
		TaskName = GameObject.Find("Task_Name").GetComponent<UILabel>();
		TaskDescription = GameObject.Find("Task_Description").GetComponent<UILabel>();
		TaskStatus = GameObject.Find("Task_Status").GetComponent<UILabel>();

		// Assigning a parent keeps the world scale, so the local scale is reset to 1 afterwards.
		// The window is then placed at a fixed offset of (-65, 73) under Anchor_Right.
		TaskWindow.transform.parent = GameObject.Find("Anchor_Right").transform;
		
		TaskWindow.transform.localScale = new Vector3(1f,1f,1f);
		TaskWindow.transform.localPosition = new Vector3(-65f,73f,0f);
		// The window stays hidden until a task is generated or taken.
		TaskWindow.SetActive(false);
		CheckMark.SetActive(false);

	}
	
	void OnLevelWasLoaded(int level){
		// Only build indices 3 and 4 get a new window and fresh label references. On other levels,
		// the existing references are kept.
		if(level == 3 || level == 4){
			TaskWindow = (GameObject)Instantiate(TaskWindow_Prefab);
			GameObject.Find("CancelTaskButton").GetComponent<UIButtonMessage>().target = this.gameObject;
			CheckMark = GameObject.Find("Checkmark");
			CheckMark.SetActive(false);
			TaskName = GameObject.Find("Task_Name").GetComponent<UILabel>();
			TaskDescription = GameObject.Find("Task_Description").GetComponent<UILabel>();
			TaskStatus = GameObject.Find("Task_Status").GetComponent<UILabel>();
			
			// If a task carries over from the previous level, the new window is shown with its
			// labels already filled.
			if(!HaveTask){
				TaskWindow.SetActive(false);
			}else{
				UpdateStatus();
				TaskWindow.SetActive(true);
			}
		}

		// This reparenting and placement runs for every loaded level, not only 3 and 4.
		TaskWindow.transform.parent = GameObject.Find("Anchor_Right").transform;
		
		TaskWindow.transform.localScale = new Vector3(1f,1f,1f);
		TaskWindow.transform.localPosition = new Vector3(-65f,73f,0f);

		CheckMark.transform.localScale = new Vector3(1f,1f,1f);
		
		// UpdateStatus changes nothing when HaveTask is false.
		UpdateStatus();
	
	}

	public void UpdateStatus(){
	 if(HaveTask){
		TaskDescription.text = CurrentDescription;
		TaskName.text = CurrentName;
		
		// These are separate ifs, not else-ifs, so if several flags were true the last matching
		// line would win. Win streaks override fire ticks, which override ignitions, and so on.
		if(TracksAnyBlockBreak){
			TaskStatus.text = "-Break any " + AnyBlocksAmount + " blocks";
		}

		if(TracksWoodBlockBreak){
			TaskStatus.text = "-Break " + WoodBlocksAmount + " wood blocks";
		}

		if(TracksStoneBlockBreak){
			TaskStatus.text = "-Break " + StoneBlocksAmount + " stone blocks";
		}

		if(TracksIgnitions){
			TaskStatus.text = "-Set " + IgnitionsAmount + " blocks on fire";
		}

		if(TracksFireTicks){
			TaskStatus.text = "-Cause " + FireTicksAmount + " fire ticks";
		}

		if(TracksWinStreaks){
			TaskStatus.text = "-Win " + WinStreakAmount + " more sieges";
		}

		
	 }
	
	}


	/// <summary>
	/// Builds a Task without touching the active task. Random.Range(1,7) picks a kind from 1 to 6,
	/// and that kind gets its flag, a fixed amount, a reward of 10, and a name and description.
	/// </summary>
	public Task NewTask(){
		Task NewT = new Task();
		int RandomTask = Random.Range(1,7);
		
		if(RandomTask == 1){
			NewT.TracksAnyBlockBreak = true;
			NewT.TracksFireTicks = false;
			NewT.TracksIgnitions = false;
			NewT.TracksStoneBlockBreak = false;
			NewT.TracksWoodBlockBreak = false;
			NewT.TracksWinStreaks = false;
			NewT.AnyBlocksAmount = 100;
			NewT.Reward = 10;
			
			// Each kind's inner roll chooses between texts; all branches of this kind assign the
			// same strings.
			int rand1 = Random.Range(1,4);
			
			if(rand1 == 1){
				NewT.Name = "Destruction";
				NewT.Description = "Destroy any type of blocks.";
			}
			
			if(rand1 == 2){
				NewT.Name = "Destruction";
				NewT.Description = "Destroy any type of blocks.";
			}
			
			if(rand1 == 3){
				NewT.Name = "Destruction";
				NewT.Description = "Destroy any type of blocks.";
			}

			
		}
		
		if(RandomTask == 2){
			NewT.TracksAnyBlockBreak = false;
			NewT.TracksFireTicks = false;
			NewT.TracksIgnitions = true;
			NewT.TracksStoneBlockBreak = false;
			NewT.TracksWoodBlockBreak =false;
			NewT.TracksWinStreaks = false;
			NewT.IgnitionsAmount = 50;
			NewT.Reward = 10;
			
			int rand2 = Random.Range(1,4);
			
			if(rand2 == 1){
				NewT.Name = "Ingition";
				NewT.Description = "Cause blocks to start burning.";
			}
			
			if(rand2 == 2){
				NewT.Name = "Ingition";
				NewT.Description = "Cause blocks to start burning.";
			}
			
			if(rand2 == 3){
				NewT.Name = "Ingition";
				NewT.Description = "Cause blocks to start burning.";
			}
		}
		
		if(RandomTask == 3){
			NewT.TracksAnyBlockBreak = false;
			NewT.TracksFireTicks = true;
			NewT.TracksIgnitions = false;
			NewT.TracksStoneBlockBreak = false;
			NewT.TracksWoodBlockBreak =false;
			NewT.TracksWinStreaks = false;
			NewT.FireTicksAmount = 1000;
			NewT.Reward = 10;
			
			int rand3 = Random.Range(1,3);
			
			if(rand3 == 1){
				NewT.Name = "Burning";
				NewT.Description = "Deal ticks of burn damage.";
			}
			
			
			if(rand3 == 2){
				NewT.Name = "Burning";
				NewT.Description = "Deal ticks of burn damage.";
			}
		}
		
		if(RandomTask == 4){
			NewT.TracksAnyBlockBreak = false;
			NewT.TracksFireTicks = false;
			NewT.TracksIgnitions = false;
			NewT.TracksStoneBlockBreak = true;
			NewT.TracksWoodBlockBreak =false;
			NewT.TracksWinStreaks = false;
			NewT.StoneBlocksAmount = 50;
			NewT.Reward = 10;
			
			int rand4 = Random.Range(1,3);
			
			if(rand4 == 1){
				NewT.Name = "Quarrying";
				NewT.Description = "Destroy Stone blocks in battle.";
			}
			
			if(rand4 == 2){
				NewT.Name = "Quarrying";
				NewT.Description = "Destroy Stone blocks in battle.";
			}
		}
		
		if(RandomTask == 5){
			NewT.TracksAnyBlockBreak = false;
			NewT.TracksFireTicks = false;
			NewT.TracksIgnitions = false;
			NewT.TracksStoneBlockBreak = false;
			NewT.TracksWoodBlockBreak = true;
			NewT.TracksWinStreaks = false;
			NewT.WoodBlocksAmount = 60;
			NewT.Reward = 10;
			
			
			int rand5 = Random.Range(1,3);
			
			if(rand5 == 1){
				NewT.Name = "Woodcutting";
				NewT.Description = "Destroy Wood blocks in battle.";
			}
			
			if(rand5 == 2){
				NewT.Name = "Woodcutting";
				NewT.Description = "Destroy Wood blocks in battle.";
			}
		
		}
		
		if(RandomTask == 6){
			NewT.TracksAnyBlockBreak = false;
			NewT.TracksFireTicks = false;
			NewT.TracksIgnitions = false;
			NewT.TracksStoneBlockBreak = false;
			NewT.TracksWoodBlockBreak =false;
			NewT.TracksWinStreaks = true;
			NewT.WinStreakAmount = 3;
			NewT.Reward = 10;
			
			int rand6 = Random.Range(1,3);
			
			if(rand6 == 1){
				NewT.Name = "Win Streak";
				NewT.Description = "Win several sieges in a row.";
			}
			
			if(rand6 == 2){
				NewT.Name = "Win Streak";
				NewT.Description = "Win several sieges in a row.";
			}
		}


		// Random.Range(0,10) gives 0 to 9, so only 8 or 9 passes, a 2-in-10 chance. All amounts
		// are doubled, but untracked ones stay 0; for example, ignitions go from 50 to 100 and the
		// reward from 10 to 25.
		int JackpotChance = Random.Range(0,10);
		
		if(JackpotChance > 7){
		NewT.Reward += 15;
		NewT.AnyBlocksAmount *= 2;
		NewT.FireTicksAmount *= 2;
		NewT.IgnitionsAmount *= 2;
		NewT.StoneBlocksAmount *= 2;
		NewT.WinStreakAmount *= 2;
		NewT.WoodBlocksAmount *= 2;
		// The suffix is part of Name, so TaskHolder shows it and TakeTask copies it.
		NewT.Name += " [777777](x2)";
		}
		
		return NewT;
	}
	
	/// <summary>
	/// Does nothing while a task is active. Otherwise it clears every flag and amount so nothing
	/// from the last task carries over, then rolls one of six kinds. Unlike NewTask, it sets the
	/// reward to 5, writes CurrentName and CurrentDescription directly, and has no jackpot roll.
	/// </summary>
	public void GenerateNewTask(){
		//INIT
		if(!HaveTask){
		TracksAnyBlockBreak = false;
		TracksFireTicks = false;
		TracksIgnitions = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		AnyBlocksAmount = 0;
		StoneBlocksAmount = 0;
		FireTicksAmount = 0;
		WoodBlocksAmount = 0;
		IgnitionsAmount = 0;
		WinStreakAmount = 0;

		//INIT END
		
		TaskWindow.SetActive(true);
		CheckMark.SetActive(false);
		int RandomTask = Random.Range(1,7);
		
		if(RandomTask == 1){
		TracksAnyBlockBreak = true;
		TracksFireTicks = false;
		TracksIgnitions = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		AnyBlocksAmount = 100;
		Reward = 5;
		
		// The integer Random.Range(1,6) gives 1 to 5, so each of the five texts is equally likely.
		int rand1 = Random.Range(1,6);
		
		if(rand1 == 1){
			CurrentName = "Take It All";
			CurrentDescription = "A fellow tribe is offering a bounty for destroying enemy building blocks.";
		}
		if(rand1 == 2){
			CurrentName = "Buster";
			CurrentDescription = "It's time to bust some blocks!";
		}
		if(rand1 == 3){
			CurrentName = "Smash & Grab";
			CurrentDescription = "Block breaking could earn some easy Talismans. Up for it?";
		}
		if(rand1 == 4){
			CurrentName = "Trimming";
			CurrentDescription = "Enemy buildings are creeping up just a little too close...";
		}
		if(rand1 == 5){
			CurrentName = "Lah Dee Dah";
			CurrentDescription = "The tribe is a little restless. Breaking blocks is a fine pastime!";
		}
		
		}
		
		if(RandomTask == 2){
		TracksAnyBlockBreak = false;
		TracksFireTicks = false;
		TracksIgnitions = true;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		IgnitionsAmount = 50;
		Reward = 5;
		
		int rand2 = Random.Range(1,6);
		if(rand2 == 1){
			CurrentName = "Ignition";
			CurrentDescription = "The fire god demands a barbecue! Plus it seems like a good idea.";
		}
		
		if(rand2 == 2){
			CurrentName = "Pyromaniac";
			CurrentDescription = "That little voice telling you to burn things is getting too loud to ignore.";
		}
		
		if(rand2 == 3){
			CurrentName = "Melt Your Face";
			CurrentDescription = "A tribesman is offering a reward for setting enemy blocks on fire.";
		}
		
		if(rand2 == 4){
			CurrentName = "Old Flame";
			CurrentDescription = "Maybe you should brush up your skills in setting things ablaze.";
		}
		
		if(rand2==5){
			CurrentName = "Blast Off";
			CurrentDescription = "We need firewood... The enemy's rubble will do!";
		}
		
		}
		
		if(RandomTask == 3){
		TracksAnyBlockBreak = false;
		TracksFireTicks = true;
		TracksIgnitions = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		FireTicksAmount = 1000;
		Reward = 5;
		
		// This kind tracks fire ticks but draws from the ignition-themed texts, with "Melt Your
		// Face" appearing for both 3 and 5.
		int rand3 = Random.Range(1,6);
		
		
		if(rand3 == 1){
			CurrentName = "Ignition";
			CurrentDescription = "The fire god demands a barbecue! Plus it seems like a good idea.";
		}
		
		if(rand3 == 2){
			CurrentName = "Pyromaniac";
			CurrentDescription = "That little voice telling you to burn things is getting too loud to ignore.";
		}
		
		if(rand3 == 3){
			CurrentName = "Melt Your Face";
			CurrentDescription = "A tribesman is offering a reward for setting enemy blocks on fire.";
		}
		
		if(rand3 == 4){
			CurrentName = "Old Flame";
			CurrentDescription = "Maybe you should brush up your skills in setting things ablaze.";
		}
		
		if(rand3 == 5){
			CurrentName = "Melt Your Face";
			CurrentDescription = "A tribesman is offering a reward for setting enemy blocks on fire.";
		}
		}
		
		if(RandomTask == 4){
		TracksAnyBlockBreak = false;
		TracksFireTicks = false;
		TracksIgnitions = false;
		TracksStoneBlockBreak = true;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		StoneBlocksAmount = 50;
		Reward = 5;
		
		// Random.Range(1,3) gives only 1 or 2, so there are two possible texts.
		int rand4 = Random.Range(1,3);
		
		if(rand4 == 1){
			CurrentName = "Shards";
			CurrentDescription = "Tribesmen want shiny rock fragments to make necklaces. Why deny them?";
		}
		
		if(rand4 == 2){
			CurrentName = "Recycle";
			CurrentDescription = "A mason is willing to pay out if we bring back stone from our sieges.";
		}
		}
		
		if(RandomTask == 5){
		TracksAnyBlockBreak = false;
		TracksFireTicks = false;
		TracksIgnitions = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = true;
		TracksWinStreaks = false;
		WoodBlocksAmount = 60;
		Reward = 5;
		
		
		int rand5 = Random.Range(1,3);
		
		if(rand5 == 1){
			CurrentName = "Splinter Hell";
			CurrentDescription = "War planners want to see if breaking wood blocks throws damaging splinters. If not, oh well!";
		}
		
		if(rand5 == 2){
			CurrentName = "Firewood";
			CurrentDescription = "We need to stock up on firewood for the winter months. What to do...";
		}
		}
		
		if(RandomTask == 6){
		TracksAnyBlockBreak = false;
		TracksFireTicks = false;
		TracksIgnitions = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = true;
		WinStreakAmount = 3;
		Reward = 5;
		
		
		int rand6 = Random.Range(1,3);
		
		if(rand6 == 1){
			CurrentName = "Streaking";
			CurrentDescription = "Got a challenge for you! Win 3 sieges in a row and you'll get somethin'. Fail and the streak resets.";
		}
		
		if(rand6 == 2){
			CurrentName = "Gotta Win It";
			CurrentDescription = "Let's get amped up and win 3 sieges in a row. Don't lose any! It'll reset the streak.";
		}
		}
		
		
		
		// HaveTask must be true before UpdateStatus, or the labels would not be written.
		HaveTask = true;
		
		UpdateStatus();
		
	
	}
	
	}
	
	
	//EVENTS----------------------------
	public void Event_BlockDestroyed(string type){
		// With the else-if chain, a tracked any-block task counts every destroyed block and skips
		// the type checks. Wood and stone are matched by substring in the type string, and amounts
		// never drop below zero.
		if(TracksAnyBlockBreak && AnyBlocksAmount > 0){
			AnyBlocksAmount -= 1;
			UpdateStatus();
		}else if(TracksWoodBlockBreak && WoodBlocksAmount > 0 && type.Contains("Wood")){
			WoodBlocksAmount -= 1;
			UpdateStatus();
		}else if(TracksStoneBlockBreak && StoneBlocksAmount > 0 && type.Contains("Stone")){
			StoneBlocksAmount-= 1;
			UpdateStatus();
		}
		
		// Finish clears every Tracks flag, so these checks call it only once per task.
		if(TracksAnyBlockBreak && AnyBlocksAmount <= 0){
		Finish();
		}
		
		if(TracksWoodBlockBreak && WoodBlocksAmount <= 0){
		Finish();
		}
		
		if(TracksStoneBlockBreak && StoneBlocksAmount <= 0){
		Finish();
		}
	}
	
		public void Event_IgniteBlocks(){
		// Finish runs on the ignition that brings the count to zero.
		if(TracksIgnitions && IgnitionsAmount > 0){
			IgnitionsAmount -= 1;
			UpdateStatus();
		}
		if(TracksIgnitions && IgnitionsAmount <= 0){
		Finish();
		}
	}
	
		public void Event_FireTicks(){
		// As with ignitions, completion happens on the tick that brings the count to zero.
		if(TracksFireTicks && FireTicksAmount > 0){
			FireTicksAmount -= 1;
			UpdateStatus();
		}
		if(TracksFireTicks && FireTicksAmount <= 0){
		Finish();
		}
	}
	
	public void Event_WinStreak(){
		// The streak counts down to 1 rather than 0. Starting from 3, the first two wins leave 2
		// and then 1, and the third win calls Finish without decrementing.
		if(TracksWinStreaks && WinStreakAmount > 1){
			WinStreakAmount -= 1;
			UpdateStatus();
		}else if(TracksWinStreaks && WinStreakAmount <= 1){
			Finish();
		}
	}
	
	public void Event_WinStreakReset(){
		if(TracksWinStreaks){
		// A lost siege puts the remaining streak back to 3.
		WinStreakAmount = 3;
		UpdateStatus();
		}
	}
	
	//END----------------------------
	
	void Finish(){
		// The reward is queued on the XPBar of the ProfileData object before the flags are
		// cleared, so further events have no effect.
		GameObject.Find("ProfileData").GetComponent<XPBar>().AddXPToQueue(Reward);
		TracksIgnitions = false;
		TracksFireTicks = false;
		TracksAnyBlockBreak = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		
		TaskStatus.text = "COMPLETE!";
		if(CheckMark){
			CheckMark.SetActive(true);
			CheckMark.transform.localScale = new Vector3(1f,1f,1f);
			// The checkmark is forced to 22 by 22 and scale 1 each time it is shown.
			CheckMark.GetComponent<UISprite>().width = 22;
			CheckMark.GetComponent<UISprite>().height = 22;
		}
		// Hide runs two seconds later. Until then HaveTask stays true, which blocks
		// GenerateNewTask and TakeTask.
		Invoke("Hide",2f);
	}
	
	/// <summary>
	/// Unlike Finish, this gives no XP and does not show the checkmark.
	/// </summary>
	void Cancel(){
		TracksIgnitions = false;
		TracksFireTicks = false;
		TracksAnyBlockBreak = false;
		TracksStoneBlockBreak = false;
		TracksWoodBlockBreak = false;
		TracksWinStreaks = false;
		
		TaskStatus.text = "FAILED!";
		Invoke("Hide",2f);
	}
	
	void Hide(){
		// This re-enables the job board buttons that TakeTask disabled, but only if a JobPost
		// exists in the current scene.
		if(GameObject.Find("JobPost")){
		GameObject.Find("JobPost").GetComponent<JobBoard>().EnableButtons();
		}
		HaveTask = false;
		
		TaskWindow.SetActive(false);
	}
	
	/// <summary>
	/// This is a public wrapper around the private Cancel. Start points CancelTaskButton's
	/// UIButtonMessage at this object.
	/// </summary>
	public void CancelTask(){
		Cancel();
	}
}
