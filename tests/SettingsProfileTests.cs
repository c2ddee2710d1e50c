/*
 * Covers saved settings and the player profile. Saves writes and reads Settings.bfs, Controls.bfs
 * and the Base64 Profile.bfp in the test save folder. The tests create SaveLoadSettings, the
 * settings screen or ProfileData, step the host, and compare game state against file contents.
 * Profiles are back-dated by a number of minutes so that loading pays out the time away.
 */
using System;
using System.IO;
using System.Text;
using UnityEngine;
using Xunit;
using P = ProfileData;

// The settings the boot level keeps, and saves as ProfileData writes them.
static class Saves
{
	internal static string File(string name) { return Path.Combine(GameTest.SaveFolder, name); }
	// The kept settings object once boot has moved on to the logo.
	internal static SaveLoadSettings Boot(float volume = 1f)
	{
		// Volume is assigned after the boot run, so it overrides whatever start-up loaded.
		var s = new GameObject("SettingsManager").AddComponent<SaveLoadSettings>();
		Host.Run(2.1f);
		s.MasterVolume = volume;
		return s;
	}
	// A Profile.bfp saved minutesAgo, with (line, value) pairs set.
	internal static void Profile(int minutesAgo, params object[] set)
	{
		DateTime d = DateTime.Now.AddMinutes(-minutesAgo);
		// Entries 0–5 hold the save time as second, minute, hour, day, month and year. The insert
		// adds 81 zeros, giving 87 entries. Each (index, value) pair then overwrites one entry;
		// for example, 6, 5 puts 5 in entry 6.
		string[] l = ("" + d.Second + " " + d.Minute + " " + d.Hour + " " + d.Day + " " + d.Month + " " + d.Year + new StringBuilder().Insert(0, " 0", 81)).Split(' ');
		for (int i = 0; i < set.Length; i += 2) l[(int)set[i]] = "" + set[i + 1];
		Write(l);
	}
	// A Profile.bfp holding these lines.
	internal static void Write(string[] l)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(File("Profile.bfp")));
		// Entries are joined with CRLF, UTF-8 encoded and Base64 encoded, the form Saved reverses.
		System.IO.File.WriteAllText(File("Profile.bfp"), Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Join("\r\n", l))));
	}
	internal static string[] Saved() { return Encoding.UTF8.GetString(Convert.FromBase64String(System.IO.File.ReadAllText(File("Profile.bfp")))).Split("\r\n"); }
}

public class SettingsProfileTests : GameTest
{
	[Fact]
	public void LaterStartAppliesSavedSettingsAndControlsLoadBack()
	{
		Directory.CreateDirectory(SaveFolder);
		// The five lines are antialiasing, anisotropy, vsync, volume and fullscreen, in the order
		// the first assert reads them. The volume is formatted through interpolation, as the later
		// file comparisons also do.
		File.WriteAllText(Saves.File("Settings.bfs"), $"8\r\n0\r\n0\r\n{0.25f}\r\n1");
		File.WriteAllText(Saves.File("Controls.bfs"), "W\r\nS\r\nE\r\nQ");
		var s = Make<SaveLoadSettings>("SettingsManager");
		Host.Step();
		Assert.Equal((8, AnisotropicFiltering.Disable, 0, 0.25f, true), (QualitySettings.antiAliasing, QualitySettings.anisotropicFiltering, QualitySettings.vSyncCount, s.MasterVolume, Screen.fullScreen));
		// Controls stay null after start until LoadControlSettings reads Controls.bfs.
		Assert.Null(SaveLoadSettings.AimUp);
		s.LoadControlSettings();
		Assert.Equal(new[] { "W", "S", "E", "Q" }, new[] { SaveLoadSettings.AimUp, SaveLoadSettings.AimDown, SaveLoadSettings.Fire, SaveLoadSettings.Shield });
		NoScriptErrors();
	}

	[Fact]
	public void AnisotropyOneAndAnyNonZeroFullscreenReadAsOnAndForceEnableSavesAsOne()
	{
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.Disable;
		Directory.CreateDirectory(SaveFolder);
		// Anisotropy 1 loads as Enable, and fullscreen 2 loads as on. Saving ForceEnable writes 1,
		// and saving windowed writes 0.
		File.WriteAllText(Saves.File("Settings.bfs"), "2\r\n1\r\n1\r\n1\r\n2");
		var s = Make<SaveLoadSettings>("SettingsManager");
		Host.Step();
		Assert.Equal((AnisotropicFiltering.Enable, true), (QualitySettings.anisotropicFiltering, Screen.fullScreen));
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		Screen.fullScreen = false;
		s.SaveSettings();
		Assert.Equal("2\r\n1\r\n1\r\n1\r\n0", File.ReadAllText(Saves.File("Settings.bfs")));
	}

