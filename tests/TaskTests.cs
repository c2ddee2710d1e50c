/*
 * Tests tasks, experience and the battle wrap-up against a scene built in code. Profile makes the
 * boot profile object, Level adds what HomeBase or Battlefield holds, and Home combines them with
 * a seed so the job board's offers repeat. Tests drive TaskHandler through its Event_ methods and
 * through OnClick messages on buttons, then read the task window's labels and the ProfileData
 * statics imported with using static. In these tests Ancillary1 is where experience lands, and
 * each task pays its reward there two seconds after it completes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static ProfileData;

/// <summary>Tasks (NPC offers, job board, progress events), experience and the battle wrap-up.</summary>
public class TaskTests : GameTest
{
	/// <summary>
	/// Set by Profile; tests that use Home or Level(false) plus Profile read them.
	/// </summary>
	ProfileData pd;
	TaskHandler th;
	/// <summary>
	/// The three board buttons, filled only by Level(true).
	/// </summary>
	GameObject[] jobs;
	GameObject dialog, ok;

	// A task's goals (Any, Stone, Wood, Ignitions, FireTicks, WinStreak; tracked ones lettered) over d,
	// and the status line of each kind.
	static readonly Dictionary<string, string> Kinds = new Dictionary<string, string> {
		{ "A100 0 0 0 0 0", "-Break any 100 blocks" }, { "0 0 0 I50 0 0", "-Set 50 blocks on fire" },
		{ "0 0 0 0 F1000 0", "-Cause 1000 fire ticks" }, { "0 S50 0 0 0 0", "-Break 50 stone blocks" },
		{ "0 0 W60 0 0 0", "-Break 60 wood blocks" }, { "0 0 0 0 0 N3", "-Win 3 more sieges" } };
	/// <summary>
	/// dynamic lets the same key be built from a TaskHandler's running task or a Task offer, which
	/// share these field names. d divides every amount so a doubled offer maps back to its base
	/// kind, e.g. a doubled streak of 6 with d 2 gives "0 0 0 0 0 N3".
	/// </summary>
	static string Goals(dynamic t, int d = 1)
	{
		return (t.TracksAnyBlockBreak ? "A" : "") + t.AnyBlocksAmount / d + (t.TracksStoneBlockBreak ? " S" : " ") + t.StoneBlocksAmount / d
			+ (t.TracksWoodBlockBreak ? " W" : " ") + t.WoodBlocksAmount / d + (t.TracksIgnitions ? " I" : " ") + t.IgnitionsAmount / d
			+ (t.TracksFireTicks ? " F" : " ") + t.FireTicksAmount / d + (t.TracksWinStreaks ? " N" : " ") + t.WinStreakAmount / d;
	}

	static UILabel Lab(GameObject parent, string name) { return Child(parent, name).AddComponent<UILabel>(); }
	static string Status { get { return Text("Task_Status"); } }
	static UISprite Sprite(string name) { return GameObject.Find(name).GetComponent<UISprite>(); }
	/// <summary>
	/// A board button counts as locked when its image button is disabled.
	/// </summary>
	bool Locked(int i) { return !jobs[i].GetComponent<UIImageButton>().isEnabled; }
	/// <summary>
	/// Reads a button's offer as name|reward|description.
	/// </summary>
	string Offer(int i)
	{
		TaskHolder h = jobs[i].GetComponent<TaskHolder>();
		return string.Join("|", new[] { h.NameLabel, h.RewardLabel, h.DescriptionLabel }.Select(l => l.GetComponent<UILabel>().text));
	}

	// The boot level's profile object: ProfileData, TaskHandler with its window prefab, XPBar.
	void Profile()
	{
		// Hey is the clip the NPC dialogue plays when it opens.
		var go = new GameObject("ProfileData");
		pd = go.AddComponent<ProfileData>();
		pd.Hey = AudioClip.Create("Hey", 1);
		th = go.AddComponent<TaskHandler>();
		go.AddComponent<XPBar>();
		// The window prefab carries a cancel button that sends CancelTask, the checkmark shown on
		// completion and the three task labels.
		GameObject w = th.TaskWindow_Prefab = Prefab("TaskWindow", typeof(Animation));
		Child(w, "CancelTaskButton").AddComponent<UIButtonMessage>().functionName = "CancelTask";
		Child(w, "Checkmark").AddComponent<UISprite>();
		foreach (string n in new[] { "Task_Name", "Task_Description", "Task_Status" }) Lab(w, n);
	}

	// What HomeBase (home) or Battlefield hold: the right anchor, the XP bar and, at home, the NPC's
	// dialogue panel and the job board with its post.
	void Level(bool home)
	{
		new GameObject("Anchor_Right");
		// Notch is the clip the XP bar plays while filling.
		new GameObject("XPBar", typeof(UISprite), typeof(AudioSource)).audio.clip = AudioClip.Create("Notch", 1);
		Make<UISprite>("XPParticles");
		// Battle levels stop here; only HomeBase has the NPC and the board.
		if (!home) return;
		dialog = new GameObject("Panel_Dialogue", typeof(Animation), typeof(AudioSource));
		dialog.animation.AddClip(new AnimationClip(), "Dialogue_Foldout");
		dialog.AddComponent<DialogueBox>().TextPane = Lab(dialog, "Text").gameObject;
		ok = Child(dialog, "OKButton");
		// OK sends GenerateNewTask and the NPC sends OfferTask, so the tests drive both with
		// SendMessage("OnClick").
		ok.AddComponent<UIButtonMessage>().functionName = "GenerateNewTask";
		Make<UIButtonMessage>("NPC").functionName = "OfferTask";
		var board = new GameObject("Panel_JobBoard");
		jobs = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject b = jobs[i] = Child(board, "Button_Job" + (i + 1));
			b.AddComponent<UIImageButton>();
			// AcceptsJobs lets a click on the button take the offer held in its TaskHolder.
			b.AddComponent<GUIFunctions>().AcceptsJobs = true;
			var h = b.AddComponent<TaskHolder>();
			h.NameLabel = Lab(b, "Name").gameObject;
			h.RewardLabel = Lab(b, "Reward").gameObject;
			h.DescriptionLabel = Lab(b, "Description").gameObject;
		}
		// JobPost fills the three buttons with offers when the level starts.
		Make<JobBoard>("JobPost").JobButtons = jobs;
	}

	// HomeBase with the profile starting in it: the board is filled from the seed given.
	void Home(int seed = 0)
	{
		// The level is loaded before the profile is made so the profile starts inside HomeBase,
		// and the seed is set before the first frame, when the board draws its offers.
		Host.LoadLevel("HomeBase");
		Level(true);
		Profile();
		Host.Seed(seed);
		Host.Step();
	}

	// The battle's wrap-up panel, its clock with the seconds left, the camera and the profile's XP bar.
	BattleEndStats WrapUp(int secondsLeft)
	{
		Level(false);
		// A second "ProfileData" object carrying only an XPBar, which the wrap-up finds by name.
		Make<XPBar>("ProfileData");
		new GameObject("Main Camera", typeof(AudioSource));
		var clock = Make<BattleTimer>("ClockNumbers");
		// The clock is disabled so it never ticks; its CurrentTime is only the seconds left that
		// the time bonus reads.
		clock.enabled = false;
		clock.CurrentTime = secondsLeft;
		var w = new GameObject("Panel_BattleWrapUp", typeof(AudioSource)).AddComponent<BattleEndStats>();
		GameObject g = w.gameObject;
		w.BattleEndClip = AudioClip.Create("End", 1);
		w.GoldText = Lab(g, "Gold"); w.OreText = Lab(g, "Ore"); w.StoneText = Lab(g, "Stone"); w.MeatText = Lab(g, "Meat");
		w.DestructText = Lab(g, "Destruction"); w.TimeBonusText = Lab(g, "Time"); w.ProgressText = Lab(g, "Experience");
		(w.FinishButton = Child(g, "Finish")).AddComponent<UIImageButton>();
		Host.Step();
		return w;
	}
	bool Finishable(BattleEndStats w) { return w.FinishButton.GetComponent<UIImageButton>().isEnabled; }

	// Steps frames until the label reads last: the texts it showed on the way.
	static List<string> Shown(string label, string last)
	{
		var seen = new List<string>();
		// Gives up after 600 frames. Only new, non-empty texts are kept, in the order shown, so
		// the last entry is last unless the label never reached it.
		for (int i = 0; i < 600 && !seen.Contains(last); i++)
		{
			Host.Step();
			if (Text(label) != "" && !seen.Contains(Text(label))) seen.Add(Text(label));
		}
		return seen;
	}

	void Wins(int n) { while (n-- > 0) th.Event_WinStreak(); }

	// An offer set up here, taken through TaskHolder.TakeTask.
	void Take(Action<Task> set)
	{
		// TakeTask is the path the board's buttons use, so a task whose goals are set here goes
		// through the same steps.
		var h = Make<TaskHolder>("Offer");
		set(h.myTask = h.gameObject.AddComponent<Task>());
		h.TakeTask();
	}

	/// <summary>
	/// At start the window is hidden, parented under Anchor_Right at (-65, 73), and its cancel
	/// button targets the handler. Seed 14 gives the any-100 task. Loading Battlefield makes a
	/// fresh window that shows the running task.
	/// </summary>
	[Fact]
	public void TaskWindowStartsHiddenAndBattleLevelsBuildANewOneShowingTheRunningTask()
	{
		Level(false);
		Profile();
		Host.Step();
		GameObject w = th.TaskWindow;
		Assert.False(w.activeSelf);
		Assert.False(th.CheckMark.activeSelf);
		Assert.Equal("Anchor_Right", w.transform.parent.name);
		Assert.Equal(new Vector3(-65, 73, 0), w.transform.localPosition);
		Assert.Same(th.gameObject, w.transform.Find("CancelTaskButton").GetComponent<UIButtonMessage>().target);
		Host.Seed(14);
		th.GenerateNewTask();
		Host.LevelLoader = n => Level(false);
		Host.LoadLevel("Battlefield");
		Assert.NotSame(w, th.TaskWindow);
		Assert.True(th.TaskWindow.activeInHierarchy);
		Assert.Equal("Anchor_Right", th.TaskWindow.transform.parent.name);
		Assert.Equal("Lah Dee Dah", Text("Task_Name"));
		Assert.Equal("-Break any 100 blocks", Status);
		NoScriptErrors();
	}

	[Fact]
	public void TheNpcTypesAnOfferAndItsOkButtonGivesATaskOnlyWhileNoneIsHeld()
	{
		Level(false);
		Profile();
		Host.Run(0.5f);
		Host.LevelLoader = n => Level(true);
		Host.LoadLevel("HomeBase");
		// OK starts hidden so the test sees the NPC click bring it back.
		ok.SetActive(false);
		Host.Seed(1);
		GameObject.Find("NPC").SendMessage("OnClick");
		Assert.True(dialog.animation.IsPlaying("Dialogue_Foldout"));
		Assert.Same(pd.Hey, dialog.audio.clip);
		Assert.True(dialog.audio.isPlaying);
		Assert.True(ok.activeSelf);
		Host.Run(4);
		// The offer line is typed out letter by letter, so it is checked only after 4 s.
		Assert.Equal("Got somethin' for you to do if you're not busy! Click OK to accept.", Text("Text"));
		Host.Seed(14);
		ok.SendMessage("OnClick");
		Assert.True(th.TaskWindow.activeSelf);
		Assert.Equal("Lah Dee Dah", Text("Task_Name"));
		Assert.Equal("The tribe is a little restless. Breaking blocks is a fine pastime!", Text("Task_Description"));
		Assert.Equal("-Break any 100 blocks", Status);
		Assert.Equal(5, th.Reward);
		// A second OK while a task is held keeps the first task, so the goals stay A100.
		Host.Seed(6);
		ok.SendMessage("OnClick");
		Assert.Equal("A100 0 0 0 0 0", Goals(th));
		NoScriptErrors();
	}

	[Fact]
	public void GiftFromEightHoursAwayWaitsInHomeBaseOpensOnClickAndPaysFifty()
	{
		// A profile last saved 480 minutes earlier, eight hours by the test's name, gets a gift
		// waiting in HomeBase.
		Saves.Profile(480);
		Level(false);
		Profile();
		pd.Gift = SettingsProfileTests.GiftPrefab();
		Host.Run(0.6f);
		Host.LevelLoader = n => Level(true);
		Host.LoadLevel("HomeBase");
		Host.Run(0.6f);
		GameObject gift = GameObject.Find("Gift(Clone)");
		gift.SendMessage("OnHover", true);
		Press();
		Assert.True(gift.animation.IsPlaying("Open"));
		Host.Run(0.3f);
		// The opened gift pays 50 coins, clears HaveGift and removes itself.
		Assert.Equal((50, 0), (TotalCoins, HaveGift));
		Assert.True(gift == null);
		NoScriptErrors();
	}

	[Fact]
	public void TheBoardShowsThreeOffersAndTakingOneFillsTheWindowAndLocksTheBoard()
	{
		Home(7);
		// The board panel starts inactive, so Find misses it until the test activates it for the
		// click.
		Assert.False(GameObject.Find("Panel_JobBoard"));
		Assert.Equal("Win Streak|Reward: 10 XP|Win several sieges in a row.", Offer(0));
		Assert.Equal("Win Streak [777777](x2)|Reward: 25 XP|Win several sieges in a row.", Offer(2));
		jobs[0].transform.parent.gameObject.SetActive(true);
		jobs[2].SendMessage("OnClick");
		Assert.True(th.TaskWindow.activeSelf);
		Assert.Equal("Task: Win Streak [777777](x2)", Text("Task_Name"));
		// The doubled streak offer turns a goal of 3 into 6 and pays 25. Once a task is held every
		// button locks.
		Assert.Equal("-Win 6 more sieges", Status);
		Assert.Equal(25, th.Reward);
		Assert.True(Locked(0) && Locked(1) && Locked(2));
		NoScriptErrors();
	}

	[Fact]
	public void ReachingTheGoalPaysTheRewardAndTwoSecondsLaterFreesTheBoard()
	{
		Home(7);
		jobs[0].SendMessage("OnClick");
		// Seed 7's first offer is a streak of 3: two wins leave 1 and the third completes it. The
		// window stays 2 s, then the task clears, the board unlocks and 10 experience is paid.
		Wins(2);
		Assert.Equal("-Win 1 more sieges", Status);
		th.Event_WinStreak();
		Assert.Equal("COMPLETE!", Status);
		Assert.True(th.CheckMark.activeSelf);
		Host.Run(1.9f);
		Assert.True(th.TaskWindow.activeSelf);
		Host.Run(0.2f);
		Assert.False(th.TaskWindow.activeSelf);
		Assert.False(th.HaveTask);
		Assert.False(Locked(1));
		Assert.Equal(10, Ancillary1);
		jobs[1].SendMessage("OnClick");
		Assert.True(th.HaveTask);
		NoScriptErrors();
	}

	[Fact]
	public void ExperienceStepsFillOneNotchEachAndAFullBarTurnsIntoAProgressPoint()
	{
		Ancillary1 = 22;
		BattleEndStats w = WrapUp(0);
		w.FinishButton.GetComponent<UIImageButton>().isEnabled = false;
		// The bar is 2 pixels per point of experience, so 22 shows as 44.
		Assert.Equal(44, Sprite("XPBar").width);
		GameObject.Find("ProfileData").GetComponent<XPBar>().AddXPToQueue(3);
		// The first step is applied at once (22 to 23), with particles and the notch sound, and
		// each later step takes about 0.2 s. When the bar fills, it empties into a progress point
		// and Finish is enabled only after the queue is spent.
		Assert.Equal(23, Ancillary1);
		Assert.Equal(1f, Sprite("XPParticles").alpha);
		Assert.Equal("XPEffect1", Sprite("XPParticles").spriteName);
		Assert.True(GameObject.Find("XPBar").audio.isPlaying);
		Host.Run(0.2f);
		Assert.Equal(46, Sprite("XPBar").width);
		Assert.False(Finishable(w));
		Host.Run(1);
		Assert.Equal(0, Ancillary1);
		Assert.Equal(1, ProgressPoints);
		Assert.Equal(0, Sprite("XPBar").width);
		Assert.Equal(0f, Sprite("XPParticles").alpha);
		Assert.True(Finishable(w));
		NoScriptErrors();
	}

	[Fact]
	public void TheWrapUpCountsEachTallyInTurnThenTheTimeBonusAndQueuesTheExperience()
	{
		// Only the tallies set here are counted; ProfileData statics keep their values for the
		// whole test.
		GoldDuringBattle = 30; OreDuringBattle = 7; StoneDuringBattle = 1;
		MeatDuringBattle = 3; DestructionDuringBattle = 120;
		BattleEndStats w = WrapUp(5);
		AudioSource music = GameObject.Find("Main Camera").audio;
		w.InitializeIt();
		Assert.False(Finishable(w));
		Host.Run(0.2f);
		Assert.Same(w.BattleEndClip, music.clip);
		// The end clip replaces the camera's music at volume 0.8 without looping.
		Assert.Equal(0.8f, music.volume, 4);
		Assert.True(music.isPlaying && !music.loop);
		// Each tally counts up in a few jumps, and each label stays empty until the one before it
		// finishes: gold, ore, stone, meat, destruction, then the time bonus.
		Assert.Equal(new[] { "11", "22", "28", "29", "30" }, Shown("Gold", "30"));
		Assert.Equal("", Text("Ore"));
		Assert.Equal(new[] { "6", "7" }, Shown("Ore", "7"));
		Assert.Equal(new[] { "1" }, Shown("Stone", "1"));
		Assert.Equal(new[] { "1", "2", "3" }, Shown("Meat", "3"));
		Assert.Equal("", Text("Destruction"));
		Assert.Equal(new[] { "Points: 51", "Points: 102", "Points: 113", "Points: 114" }, Shown("Destruction", "Points: 114"));
		Assert.Equal("Points: 120", Shown("Destruction", "Points: 120")[5]);
		Assert.Equal("", Text("Time"));
		// Five seconds left gives a bonus of 10, which is added to destruction (120 to 130). The
		// experience figure is then queued to the bar.
		Assert.Equal("Time Bonus: +10", Shown("Time", "Time Bonus: +10")[4]);
		Assert.Equal(130, DestructionDuringBattle);
		Assert.Equal("", Text("Experience"));
		Host.Run(2);
		Assert.Equal("Experience: 2", Text("Experience"));
		Assert.Equal(2, Ancillary1);
		Assert.True(Finishable(w));
		NoScriptErrors();
	}

	// ---- the rules the jobs rest on ----

	[Fact]
	public void NpcTasksComeInSixKindsWithTheirGoalAndFiveXpAndClearTheLastTasksCounts()
	{
		Level(false);
		Profile();
		Host.Step();
		var seen = new HashSet<string>();
		// Thirty seeds must cover all six kinds. HaveTask is cleared each time so GenerateNewTask
		// is not refused for the task already held.
		for (int s = 0; s < 30; s++)
		{
			th.HaveTask = false;
			Host.Seed(s);
			th.GenerateNewTask();
			seen.Add(Goals(th));
			Assert.Equal(Kinds[Goals(th)], Status);
			Assert.Equal(5, th.Reward);
		}
		Assert.Equal(6, seen.Count);
	}

	[Fact]
	public void BoardOffersPayTenAndTheJackpotDoublesEveryGoalAddsFifteenAndMarksTheName()
	{
		var h = Make<TaskHandler>("ProfileData");
		var seen = new HashSet<string>();
		// A doubled offer ends its name with the marker, pays 25 instead of 10 and doubles every
		// goal. Six kinds times doubled or not gives the 12 combinations.
		for (int s = 0; s < 200; s++)
		{
			Host.Seed(s);
			Task t = h.NewTask();
			bool x2 = t.Name.EndsWith(" [777777](x2)");
			Assert.Equal(x2 ? 25 : 10, t.Reward);
			string g = Goals(t, x2 ? 2 : 1);
			Assert.Contains(g, Kinds.Keys);
			seen.Add(g + x2);
		}
		Assert.Equal(12, seen.Count);
	}

	[Fact]
	public void AHeldTaskBlocksBothWaysOfTakingAnOfferAndLocksABoardBuiltLater()
	{
		Home(7);
		// Seed 7's second offer is the fire-ticks task. After it is taken, both a click and a
		// direct TakeTask on other offers are refused.
		jobs[1].GetComponent<TaskHolder>().TakeTask();
		Assert.Equal("Task: Burning", Text("Task_Name"));
		Assert.Equal("-Cause 1000 fire ticks", Status);
		Assert.True(Locked(0) && Locked(2));
		jobs[0].SendMessage("OnClick");
		jobs[2].GetComponent<TaskHolder>().TakeTask();
		Assert.Equal("0 0 0 0 F1000 0", Goals(th));
		// A board built on a later HomeBase load sees the held task and starts fully locked.
		Host.LevelLoader = n => Level(true);
		Host.LoadLevel("HomeBase");
		Host.Step();
		Assert.Equal("-Cause 1000 fire ticks", Status);
		Assert.True(th.TaskWindow.activeInHierarchy);
		Assert.True(Locked(0) && Locked(1) && Locked(2));
		NoScriptErrors();
	}

	[Fact]
	public void BlockTasksCountOnlyTheirTypeAndFinishOnTheBlockThatMeetsTheGoal()
	{
		Home();
		Take(t => { t.TracksWoodBlockBreak = true; t.WoodBlocksAmount = 2; t.Reward = 4; });
		// A wood task ignores stone blocks and counts names with the (Clone) suffix. Events after
		// completion change nothing, and the reward of 4 arrives after 2 s. An any-block task
		// counts any name, even "Glass".
		th.Event_BlockDestroyed("StoneBlock");
		Assert.Equal("-Break 2 wood blocks", Status);
		th.Event_BlockDestroyed("WoodBlock(Clone)");
		Assert.Equal("-Break 1 wood blocks", Status);
		th.Event_BlockDestroyed("WoodBlock");
		Assert.Equal("COMPLETE!", Status);
		th.Event_BlockDestroyed("WoodBlock");
		Host.Run(2.1f);
		Assert.Equal(4, Ancillary1);
		Take(t => { t.TracksStoneBlockBreak = true; t.StoneBlocksAmount = 1; });
		th.Event_BlockDestroyed("WoodBlock");
		Assert.Equal("-Break 1 stone blocks", Status);
		th.Event_BlockDestroyed("StoneBlock");
		Assert.Equal("COMPLETE!", Status);
		Host.Run(2.1f);
		Take(t => { t.TracksAnyBlockBreak = true; t.AnyBlocksAmount = 1; });
		th.Event_BlockDestroyed("Glass");
		Assert.Equal("COMPLETE!", Status);
		NoScriptErrors();
	}

	[Fact]
	public void FireTasksFinishOnTheEventThatMeetsTheGoalAndALossPutsAStreakBackToThree()
	{
		Home();
		Take(t => { t.TracksIgnitions = true; t.IgnitionsAmount = 1; });
		th.Event_IgniteBlocks();
		Assert.Equal("COMPLETE!", Status);
		Host.Run(2.1f);
		Take(t => { t.TracksFireTicks = true; t.FireTicksAmount = 1; });
		th.Event_FireTicks();
		Assert.Equal("COMPLETE!", Status);
		Host.Run(2.1f);
		Take(t => { t.TracksWinStreaks = true; t.WinStreakAmount = 6; });
		th.Event_WinStreak();
		Assert.Equal("-Win 5 more sieges", Status);
		// A lost streak puts a streak task back to 3 remaining (5 to 3), but a task already
		// complete stays complete.
		th.Event_WinStreakReset();
		Assert.Equal("-Win 3 more sieges", Status);
		Wins(3);
		Assert.Equal("COMPLETE!", Status);
		th.Event_WinStreakReset();
		Assert.Equal("COMPLETE!", Status);
		NoScriptErrors();
	}

	[Fact]
	public void CancellingShowsFailedPaysNothingAndFreesTheBoardTwoSecondsLater()
	{
		Home(7);
		jobs[0].SendMessage("OnClick");
		// Cancelling shows FAILED, later events are ignored, and the task stays held and the board
		// locked for 2 s. It then clears without paying.
		th.TaskWindow.transform.Find("CancelTaskButton").gameObject.SendMessage("OnClick");
		Assert.Equal("FAILED!", Status);
		Wins(3);
		Assert.Equal("FAILED!", Status);
		Assert.True(th.HaveTask && Locked(1));
		Host.Run(2.1f);
		Assert.False(th.TaskWindow.activeSelf);
		Assert.False(th.HaveTask || Locked(1));
		Assert.Equal(0, Ancillary1);
		NoScriptErrors();
	}

	[Fact]
	public void EveryExperienceCallQueuesAtLeastOneStepAndCallsWhileFillingAddUp()
	{
		Level(false);
		var xp = Make<XPBar>("ProfileData");
		Host.Step();
		// Each call queues at least one step, so 2, 0 and -4 add up to 2 + 1 + 1 = 4.
		xp.AddXPToQueue(2);
		xp.AddXPToQueue(0);
		xp.AddXPToQueue(-4);
		Host.Run(2);
		Assert.Equal(4, Ancillary1);
		NoScriptErrors();
	}

	[Fact]
	public void ZeroTalliesLeaveTheirLabelsAndTheThirdSeasonAddsOneExperience()
	{
		// With nothing gathered, those labels stay empty. Destruction 149 at season 3 ends with 3
		// experience.
		DestructionDuringBattle = 149;
		CurrentSeason = 3;
		BattleEndStats w = WrapUp(0);
		w.InitializeIt();
		Host.Run(10);
		Assert.Equal("", Text("Gold") + Text("Ore") + Text("Stone") + Text("Meat") + Text("Time"));
		Assert.Equal("Experience: 3", Text("Experience"));
		Assert.Equal(3, Ancillary1);
		Assert.True(Finishable(w));
		NoScriptErrors();
	}

	[Fact]
	public void DialogueTypesALetterAtATimePausingAfterStopsAndANewLineReplacesTheOld()
	{
		var box = Make<DialogueBox>("Panel_Dialogue");
		box.TextPane = Label("Text").gameObject;
		// The first letter shows at once, and by 0.25 s the text has reached "Hi.", where typing
		// pauses after the stop. A new BeginSpeech replaces the old line from its first letter.
		box.BeginSpeech("Hi. Yo");
		Assert.Equal("H", Text("Text"));
		Host.Run(0.25f);
		Assert.Equal("Hi.", Text("Text"));
		box.BeginSpeech("Ok");
		Assert.Equal("O", Text("Text"));
		Host.Run(1);
		Assert.Equal("Ok", Text("Text"));
	}
}
