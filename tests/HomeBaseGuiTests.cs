/*
 * Drives the home base menus through simulated clicks, hovers and frame steps, and checks the
 * profile fields, labels, tooltips and scene objects that each one changes. Each test builds the
 * named objects its assertions read, then sends the same OnClick, OnHover and mouse events the UI
 * would. Profile values are static ProfileData fields, so tests set them before acting and read
 * them back afterwards. Mods packs the three cannon modifiers and progress points into one array
 * so that several values can be compared in one assertion.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using P = ProfileData;

public class HomeBaseGuiTests : GameTest
{
	/// <summary>
	/// SendMessage reaches every component on the object, so all the scripts on a button react to
	/// one simulated press.
	/// </summary>
	static void Click(Component c) { c.SendMessage("OnClick"); }
	/// <summary>
	/// GameObject.Find returns only active objects, so this is false both for destroyed objects and
	/// for objects that were switched off, such as hidden tooltip labels.
	/// </summary>
	static bool On(string name) { return GameObject.Find(name) != null; }
	/// <summary>
	/// The order is explosion, fire and acid modifiers, then progress points, and the expected
	/// arrays below follow that order.
	/// </summary>
	static int[] Mods() { return new[] { P.CannonExplosionModifier, P.CannonFireModifier, P.CannonAcidModifier, P.ProgressPoints }; }
	/// <summary>
	/// Builds an active tooltip root with the three text labels and a background child, under the
	/// names the assertions read back.
	/// </summary>
	static GameObject Tip()
	{
		var t = new GameObject("Tooltip");
		foreach (string n in "PrimaryToolText SecondaryToolText DescriptiveToolText".Split()) Child(t, n).AddComponent<UILabel>();
		Child(t, "TooltipBG");
		return t;
	}
	static GUIButton Button(GameObject go)
	{
		go.AddComponent<AudioSource>();
		return go.AddComponent<GUIButton>();
	}
	/// <summary>
	/// Slots sit at height 1, so the arrow's expected height shows the offset added above the slot.
	/// A null ball marks the slot as empty.
	/// </summary>
	static GameObject Slot(float x, GameObject ball)
	{
		var s = Make<InventorySlot>("Slot");
		s.MyText = Label("Count").gameObject;
		s.BallIndex = new[] { ball };
		s.transform.position = new Vector3(x, 1, 0);
		return s.gameObject;
	}

	// Job 1: GUIFunctions clicks
	[Fact]
	public void NewGameButtonResetsTheProfileAndDeletesItsFile()
	{
		Make<ProfileData>("ProfileData");
		Label("Label_Play");
		// One step lets the new components start before the profile values change, so it is the
		// click that resets them.
		Host.Step();
		string file = Path.Combine(SaveFolder, "Profile.bfp");
		P.ProgressPoints = 40; P.Unlock2 = 1;
		var b = Make<GUIFunctions>("Btn");
		b.DeletesData = true;
		Click(b); Host.Step();
		Assert.Equal(0, P.ProgressPoints + P.Unlock2);
		Assert.False(On("ProfileData") || File.Exists(file));
		Assert.Equal("New Game", Text("Label_Play"));
		NoScriptErrors();
	}

	[Fact]
	public void PlainFlagsAllRunOnOneClick()
	{
		new GameObject("ProfileData");
		var obj = new GameObject("Obj"); obj.SetActive(false);
		var b = Child(new GameObject("Row"), "Btn").AddComponent<GUIFunctions>();
		// All five flags are set on one button to show that none of them stops the others in the
		// same click.
		b.TogglesObject = b.DeletesProfileObject = b.DeletesSelf = b.SetsCombatSize = b.ExitsGame = true;
		b.ObjectToToggle = obj; b.CombatSize = "Large"; P.CanStillWin = false;
		Click(b); Host.Step();
		Assert.True(obj.activeSelf && Application.quitRequested && P.CanStillWin);
		Assert.Equal("Large", P.NextCombatSize);
		// Row is the button's parent and is gone too, so deleting self takes the parent row along.
		Assert.False(On("ProfileData") || On("Row") || On("Btn"));
		var t = Make<GUIFunctions>("T"); t.TogglesObject = true; t.ObjectToToggle = obj;
		// No step is needed here because the toggle takes effect inside the click, and a second
		// toggle turns the now active object off again.
		Click(t);
		Assert.False(obj.activeSelf);
	}

	[Fact]
	public void SignalTogglesTheNamedAndGrandparentSlidersOrIsBroadcast()
	{
		var named = Make<MenuSlideinSlideout>("Menu"); var gp = Make<MenuSlideinSlideout>("Panel");
		// At speed 600, one step covers the single unit to Position2, so both sliders have arrived
		// by the assertion.
		named.Position2 = gp.Position2 = Vector3.right; named.Speed = gp.Speed = 600;
		// Btn sits under Row under Panel, which makes Panel the grandparent slider that is reached
		// besides the slider named Menu.
		var b = Child(Child(gp.gameObject, "Row"), "Btn").AddComponent<GUIFunctions>();
		var w = Child(b.gameObject, "Window").AddComponent<CloseWindow>();
		b.SendsSignal = true; b.WhoToSendSignalTo = "Menu"; b.SignalToSend = "Close";
		Host.Step(); Click(b); Host.Step();
		Assert.True(named.transform.position == Vector3.right && gp.transform.position == Vector3.right && w.gameObject.activeSelf);
		// With no target name, the signal is broadcast to the button's own children, so the
		// CloseWindow child receives Close and shuts.
		b.WhoToSendSignalTo = "";
		Click(b);
		Assert.False(w.gameObject.activeSelf);
	}

	[Fact]
	public void UpgradeFlagsPayTheirPricesUpToTheCapsAndShowTheTooltipAgain()
	{
		var tip = Tip();
		var b = Make<GUIFunctions>("Btn");
		b.gameObject.AddComponent<TooltipShower>().PrimaryText = "Upgrade";
		b.IncreasesExplosions = b.IncreasesFire = b.IncreasesAcid = b.AddFirePower = b.AddAcidPower = true;
		// The tooltip is hidden after setup so that the last check proves the click shows it
		// again.
		Host.Step(); tip.SetActive(false);
		P.CannonExplosionModifier = 999; P.CannonFireModifier = 1000; P.ProgressPoints = 28;
		// The first click raises explosion to 1000, acid to 1 and both powers to 1, leaving 28 -
		// 26 = 2 points. The second click changes nothing, because explosion and fire are at 1000
		// and 2 points buy nothing further.
		for (int i = 0; i < 2; i++)
		{
			Click(b);
			Assert.Equal(new[] { 1000, 1000, 1, 2, 1, 1 }, Mods().Concat(new[] { P.FirePowerAmount, P.AcidPowerAmount }));
		}
		Assert.Equal("Upgrade", Text("PrimaryToolText"));
	}

	[Fact]
	public void UnlockButtonPaysSpawnsItsEffectAndGoesOnlyWithEnoughPoints()
	{
		var b = Make<GUIFunctions>("Lock");
		b.UnlocksStuff = true; b.UnlockNumber = 3; b.UnlockCost = 30; b.UnlockFX = Prefab("Fx");
		b.transform.position = new Vector3(2, 1, 0);
		// 29 points is one short of the cost of 30, so this click must change nothing and leave
		// the button in place.
		P.ProgressPoints = 29;
		Click(b); Host.Step();
		Assert.True(b && P.Unlock3 == 0 && !On("Fx(Clone)"));
		P.ProgressPoints = 35;
		Click(b); Host.Step();
		// With 35 points, the button destroys itself, sets Unlock3 and leaves 35 - 30 = 5 points,
		// and the effect spawns at the button's position.
		Assert.False(b);
		Assert.Equal(new[] { 1, 5 }, new[] { P.Unlock3, P.ProgressPoints });
		Assert.Equal(new Vector3(2, 1, 0), GameObject.Find("Fx(Clone)").transform.position);
	}

	[Fact]
	public void DifficultyButtonsStepRoundBothWaysAndEndTheClick()
	{
		Label("DiffLabel");
		var up = Make<GUIFunctions>("Up"); up.IncreasesDifficulty = up.ExitsGame = true;
		var down = Make<GUIFunctions>("Down"); down.DecreasesDifficulty = true;
		P.DifficultyMultiplier = 0.5f;
		string seen = "";
		// Starting from 0.5, four raises go to 1.0, 1.5 and 2.0, then wrap to 0.5. Four lowers
		// wrap to 2.0 and step back down to 0.5. Each entry records the value doubled, followed by
		// the label text from index 11.
		foreach (var b in new[] { up, up, up, up, down, down, down, down })
		{
			Click(b);
			seen += P.DifficultyMultiplier * 2 + Text("DiffLabel").Substring(11) + ",";
		}
		Assert.Equal("2 1.0x,3 1.5x,4 2.0x,1 0.5x,4 2.0x,3 1.5x,2 1.0x,1 0.5x,", seen);
		// Up also has ExitsGame set, yet no quit was requested, so a difficulty step ends the
		// click before later flags run.
		Assert.False(Application.quitRequested);
		// 0.75 is not one of the four steps, so the multiplier is left alone and the click goes on
		// to ExitsGame.
		P.DifficultyMultiplier = 0.75f;
		Click(up);
		Assert.True(Application.quitRequested && P.DifficultyMultiplier == 0.75f);
	}

	[Fact]
	public void SlotClickMovesTheSelectionArrowOverAFilledSlotOnly()
	{
		var arrow = new GameObject("SelectionArrow");
		var full = Slot(1, Prefab("Ball")).AddComponent<GUIFunctions>();
		var empty = Slot(5, null).AddComponent<GUIFunctions>();
		full.SelectionArrow = empty.SelectionArrow = true;
		Host.Step();
		Click(empty);
		Assert.Equal(Vector3.zero, arrow.transform.position);
		Click(full);
		// The filled slot at (1, 1, 0) puts the arrow at its x, 0.65 higher, at z -2.4, while the
		// empty slot left the arrow at the origin.
		Assert.Equal(new Vector3(1, 1.65f, -2.4f), arrow.transform.position);
	}

	// Job 2: skills panel
	[Fact]
	public void SkillUpgradeButtonSpendsAPointAndShowsItsNewTooltip()
	{
		// Acid modifier 3, exponent 0.5 and a single point: the click spends the point and takes
		// the modifier to 4.
		P.AcidExponent = 0.5f; P.CannonAcidModifier = 3; P.ProgressPoints = 1;
		Label("Text_AcidUpgrade");
		var b = new GameObject("Btn_UpgradeAcid", typeof(SpriteHover), typeof(GUIFunctions), typeof(UIButtonMessage));
		b.GetComponent<UIButtonMessage>().functionName = "AddNecroUpgrade";
		// With OpenedWindow at -1, the click runs even though the scene has no window list.
		b.GetComponent<SpriteHover>().OpenedWindow = -1;
		Host.Step();
		// UIButtonMessage turns this OnClick into a call to AddNecroUpgrade on the same object.
		b.SendMessage("OnClick");
		Assert.Equal("4", Text("Text_AcidUpgrade"));
		Assert.Equal(0, P.ProgressPoints);
		// With the modifier at 4, the tooltip shows 2.00 seconds, which is 4 raised to 0.5, and
		// 4.00%.
		Assert.Equal("[000000]Critical Power[101010]\r\nThe effects of acid linger for [104060]2.00[101010] more seconds,\r\nand all critical hits deal [104060]4.00[101010]% more damage.", UITooltip.shownText);
		// The rebuilt text is also stored on the SpriteHover, so later hovers show the new value.
		Assert.Equal(UITooltip.shownText, b.GetComponent<SpriteHover>().Tooltip);
		NoScriptErrors();
	}

	[Fact]
	public void PowersCostAPointEachStopAt999AndRelabel()
	{
		string[] n = { "Text_TelekinesisPower", "Text_FirePower", "Text_AcidPower" };
		foreach (string s in n) Label(s);
		var f = Make<GUIFunctions>("Panel");
		P.ExplosionPowerAmount = 998; P.FirePowerAmount = 999; P.ProgressPoints = 2;
		// Telekinesis goes from 998 to 999 for one point. Fire is already at 999 and costs
		// nothing. The first acid call takes the last point, and the second call, with no points
		// left, does nothing.
		f.AddTelekinesisPower(); f.AddSkullPower(); f.AddNecroPower(); f.AddNecroPower();
		Assert.Equal(new[] { 999, 999, 1, 0 }, new[] { P.ExplosionPowerAmount, P.FirePowerAmount, P.AcidPowerAmount, P.ProgressPoints });
		// The fire label stays empty because the capped power is not relabelled.
		Assert.Equal("999,,1", string.Join(",", System.Array.ConvertAll(n, Text)));
	}

	[Fact]
	public void ExplosionAndFireUpgradesRebuildTheirTooltipsUpTo999()
	{
		Label("Text_ExplosionUpgrade"); Label("Text_FireUpgrade");
		var f = new GameObject("Btn", typeof(SpriteHover), typeof(GUIFunctions)).GetComponent<GUIFunctions>();
		P.CannonExplosionModifier = 11; P.ExplodeExponent = 2; P.CannonFireModifier = 8; P.FlameExponent = 0.5f; P.ProgressPoints = 2;
		// Two points: this call takes explosion from 11 to 12, and the next fire call takes fire
		// from 8 to 9.
		f.AddExplosionUpgrade();
		Assert.Matches(@"(?s)\]9\[.+\]3\[", UITooltip.shownText);
		// The second explosion call has no points left, so it changes nothing and the fire tooltip
		// stays shown; its 3.00 is 9 raised to 0.5.
		f.AddFireUpgrade(); f.AddExplosionUpgrade();
		Assert.EndsWith("burn for [104060]3.00[101010] more ticks.", UITooltip.shownText);
		P.ProgressPoints = 1; P.CannonFireModifier = 999;
		// Fire at the 999 cap neither rises nor spends the point, and its label keeps the earlier
		// 9.
		f.AddFireUpgrade();
		Assert.Equal(new[] { 12, 999, 0, 1 }, Mods());
		Assert.Equal("12 9", Text("Text_ExplosionUpgrade") + " " + Text("Text_FireUpgrade"));
	}

	[Fact]
	public void SkillsPanelRefreshesItsCountersAndTooltipsWhenShown()
	{
		string[] n = { "Text_TelekinesisPower", "Text_FirePower", "Text_AcidPower", "Text_AcidUpgrade", "Text_ExplosionUpgrade", "Text_FireUpgrade" };
		foreach (string s in n) Label(s);
		var panel = new GameObject("Panel_Skills");
		// The panel starts inactive so that switching it on after the profile values are set is
		// what triggers the refresh.
		panel.SetActive(false);
		panel.AddComponent<GUIFunctions>();
		var tips = System.Array.ConvertAll(new[] { "Acid", "Explosions", "Fire" }, s => Child(panel, "Btn_Upgrade" + s).AddComponent<SpriteHover>());
		foreach (var h in tips) h.gameObject.AddComponent<GUIFunctions>();
		P.ExplosionPowerAmount = 1; P.FirePowerAmount = 2; P.AcidPowerAmount = 3;
		P.CannonAcidModifier = 4; P.CannonExplosionModifier = 8; P.CannonFireModifier = 9;
		P.AcidExponent = P.FlameExponent = 0.5f; P.ExplodeExponent = 2;
		panel.SetActive(true);
		Assert.Equal("1 2 3 4 8 9", string.Join(" ", System.Array.ConvertAll(n, Text)));
		// The tips follow the Acid, Explosions, Fire order in which the buttons were created.
		Assert.Matches(@"(?s)\]2\.00\[.+\]4\.00\[", tips[0].Tooltip);
		Assert.Matches(@"(?s)\]4\[.+\]2\[", tips[1].Tooltip);
		Assert.Contains("]3.00[", tips[2].Tooltip);
	}

	// Job 3: world-space buttons
	[Fact]
	public void WorldButtonGrowsOnHoverBuysOnClickAndShrinksOnLeave()
	{
		var b = Button(new GameObject("Btn"));
		b.HoverSound = new AudioClip(); b.ClickSound = new AudioClip(); b.IncreasesExplosions = true;
		b.SendsSignal = true; b.SignalToSend = "Close";
		var w = Child(b.gameObject, "Window").AddComponent<CloseWindow>();
		b.transform.localScale = new Vector3(2, 2, 1);
		P.ProgressPoints = 10;
		// Entering plays the hover clip, and after 0.1 s the scale has grown from 2 to 2.1 on x
		// and y.
		Host.Step(); Host.MouseEnter(b.gameObject);
		Assert.True(b.audio.clip == b.HoverSound && b.audio.isPlaying);
		Host.Run(0.1f);
		Assert.Equal(new Vector3(2.1f, 2.1f, 1), b.transform.localScale);
		// The press plays the click clip and spends all 10 points on one explosion step. With no
		// target name, the Close signal shuts the child window.
		Press();
		Assert.Same(b.ClickSound, b.audio.clip);
		Assert.Equal(new[] { 1, 0, 0, 0 }, Mods());
		Assert.False(w.gameObject.activeSelf);
		Host.MouseExit(b.gameObject);
		Assert.Equal(new Vector3(2, 2, 1), b.transform.localScale);
		NoScriptErrors();
	}

	[Fact]
	public void WorldUpgradeButtonsHaveTheirOwnPricesAndCapsAndNeedTheHover()
	{
		var b = Button(new GameObject("Btn"));
		b.IncreasesExplosions = b.IncreasesFire = b.IncreasesAcid = true;
		P.CannonExplosionModifier = 49; P.CannonFireModifier = P.CannonAcidModifier = 24; P.ProgressPoints = 44;
		// Without a hover first, the press buys nothing and the 44 points stay.
		Host.Step(); Press();
		Assert.Equal(44, P.ProgressPoints);
		// This press pays 25 to raise explosion to 50 and fire to 25, leaving 19 points, which is
		// short of the 20 that acid costs.
		Host.MouseEnter(b.gameObject); Press();
		Assert.Equal(new[] { 50, 25, 24, 19 }, Mods());
		// With 100 points, the first press pays 20 for acid. The second press raises nothing and
		// spends nothing, leaving 80.
		P.ProgressPoints = 100; Press(); Press();
		Assert.Equal(new[] { 50, 25, 25, 80 }, Mods());
	}

	[Fact]
	public void WorldButtonDeletesTheProfileAndMovesTheArrowOverAFilledSlot()
	{
		string file = Path.Combine(SaveFolder, "Profile.bfp");
		Directory.CreateDirectory(SaveFolder); File.WriteAllText(file, "0");
		P.TotalCoins = 9;
		var arrow = new GameObject("SelectionArrow");
		var b = Button(Slot(1, Prefab("Ball")));
		b.DeletesData = b.SelectionArrow = true;
		Host.Step(); Host.MouseEnter(b.gameObject); Press();
		Assert.False(File.Exists(file));
		Assert.Equal(0, P.TotalCoins);
		// A GUIButton puts the arrow 0.35 above the slot, lower than the 0.65 used by a
		// GUIFunctions click.
		Assert.Equal(new Vector3(1, 1.35f, -2.4f), arrow.transform.position);
	}

	[Fact]
	public void PointButtonsFollowCoinsAndProgressPoints()
	{
		var buy = Button(new GameObject("Buy", typeof(MeshRenderer), typeof(AddRemovePoints)));
		var plus = Button(new GameObject("Plus"));
		plus.gameObject.AddComponent<AddRemovePoints>().PlusButton = true;
		P.TotalCoins = 49; P.ProgressPoints = 1;
		Host.Step();
		// 49 coins keep the buy button off and dimmed, while a single progress point keeps the
		// plus button on.
		Assert.True(!buy.enabled && plus.enabled);
		Assert.Equal(new Color(0.2f, 0.2f, 0.2f, 0.25f), buy.renderer.material.GetColor("_TintColor"));
		P.TotalCoins = 50; P.ProgressPoints = 0;
		Host.Step();
		// At 50 coins, buy switches on with the brighter tint, and with no points left, plus
		// switches off. Each step re-evaluates both buttons.
		Assert.True(buy.enabled && !plus.enabled);
		Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 0.5f), buy.renderer.material.GetColor("_TintColor"));
	}

	// Job 4: menu windows
	[Fact]
	public void ScrollButtonsMoveTheCameraWhileHeldUpToJustPastTen()
	{
		var w = Make<GUIWindows>("_GUIElements");
		var cam = w.camera = new GameObject("Cam");
		// One second of scrolling followed by a stopped second leaves the camera at 5, so it moves
		// only while the scroll is held.
		w.ScrollRight(); Host.Run(1f); w.StopScrollRight(); Host.Run(1f);
		Assert.Equal(5f, cam.transform.position.x, 3);
		w.ScrollRight(); Host.Run(2f);
		// Two more seconds would reach 15, but movement stops just past 10.
		Assert.InRange(cam.transform.position.x, 10f, 10.09f);
		// Scrolling left for 5 s from about 10 would pass -15, and it is stopped the same way just
		// past -10.
		w.StopScrollRight(); w.ScrollLeft(); Host.Run(5f);
		Assert.InRange(cam.transform.position.x, -10.09f, -10f);
	}

	[Fact]
	public void DifficultyAndSizeChoicesSetTheProfileAndTheirLabels()
	{
		Label("Text_Difficulty"); Label("Text_Size");
		var w = Make<GUIWindows>("_GUIElements");
		string seen = "";
		foreach (string m in new[] { "1", "2", "3", "4" })
		{
			w.SendMessage("SetDiff" + m);
			seen += P.DifficultyMultiplier * 2 + Text("Text_Difficulty").Substring(11) + ",";
		}
		foreach (string m in new[] { "1", "2", "3" })
		{
			// SetSize1 to SetSize3 set Small, Medium and Large, and the label text from index 5
			// repeats the same word.
			w.SendMessage("SetSize" + m);
			seen += P.NextCombatSize + Text("Text_Size").Substring(5) + ",";
		}
		Assert.Equal("1 0.5x,2 1.0x,3 1.5x,4 2.0x,Small Small,Medium Medium,Large Large,", seen);
	}

	[Fact]
	public void StartCombatClearsTheTalliesAndFadesToTheBattlefield()
	{
		var t = Make<TransitionFade>("Transition");
		// The fade starts fully transparent, and FadeSpeed 100 lets it finish and load the level
		// within the two steps after StartCombat.
		t.gameObject.AddComponent<MeshRenderer>().material.SetColor("_TintColor", new Color(0, 0, 0, 0));
		t.FadeSpeed = 100; t.LoadLevelAfterFadeout = true;
		var w = Make<GUIWindows>("_GUIElements");
		// All five tallies start at 7 and CanStillWin starts false, so zeros and true afterwards
		// show that StartCombat resets them.
		P.GoldDuringBattle = P.OreDuringBattle = P.StoneDuringBattle = P.MeatDuringBattle = P.DestructionDuringBattle = 7;
		P.CanStillWin = false;
		Host.Step(); w.StartCombat(); Host.Step(); Host.Step();
		Assert.Equal("Battlefield", Application.loadedLevelName);
		Assert.Equal(0, P.GoldDuringBattle + P.OreDuringBattle + P.StoneDuringBattle + P.MeatDuringBattle + P.DestructionDuringBattle);
		Assert.True(P.CanStillWin);
		NoScriptErrors();
	}

	// Job 5: tooltips and windows
	[Fact]
	public void HoveredSpriteShowsItsTipAndOpensItsWindowWhichClosesAgain()
	{
		var win = new GameObject("Window", typeof(Animator), typeof(CloseWindow));
		var x = Child(win, "X").AddComponent<UIButtonMessage>();
		x.target = win; x.functionName = "Close";
		win.SetActive(false);
		// OpenedWindow 1 picks the second entry of this list.
		Make<GUIWindows>("_GUIElements").Windows = new[] { null, win };
		var s = Make<SpriteHover>("Hut");
		var r = s.gameObject.AddComponent<SpriteRenderer>();
		var plain = r.sprite = new Sprite();
		s.Selected = new Sprite(); s.Tooltip = "The hut"; s.OpenedWindow = 1;
		Host.Step();
		s.SendMessage("OnHover", true);
		Assert.True(UITooltip.shownText == "The hut" && r.sprite == s.Selected);
		Click(s);
		Assert.True(win.activeSelf);
		s.SendMessage("OnHover", false);
		// Unhovering clears the tip to null and restores the sprite that was there before the
		// hover.
		Assert.True(UITooltip.shownText == null && r.sprite == plain);
		// The X button's UIButtonMessage calls Close on the window, which switches it off.
		Click(x);
		Assert.False(win.activeSelf);
		NoScriptErrors();
	}

	[Fact]
	public void WindowButtonsOpenAndShutTheirTargets()
	{
		var win = new GameObject("Win"); var kid = Child(win, "Kid");
		var off = Make<UIButtonActivate>("Off"); off.target = win; off.state = false;
		Click(off);
		Assert.False(win.activeSelf || kid.activeSelf);
		var beast = Make<BeastButton>("Beast");
		beast.OpenedWindow = win; beast.SendMessage("OpenWindow");
		Assert.True(win.activeSelf);
		// A UIButtonActivate with no target and a sign with no window are clicked only to show
		// that neither raises a script error.
		Click(Make<UIButtonActivate>("None"));
		var sign = Make<SpriteHover>("Sign"); sign.OpenedWindow = -1;
		Click(sign);
		NoScriptErrors();
	}

	[Fact]
	public void TooltipFillsItsTextsHidesEmptyOnesAndWritesUpgradeValues()
	{
		var tip = Tip();
		var t = Make<TooltipShower>("Btn");
		t.PrimaryText = "Boom"; t.SecondaryText = ""; t.ExplodeUpg = true;
		P.CannonExplosionModifier = 8; P.ExplodeExponent = 2; P.CannonFireModifier = 9; P.FlameExponent = 0.5f; P.CannonAcidModifier = 16; P.AcidExponent = 0.5f;
		Host.Step();
		t.SendMessage("OnHover", true);
		// An empty SecondaryText hides its label, so On cannot find it.
		Assert.True(Text("PrimaryToolText") == "Boom" && !On("SecondaryToolText"));
		// 64.00 is the modifier 8 raised to the exponent 2.
		Assert.Matches(@"\]64\.00\[.*\] 4\.0\[", Text("DescriptiveToolText"));
		t.SendMessage("OnHover", false);
		Assert.False(tip.activeSelf);
		t.FlameUpg = true;
		// Entering with the mouse shows the tooltip as OnHover does, now with the fire line: 9
		// raised to 0.5 is 3.00.
		Host.MouseEnter(t.gameObject);
		Assert.Contains("by [81F781]3.00[", Text("DescriptiveToolText"));
		t.AcidUpg = true; t.ShowToolTip();
		// Acid 16 raised to 0.5 gives the 4.00 seconds.
		Assert.Contains("]4.00[FFFFFF] more seconds and imparts a [81F781]2.00%", Text("DescriptiveToolText"));
		t.ExplodeUpg = t.FlameUpg = t.AcidUpg = false; t.DescriptiveText = "";
		t.ShowToolTip();
		// With no upgrade flags and no descriptive text, both the descriptive label and the
		// background are hidden.
		Assert.False(On("DescriptiveToolText") || On("TooltipBG"));
		Host.MouseExit(t.gameObject);
		Assert.False(tip.activeSelf);
		var late = Make<TooltipShower>("Late");
		// The tooltip root is inactive at this point, where GameObject.Find cannot see it, so it
		// is assigned through ToolTip directly.
		late.ToolTip = tip; late.PrimaryText = "Late";
		Host.Step();
		late.ShowToolTip();
		Assert.Equal("Late", Text("PrimaryToolText"));
	}

	[Fact]
	public void SliderMovesTowardItsTargetAndToggleSwapsIt()
	{
		var m = Make<MenuSlideinSlideout>("Menu");
		m.Position2 = new Vector3(6, 0, 0); m.Speed = 3;
		// At speed 3, one second toward x 6 reaches 3, and half a second back reaches 1.5. The
		// last run stops exactly on Position2 without overshooting.
		Host.Step(); m.ToggleTarget(); Host.Run(1f);
		Assert.Equal(3f, m.transform.position.x, 3);
		m.ToggleTarget(); Host.Run(0.5f);
		Assert.Equal(1.5f, m.transform.position.x, 3);
		m.ToggleTarget(); Host.Run(5f);
		Assert.Equal(new Vector3(6, 0, 0), m.transform.position);
	}

	[Fact]
	public void LocksFollowTheUnlocksOnceSetUp()
	{
		P.Unlock2 = 1;
		var go = new GameObject[4];
		for (int i = 0; i < 4; i++)
		{
			// Locks 0 and 1 are sprites and locks 2 and 3 are buttons, while LockNumber alternates
			// 0, 1, 0, 1.
			go[i] = new GameObject("Lock" + i, i < 2 ? new[] { typeof(UISprite) } : new[] { typeof(UIButton), typeof(UIImageButton) });
			go[i].AddComponent<Unlocks>().LockNumber = i % 2;
		}
		// A sprite lock counts as shown when it is visible, and a button lock when both its
		// UIButton and its UIImageButton are enabled.
		bool Shown(int i) { return i < 2 ? go[i].GetComponent<UISprite>().isVisible : go[i].GetComponent<UIButton>().isEnabled && go[i].GetComponent<UIImageButton>().isEnabled; }
		Host.Run(0.3f);
		Assert.False(Shown(1) || Shown(3));
		Host.Run(0.4f);
		// By 0.7 s, the sprite lock with LockNumber 1 has been destroyed, the button lock with
		// LockNumber 1 is enabled, and both LockNumber 0 locks are hidden.
		Assert.True(!go[1] && !Shown(0) && !Shown(2) && Shown(3));
	}
}