	static SettingsManager SettingsScreen()
	{
		// The labels, slider and popup exist before the screen's first step so it can fill them.
		// The popup lives under Panel_ResList, which becomes ResList.
		foreach (string n in new[] { "LabelAntialiasing", "LabelAnisotropy", "LabelVsync", "LabelVolume" }) Label(n);
		var slider = Make<UISlider>("Slider_Volume");
		var popup = Child(new GameObject("Panel_ResList"), "Popup List").AddComponent<UIPopupList>();
		var screen = Make<SettingsManager>("Panel_Settings");
		screen.ResList = popup.gameObject;
		slider.onChange.Add(new EventDelegate(screen, "OnVolumeChange"));
		popup.onChange.Add(new EventDelegate(screen, "OnResolutionChange"));
		Host.Step();
		return screen;
	}

	static string Labels() { return Text("LabelAntialiasing") + "|" + Text("LabelAnisotropy") + "|" + Text("LabelVsync"); }

	[Fact]
	public void SettingsScreenShowsTheSettingsAndSavesAChange()
	{
		Saves.Boot(0.5f);
		var screen = SettingsScreen();
		Assert.Equal("Antialiasing: Off|Anisotropic Filtering: On|V-Sync: On", Labels());
		// The popup lists three 60 Hz resolutions. Both the settings panel and the list start
		// hidden.
		Assert.Equal(new[] { "1024x768 60hz", "1280x720 60hz", "1920x1080 60hz" }, screen.ResList.GetComponent<UIPopupList>().items);
		Assert.Equal(0.5f, GameObject.Find("Slider_Volume").GetComponent<UISlider>().value);
		Assert.False(screen.gameObject.activeSelf || screen.ResList.activeInHierarchy);
		screen.SendMessage("SetAA4");
		screen.SendMessage("ToggleWindowed");
		Assert.Equal("Antialiasing: 4x", Text("LabelAntialiasing"));
		// Both messages write Settings.bfs immediately, so the file already holds antialiasing 4
		// and the booted volume 0.5.
		Assert.Equal($"4\r\n1\r\n1\r\n{0.5f}\r\n1", File.ReadAllText(Saves.File("Settings.bfs")));
		screen.ResList.GetComponent<UIPopupList>().value = "1024x768 60hz";
		// Picking a resolution applies it at once and keeps full screen.
		Assert.Equal((1024, 768, true), (Screen.width, Screen.height, Screen.fullScreen));
		NoScriptErrors();
	}

	[Fact]
	public void EachSettingButtonSetsItsLabelAndSaves()
	{
		Saves.Boot();
		QualitySettings.antiAliasing = 2;
		QualitySettings.anisotropicFiltering = AnisotropicFiltering.ForceEnable;
		QualitySettings.vSyncCount = 0;
		var screen = SettingsScreen();
		Assert.Equal("Antialiasing: 2x|Anisotropic Filtering: On|V-Sync: Off", Labels());
		// Settings.bfs after each call, a digit a line.
		foreach (var (call, text, file) in new[] {
			("SetAA8", "Antialiasing: 8x", "81010"), ("SetAA2", "Antialiasing: 2x", "21010"), ("SetAA0", "Antialiasing: Off", "01010"),
			("SetAnisoOff", "Filtering: Off", "00010"), ("SetAnisoOn", "Filtering: On", "01010"),
			("SetSyncOn", "V-Sync: On", "01110"), ("SetSyncOff", "V-Sync: Off", "01010") })
		{
			// Each file string spells the five Settings.bfs lines. Volume stays 1 from Boot and
			// fullscreen stays 0, so only the first three digits change.
			screen.SendMessage(call);
			Assert.Contains(text, Labels());
			Assert.Equal(string.Join("\r\n", file.ToCharArray()), File.ReadAllText(Saves.File("Settings.bfs")));
		}
	}

	[Fact]
	public void VolumeSkipsItsFirstChangeAndResolutionSkipsPlaceholders()
	{
		var settings = Saves.Boot(0.5f);
		var screen = SettingsScreen();
		var slider = GameObject.Find("Slider_Volume").GetComponent<UISlider>();
		// The slider shows the saved 0.5, but the listener stays at 1 because the first change is
		// skipped. The next change, to 0.3, sets both and is saved as the fourth line.
		Assert.Equal((0.5f, 1f), (slider.value, AudioListener.volume));
		slider.value = 0.3f;
		Assert.Equal((0.3f, 0.3f), (settings.MasterVolume, AudioListener.volume));
		Assert.Equal("" + 0.3f, File.ReadAllLines(Saves.File("Settings.bfs"))[3]);
		// Neither placeholder entry changes the resolution, which stays 1280x720.
		foreach (string entry in new[] { "Select Resolution", "0x0 0hz" })
			screen.ResList.GetComponent<UIPopupList>().value = entry;
		Assert.Equal((1280, 720), (Screen.width, Screen.height));
		NoScriptErrors();
	}

	[Fact]
	public void NewPlayerGetsCannonballsOreAndASaveThatLoadsBack()
	{
		var profile = Make<ProfileData>("ProfileData");
		Host.Step();
		// The season follows the weekday through this table. The load right after reads back the
		// 100 cannonballs and the ore rate saved at start.
		Assert.Equal(100, P.CannonBalls);
		Assert.InRange(P.OrePerGold, 2, 8);
		Assert.Equal(new[] { 4, 1, 2, 2, 3, 3, 4 }[(int)DateTime.Today.DayOfWeek], P.CurrentSeason);
		int ore = P.OrePerGold;
		P.CannonBalls = P.OrePerGold = 0;
		profile.LoadProfileData();
		Assert.Equal((100, ore), (P.CannonBalls, P.OrePerGold));
		NoScriptErrors();
	}

	[Fact]
	public void ReturningPlayerGetsSavedValuesAndIsPaidForTenHoursAway()
	{
		// Entry 6 holds 5 coins and entry 7 holds 1000 meat. After 600 minutes away, each minute
		// has sold one meat for one coin: 5 + 600 = 605 coins and 1000 − 600 = 400 meat.
		Saves.Profile(600, 6, 5, 7, 1000, 13, 3, 14, 42, 20, 1, 42, 7, 63, 9, 68, "x", 86, 4);
		var profile = Make<ProfileData>("ProfileData");
		Host.Step();
		Assert.Equal((42, 1, 9, "x", 4), (P.CannonBalls, P.Unlock2, P.Ancillary20, P.ExtraString5, P.PlotTimeLeft[14]));
		Assert.Equal((605, 400, 4, 1), (P.TotalCoins, P.TotalMeat, P.ProgressPoints, P.HaveGift));
		Assert.InRange(P.OrePerGold, 2, 5);
		// An older save of 44 lines loads too, and the later plots keep their values.
		Saves.Write(Saves.Saved()[..44]);
		profile.LoadProfileData();
		Assert.Equal((42, 4), (P.CannonBalls, P.PlotTimeLeft[14]));
		NoScriptErrors();
	}

	[Theory]
	[InlineData(119, 50, 1, 55, 0, 7, 1, 0)] // meat all sold; ore, gift from the file
	[InlineData(120, 0, 0, 5, 0, 0, 0, 0)] // ore re-rolled (0)
	[InlineData(480, 1000, 0, 485, 520, 0, 1, 0)] // a gift
	[InlineData(3000, 0, 0, 5, 0, 0, 1, 3)] // progress points
	public void MinutesAwayArePaidOut(int minutes, int meat, int fileGift, int coins, int meatLeft, int ore, int gift, int points)
	{
		// Coins start at 5, and each minute sells one meat while meat lasts: 119 minutes with 50
		// meat gives 55 coins and no meat left. Entry 42 holds the ore rate 7 and entry 43 the
		// gift flag.
		Saves.Profile(minutes, 6, 5, 7, meat, 10, 80, 42, 7, 43, fileGift);
		Make<ProfileData>("ProfileData");
		Host.Step();
		Assert.Equal((coins, meatLeft, gift, points, 50), (P.TotalCoins, P.TotalMeat, P.HaveGift, P.ProgressPoints, P.CannonExplosionModifier));
		// From 120 minutes up, the ore rate is re-rolled into 2–5, so only the range can be
		// checked.
		if (ore == 0) Assert.InRange(P.OrePerGold, 2, 5); else Assert.Equal(ore, P.OrePerGold);
	}

	[Fact]
	public void AutosavesEveryFiveSecondsButNotOnTheMainMenu()
	{
		Make<ProfileData>("ProfileData");
		Host.Step();
		P.TotalCoins = 77;
		Host.Run(4.9f);
		// Entry 6 is TotalCoins. It is still 0 at 4.9 s and 77 after the 5 s autosave, and it
		// doesn't change while on MainMenu.
		Assert.Equal("0", Saves.Saved()[6]);
		Host.Run(0.2f);
		Assert.Equal("77", Saves.Saved()[6]);
		Host.LoadLevel("MainMenu");
		P.TotalCoins = 88;
		Host.Run(5.1f);
		Assert.Equal("77", Saves.Saved()[6]);
	}

	[Fact]
	public void CropsSellMeatEachMinuteInBattleLevelsTwiceInSpring()
	{
		Make<ProfileData>("ProfileData");
		Host.Step();
		Host.LoadLevel("Battlefield");
		P.TotalMeat = 3;
		P.CurrentSeason = (int)P.Season.Summer;
		// In a battle level, one meat sells per minute in summer and two in spring, so 3 meat
		// becomes 2 then 0 and coins 1 then 3. On MainMenu nothing sells.
		Host.Run(60.5f, 0.5f);
		Assert.Equal((2, 1), (P.TotalMeat, P.TotalCoins));
		P.CurrentSeason = (int)P.Season.Spring;
		Host.Run(60f, 0.5f);
		Assert.Equal((0, 3), (P.TotalMeat, P.TotalCoins));
		P.TotalMeat = 3;
		Host.LoadLevel("MainMenu");
		Host.Run(60f, 0.5f);
		Assert.Equal(3, P.TotalMeat);
	}

	[Fact]
	public void DifficultySliderUnlockAndInitializeData()
	{
		var profile = Make<ProfileData>("ProfileData");
		var slider = Make<UISlider>("Slider");
		slider.onChange.Add(new EventDelegate(profile, "OnDifficultyChange"));
		Label("DiffLabel");
		Host.Step();
		slider.value = 0.5f;
		// A slider value of 0.5 gives a 1.5x multiplier. The label is written with the same
		// formatting.
		Assert.Equal((1.5f, $"Difficulty: {1.5f}x"), (P.DifficultyMultiplier, Text("DiffLabel")));
		P.Unlock(2);
		P.Unlock(4);
		Assert.Equal((0, 1, 0, 1), (P.Unlock1, P.Unlock2, P.Unlock3, P.Unlock4));
		P.TotalCoins = P.TotalMeat = P.ProgressPoints = P.Ancillary2 = P.Ancillary3 = 5;
		P.InitializeData();
		// InitializeData clears the unlocks, coins, meat, progress points and Ancillary2. It
		// leaves Ancillary3 at 5 and resets cannonballs to 100.
		Assert.Equal((0, 0, 0, 0, 0, 5, 100), (P.Unlock4, P.TotalCoins, P.TotalMeat, P.ProgressPoints, P.Ancillary2, P.Ancillary3, P.CannonBalls));
	}

	internal static GameObject GiftPrefab()
	{
		// The Open clip calls Pop at 0.9 s. The loose sound, coin prefab and clips are filled in
		// so opening has everything it spawns or plays.
		var gift = Prefab("Gift", typeof(Animation), typeof(BoxCollider), typeof(ParticleSystem), typeof(ImpactSounds), typeof(GiftBox));
		var clip = new AnimationClip { name = "Open" };
		clip.AddEvent(new AnimationEvent { functionName = "Pop", time = 0.9f });
		gift.animation.clip = clip;
		gift.animation.AddClip(clip, "Open");
		gift.GetComponent<ImpactSounds>().LooseSound = Prefab("Sound", typeof(AudioSource), typeof(DecayAndDisappear));
		var box = gift.GetComponent<GiftBox>();
		box.PhysCoin = Prefab("Coin", typeof(Rigidbody));
		box.PopSound = box.RustleSound = AudioClip.Create("Rustle", 1f);
		return gift;
	}

	[Fact]
	public void GiftComesOnlyWhenDueAndOpensOnlyWhileHoveredAndOnce()
	{
		Make<ProfileData>("ProfileData").Gift = GiftPrefab();
		Host.Run(0.6f);
		// A fresh profile has no gift due, so none is spawned.
		Assert.Null(GameObject.Find("Gift(Clone)"));
		var gift = (GameObject)UnityEngine.Object.Instantiate(GiftPrefab());
		Host.Step();
		// A press before hovering and one after hovering ends don't start Open. A hovered press
		// does, and the second press 0.2 s later doesn't restart it, so the clip is 0.6–0.8 s in.
		// Another 0.1 s passes Pop, which pays the 50 coins.
		Press();
		gift.SendMessage("OnHover", true);
		gift.SendMessage("OnHover", false);
		Press();
		Assert.False(gift.animation.isPlaying);
		gift.SendMessage("OnHover", true);
		Press();
		Host.Run(0.2f);
		Press();
		Assert.InRange(gift.animation["Open"].time, 0.6f, 0.8f);
		Host.Run(0.1f);
		Assert.Equal(50, P.TotalCoins);
	}
}
