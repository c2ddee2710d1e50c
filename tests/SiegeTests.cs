/*
 * Drives the siege battle scene in the test host and checks what the scene and the static
 * ProfileData tallies show. Level builds, in code, the objects the Battlefield level holds and
 * wires prefabs from Prefab and Fill into the builder, placement, cannon and clock. Siege then
 * picks the combat size before the first frame. Each test advances simulated time with Host.Step
 * or Host.Run and feeds keys, clicks or collisions. Timings count from the level's start, so the
 * roughly five-second intro, during which the cannon is frozen and the clock waits, shapes most of
 * them.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using PD = ProfileData;

public class SiegeTests : GameTest
{
	/// <summary>
	/// Set by Level so tests can reach the scene's builder, placement, clock, cannon and the
	/// TaskHandler whose win-streak goal a siege's outcome moves.
	/// </summary>
	BuilderAgent agent; BattleScreenBuildingPlacement place; BattleTimer clock; CannonFire cannon; TaskHandler tasks;

	// The maps shipped in src/Maps, loaded as the level holds them in InternalMaps.
	static TextAsset[] Shipped() => Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Maps")).Select(f => new TextAsset(File.ReadAllText(f)) { name = Path.GetFileNameWithoutExtension(f) }).ToArray();
	/// <summary>
	/// Matches names exactly, so built copies must be counted as "Name(Clone)".
	/// </summary>
	static int Count(string name) => Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == name);
	/// <summary>
	/// Level starts the clock and title labels at Color.clear, so an alpha of 0 means the label has
	/// not faded in yet.
	/// </summary>
	static float Alpha(string name) => GameObject.Find(name).GetComponent<UILabel>().color.a;
	/// <summary>
	/// The impact-sound test shows each instance of this prefab removing itself once its clip has
	/// played.
	/// </summary>
	static GameObject Sound() => Prefab("Sound", typeof(AudioSource), typeof(DecayAndDisappear));
	/// <summary>
	/// The length in seconds matters where a test waits on a clip, as the impact-sound test does
	/// with a.clip.length.
	/// </summary>
	static AudioClip Clip(float length) => AudioClip.Create("clip", length);
	/// <summary>
	/// Reflects over the object's public fields and gives each still-null GameObject field a prefab
	/// named after the field, e.g. agent.Stone gets a prefab "Stone". Fields already set are kept,
	/// so anything assigned by hand must come before the call.
	/// </summary>
	static void Fill(object o) { foreach (var f in o.GetType().GetFields()) if (f.FieldType == typeof(GameObject) && f.GetValue(o) == null) f.SetValue(o, Prefab(f.Name)); }
	/// <summary>
	/// The speed is the x of the relative velocity that thresholds compare against: the cannon
	/// loses time at 3 but not at 2, and an archer dies above 5. Without a given object, a fresh
	/// "Rock" is the other collider.
	/// </summary>
	static void Hit(GameObject a, float speed, GameObject by = null) => Host.Collide2D(a, by ?? new GameObject("Rock"), new Vector2(speed, 0), Vector2.zero);
	/// <summary>
	/// Three hard hits 0.2 s apart, then 0.4 s for the crate to break and throw its pickups. The
	/// crate test shows hits landing together count once, so the gaps are needed.
	/// </summary>
	static void Break(GameObject crate) { for (int i = 0; i < 3; i++) { Hit(crate, 5); Host.Run(0.2f); } Host.Run(0.4f); }
	/// <summary>
	/// Press and release on consecutive frames, shorter than any charge, so the cannon treats it as
	/// a tap.
	/// </summary>
	static void Tap(KeyCode k) { Host.Press(k); Host.Step(); Host.Release(k); Host.Step(); }
	/// <summary>
	/// With several crates in the scene, which one comes back is not fixed, so callers use it only
	/// where any crate will do.
	/// </summary>
	static ResourceBlock Crate() => (ResourceBlock)Object.FindObjectOfType(typeof(ResourceBlock));

	// The Battlefield level and its prefabs; ProfileData comes started from the boot level.
	void Level(params TextAsset[] maps)
	{
		// The Builds folder under SaveFolder is where saved maps are read from; the size test
		// writes a .map file there.
		Directory.CreateDirectory(Path.Combine(SaveFolder, "Builds"));
		// Disabling the profile's behaviours stops their own frame callbacks here; tests set its
		// static fields directly instead.
		var pd = new GameObject("ProfileData", typeof(ProfileData), typeof(TaskHandler));
		foreach (var b in pd.GetComponents<MonoBehaviour>()) b.enabled = false;
		// A win-streak goal of 2 makes the outcome visible: a win lowers it to 1 and a lost siege
		// puts it at 3.
		tasks = pd.GetComponent<TaskHandler>(); tasks.TracksWinStreaks = true; tasks.WinStreakAmount = 2;
		clock = Make<BattleTimer>("ClockNumbers"); clock.gameObject.AddComponent<AudioSource>();
		// The chained assignment clears the clock, ClockText and StartText colours together; the
		// intro test checks they fade in.
		clock.gameObject.AddComponent<UILabel>().color = Label("ClockText").color = Label("StartText").color = Color.clear;
		clock.WarningSound = Clip(1); clock.TimeUpSound = Clip(1);
		// The labels the placement writes the map's name, size and crate count into.
		foreach (var n in "MapName_Text MapSize_Text MapCrates_Text".Split()) Label(n);
		// Plain objects the level finds by name and hides, removes or shows; the tests check them
		// with GameObject.Find, which sees active objects only.
		foreach (var n in "BEAST_HEALTH BEAST_BUFFS Panel_BeastHealthBar Panel_BattleFail Panel_BeastVictory Panel_BeastFailure SelectionArrow CannonStand Panel_Powers".Split()) new GameObject(n);
		var end = Make<BattleEndStats>("Panel_BattleWrapUp");
		end.FinishButton = new GameObject("Finish", typeof(UIImageButton));
		new GameObject("Main Camera", typeof(Camera), typeof(AudioSource)); new GameObject("Camera", typeof(Camera));
		Make<Animator>("Tribe_Cranker"); Make<Animator>("Cannon_Shield");
		new GameObject("Cannon_AcidFX", typeof(ParticleSystem), typeof(AudioSource));
		// The cannon script sits on the "Cannon_Pipe" child, whose transform.right is the barrel
		// direction a shot's velocity follows.
		cannon = Child(new GameObject("Cannon", typeof(Animator)), "Cannon_Pipe").AddComponent<CannonFire>();
		cannon.gameObject.AddComponent<AudioSource>(); cannon.gameObject.AddComponent<Renderer>();
		cannon.PowerBarMat = Make<UISprite>("PowerBar"); cannon.FuseNoise = cannon.CrankNoise = Make<AudioSource>("Noise");
		cannon.TribePointer = Make<Animator>("Pointer").gameObject;
		cannon.FiringSmoke = cannon.FiringFire = Prefab("Fx"); cannon.PrefabTimeText = Prefab("TimeText");
		// With ChargeSpeed 2 power grows 2 per second held, so a 0.5 s hold gives 1 and MaxPower 3
		// is reached after 1.5 s; TimeBetweenFires 1 makes a second shot within a second be
		// ignored.
		cannon.MaxPower = 3; cannon.ChargeSpeed = 2; cannon.TimeBetweenFires = 1;
		// Mass 20: a force of 1000 gives a speed of 1.
		var balls = "Cannonball CannonballCluster SpikeBall MagmaBall AcidBall MagnetBall Langridge".Split().Select(n => Prefab(n, typeof(Rigidbody2D))).ToArray();
		// All seven ball prefabs share the mass, so speeds compare directly across ball kinds.
		foreach (var b in balls) b.rigidbody2D.mass = 20;
		// balls[0] is what a fresh cannon fires; balls[6] is what an empty slot fires.
		cannon.NextCannonball = balls[0]; cannon.Langridge = balls[6];
		// Six slots with ids 0 to 5, each holding the full ball array, so slot 6 selects balls[5],
		// MagnetBall. Each slot's own object carries its count label, so Text("ItemSlot1") reads
		// the ball count.
		for (int i = 0; i < 6; i++) { var s = Make<InventorySlot>("ItemSlot" + (i + 1)); s.ObjectHeldID = i; s.BallIndex = balls; (s.MyText = s.gameObject).AddComponent<UILabel>(); }
		// StartX 1 is the x of the first brick column, as the bricks at x 1 and 2 in the build
		// test show.
		agent = Make<BuilderAgent>("BuilderAgent"); agent.BuildingWidth = 16; agent.StartX = 1; Fill(agent);
		// Health 25 is scaled by difficulty at build time: 25 × 1.5 = 37.5, stored as 37.
		// Kinematic bodies keep placed blocks from falling while tests run.
		foreach (var b in new[] { agent.Stone, agent.Wood }) { var s = b.AddComponent<BrickShatter>(); s.MaxHealth = s.BrickHealth = 25; b.AddComponent<SpriteRenderer>(); b.AddComponent<Rigidbody2D>().isKinematic = true; }
		var crate = agent.Crate.AddComponent<ResourceBlock>(); agent.Crate.AddComponent<AudioSource>();
		crate.MyHealthBar = Child(agent.Crate, "Bar"); crate.MyHealthBar.AddComponent<SpriteRenderer>();
		crate.Damaged1 = new Sprite(); crate.Damaged2 = new Sprite(); crate.StrikeSound = Clip(0.2f);
		// Amount 12 is split among the kinds the crate holds, here meat and coins, and each share
		// is scaled by difficulty.
		crate.ResourceAmount = 12; crate.ContainsMeat = crate.ContainsCoins = true; Fill(crate);
		var archer = agent.Archer.AddComponent<Archer>(); agent.Archer.AddComponent<Animator>();
		archer.MetalHit = archer.DieSound1 = archer.DieSound2 = Clip(1); Fill(archer);
		archer.Arrow.AddComponent<ArrowGuidance>(); archer.Arrow.AddComponent<Rigidbody2D>().mass = 20;
		// Crates and archers get impact sounds so collisions with them can play a noise on a Sound
		// copy.
		foreach (var g in new[] { agent.Crate, agent.Archer }) { var s = g.AddComponent<ImpactSounds>(); s.LooseSound = Sound(); s.PossibleAudioEffects = new[] { Clip(0.5f) }; }
		agent.Cross.AddComponent<Healer>(); agent.Cross.AddComponent<SpriteRenderer>();
		// Fill gives the placement every remaining prefab field by name, including TheBeast and
		// the god prefabs the beast test finds as "FireGod(Clone)" and the like.
		place = Make<BattleScreenBuildingPlacement>("Placement"); place.InternalMaps = maps; Fill(place);
	}

	/// <summary>
	/// With no maps given, all shipped maps are candidates. NextCombatSize is set after Level but
	/// before any frame runs, which is when the placement reads it.
	/// </summary>
	void Siege(string size, params TextAsset[] maps) { Level(maps.Length > 0 ? maps : Shipped()); PD.NextCombatSize = size; }

	/// <summary>
	/// Each size maps to a block-count range and a clock: Small 1–75 blocks and 75 s, Medium 76–150
	/// and 100 s, Large 151 and up and 125 s.
	/// </summary>
	[Theory]
	[InlineData("Small", 75, 1, 75)]
	[InlineData("Medium", 100, 76, 150)]
	[InlineData("Large", 125, 151, 999)]
	public void ShippedMapsStartASiegeOfEachSize(string size, int time, int least, int most)
	{
		var maps = Shipped();
		Siege(size, maps);
		Host.Step();
		// The placement picks among the shipped maps of that size, so the map is identified by the
		// bracketed name it shows.
		var map = maps.Single(m => "[" + m.name + "]" == Text("MapName_Text"));
		// Only letters are blocks, so '_' gaps and line breaks do not count.
		int blocks = map.text.Count(char.IsLetter);
		Assert.InRange(blocks, least, most);
		Assert.Equal(size + " Siege", Text("MapSize_Text"));
		Assert.Equal(time, clock.CurrentTime);
		Assert.Null(GameObject.Find("BEAST_HEALTH"));
		// Every block counted is built, and every crate lies below the first row.
		Assert.Equal(blocks, Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name.EndsWith("(Clone)")));
		// The crate label repeats the live CratesLeft count.
		Assert.True(PD.CratesLeft > 0);
		Assert.Equal("Break " + PD.CratesLeft + " Resource Crates", Text("MapCrates_Text"));
		NoScriptErrors();
	}

	/// <summary>
	/// Maps come both from InternalMaps and from saved .map files, and the size range picks among
	/// them. At season 2 the clock is 1.25 times the base, rounded down: Medium 100 gives 125 and
	/// Large 125 gives 156.
	/// </summary>
	[Theory]
	[InlineData("Small", 75, true, 0, 75)]
	[InlineData("Medium", 76, false, 0, 100)]
	[InlineData("Medium", 150, true, 2, 125)]
	[InlineData("Large", 151, false, 2, 156)]
	public void MapsSortBySizeFromBothSourcesAndTheClockBySeason(string size, int blocks, bool saved, int season, int time)
	{
		// A single row of X letters, so its block count is its length and its name is "M" plus
		// that count.
		string map = new string('X', blocks), name = "M" + blocks;
		// In the saved cases InternalMaps is empty, so only the file in Builds can be chosen.
		Level(saved ? new TextAsset[0] : new[] { new TextAsset(map) { name = name } });
		PD.NextCombatSize = size; PD.CurrentSeason = season;
		// The file is written after Level but before the first frame, when maps are gathered.
		if (saved) File.WriteAllText(Path.Combine(SaveFolder, "Builds", name + ".map"), map);
		Host.Step();
		Assert.Equal("[" + name + "]", Text("MapName_Text"));
		Assert.Equal(time, clock.TotalTime);
	}

	/// <summary>
	/// Beast sizes place their beast at (7.5, 0, 0) with a 250 s clock (281 for FireGod at season
	/// 2), show the beast's name and remove the wrap-up panel. The plain "Beast" size uses the
	/// prefab named TheBeast; the others use the prefab named like the size.
	/// </summary>
	[Theory]
	[InlineData("Beast", "The Beast", 0, 250)]
	[InlineData("FireGod", "Lumamon", 2, 281)]
	[InlineData("AcidGod", "Nemmel", 0, 250)]
	[InlineData("ExplosionGod", "Genix", 0, 250)]
	[InlineData("MagnetGod", "Szalec", 0, 250)]
	public void BeastBattlesBringTheirBeastAndAddTime(string size, string name, int season, int time)
	{
		Siege(size); PD.CurrentSeason = season;
		Host.Step();
		Assert.Equal(new Vector3(7.5f, 0, 0), GameObject.Find((size == "Beast" ? "TheBeast" : size) + "(Clone)").transform.position);
		Assert.Equal(time, clock.CurrentTime);
		Assert.Equal(name, Text("MapName_Text"));
		Assert.Equal("Thirsty For Juju Juice", Text("MapSize_Text"));
		Assert.Null(GameObject.Find("Panel_BattleWrapUp"));
	}

	/// <summary>
	/// Rows are split on CRLF; 'C' marks crates, so two appear here. DifficultyMultiplier 1.5
	/// scales brick health to 37, and the two 'I' cells become healers whose start times are
	/// staggered by 0.25 s.
	/// </summary>
	[Fact]
	public void BuildReadsTheFirstRowFromZeroAndLaterRowsFromOne()
	{
		Siege("Small", new TextAsset("SCW\r\nCI_\r\nWI_") { name = "T" });
		agent.BuildingWidth = 3; PD.DifficultyMultiplier = 1.5f;
		Host.Step();
		Assert.Equal("Break 2 Resource Crates", Text("MapCrates_Text"));
		Assert.Equal(2, PD.CratesLeft);
		var bricks = PD.CombatBricks;
		Assert.Equal(new[] { new Vector3(1, 10.25f, 0), new Vector3(2, 10.25f, 0), new Vector3(1, 9.25f, 0) }, bricks.Select(b => b.transform.position));
		Assert.All(bricks, b => Assert.Equal(new[] { 37, 37 }, new[] { b.GetComponent<BrickShatter>().MaxHealth, b.GetComponent<BrickShatter>().BrickHealth }));
		Assert.Equal(new[] { 0f, 0.25f }, Object.FindObjectsOfType(typeof(Healer)).Select(h => ((Healer)h).HealBeginTime));
	}

	/// <summary>
	/// By 3.7 s the title is fully shown with the cannon frozen. By 4.1 s the title is fading and
	/// the clock appearing. The cannon unfreezes between 4.9 and 5.1 s.
	/// </summary>
	[Fact]
	public void IntroFreezesTheCannonFadesTheTitleAndShowsTheClock()
	{
		Siege("Small");
		Host.Run(3.7f);
		Assert.True(cannon.Frozen);
		Assert.Equal(1f, Alpha("MapName_Text"));
		Host.Run(0.4f);
		Assert.True(Alpha("MapName_Text") < 1 && Alpha("ClockNumbers") > 0);
		Assert.Equal(1f, Alpha("StartText"));
		Host.Run(0.8f);
		Assert.True(cannon.Frozen);
		Host.Run(0.2f);
		Assert.False(cannon.Frozen);
		NoScriptErrors();
	}

	/// <summary>
	/// The clock holds at 75 until about 5 s, then drops one per second. While stopped it does not
	/// tick, but AddTime still adds (73 + 5 = 78). Restarting drops one on the next frame (78 to
	/// 77).
	/// </summary>
	[Fact]
	public void ClockCountsDownAfterFiveSecondsAndStopsAndRestarts()
	{
		Siege("Small");
		Host.Run(4.9f);
		Assert.Equal("75", Text("ClockNumbers"));
		Host.Run(0.25f);
		Assert.Equal("74", Text("ClockNumbers"));
		Host.Run(1f);
		Assert.Equal(73, clock.CurrentTime);
		clock.StopCountdown(); Host.Run(2f); clock.AddTime(5);
		Assert.Equal(78, clock.CurrentTime);
		clock.StartCountdown(); Host.Step();
		Assert.Equal(77, clock.CurrentTime);
		NoScriptErrors();
	}

	/// <summary>
	/// The clock is set to 12 after the first frame. At 5.1 s it has ticked once to 11 with no
	/// sound; at 6.1 s it reaches 10 and the warning plays. At 16.1 s it hits 0: the time-up sound
	/// plays, the cannon freezes, the siege can no longer be won, the fail panel shows and the
	/// streak goal goes from 2 to 3. Time added after that is ignored.
	/// </summary>
	[Fact]
	public void ClockWarnsFromTenAndAtZeroTheSiegeIsLost()
	{
		Siege("Small");
		Host.Step(); clock.CurrentTime = 12;
		Host.Run(5.1f);
		Assert.Null(clock.audio.clip);
		Host.Run(1f);
		Assert.Same(clock.WarningSound, clock.audio.clip);
		Host.Run(10f);
		Assert.Equal(0, clock.CurrentTime);
		Assert.Same(clock.TimeUpSound, clock.audio.clip);
		Assert.True(cannon.Frozen);
		Assert.False(PD.CanStillWin);
		Assert.NotNull(GameObject.Find("Panel_BattleFail"));
		Assert.Equal(3, tasks.WinStreakAmount);
		clock.AddTime(5);
		Assert.Equal(0, clock.CurrentTime);
	}

	/// <summary>
	/// The beast's behaviour and the lightning are disabled so only the time-out path runs. At 0
	/// the beast-failure panel shows instead of the ordinary fail panel, and CanStillWin stays
	/// true.
	/// </summary>
	[Fact]
	public void WhenTheClockRunsOutTheBeastEscapes()
	{
		Siege("Beast");
		place.TheBeast.AddComponent<Beast_Behavior>().enabled = false;
		place.TheBeast.AddComponent<SpriteRenderer>();
		Make<LightningCreator>("Zeus").enabled = false; Make<Animator>("BeastEscapeFlash");
		Host.Step(); clock.CurrentTime = 1;
		Host.Run(8.5f);
		Assert.NotNull(GameObject.Find("Panel_BeastFailure"));
		Assert.Null(GameObject.Find("Panel_BattleFail"));
		Assert.True(PD.CanStillWin);
	}

	/// <summary>
	/// A raises the barrel for 0.5 s, then F is held 0.5 s: power 0.5 × ChargeSpeed 2 = 1, so the
	/// ball leaves at speed 1 along the barrel. One ball is spent (10 to 9), and the magnet counter
	/// is left at 7.
	/// </summary>
	[Fact]
	public void CannonFiresTheSelectedBallAlongTheBarrel()
	{
		Siege("Small"); PD.CannonBalls = 10; PD.MagnetBalls = 7;
		var count = Make<InventoryCount>("MagnetCount"); count.gameObject.AddComponent<TextMesh>(); count.TracksMagnetBall = true;
		Host.Run(5.1f);
		Host.Press(KeyCode.A); Host.Run(0.5f); Host.Release(KeyCode.A);
		Host.Press(KeyCode.F); Host.Run(0.5f); Host.Release(KeyCode.F); Host.Step();
		var ball = GameObject.Find("Cannonball(Clone)");
		// The velocity must match the barrel's unit vector, and a y above 0.2 confirms the barrel
		// was raised.
		Assert.True(Vector3.Distance(cannon.transform.right, ball.rigidbody2D.velocity) < 0.05f && cannon.transform.right.y > 0.2f);
		Assert.Equal(9, PD.CannonBalls);
		Host.Run(0.3f);
		// The slot label refreshes a moment after the shot, hence the 0.3 s wait.
		Assert.Equal("9", Text("ItemSlot1"));
		Assert.Equal("7", count.GetComponent<TextMesh>().text);
		NoScriptErrors();
	}

	/// <summary>
	/// A turns the barrel up and D turns it down. Shift slows turning: the second second adds only
	/// 10 degrees. Turning stops near 90 and near 1, and the ranges allow a small overshoot.
	/// </summary>
	[Fact]
	public void BarrelTurnsBetweenOneAndNinetyDegreesSlowerWithShift()
	{
		Siege("Small"); Host.Run(5.1f);
		Host.Press(KeyCode.A); Host.Run(1f);
		Assert.Equal(35f, cannon.transform.eulerAngles.z, 0);
		Host.Press(KeyCode.LeftShift); Host.Run(1f);
		Assert.Equal(45f, cannon.transform.eulerAngles.z, 0);
		Host.Release(KeyCode.LeftShift); Host.Run(3f);
		Assert.InRange(cannon.transform.eulerAngles.z, 90f, 90.6f);
		Host.Release(KeyCode.A); Host.Press(KeyCode.D); Host.Run(3f);
		Assert.InRange(cannon.transform.eulerAngles.z, 0.4f, 1f);
	}

	/// <summary>
	/// With no balls in the slot, the cannon fires Langridge at 4 and the power bar stays at width
	/// 0 while charging. A tap right after is ignored, and one a second later fires.
	/// </summary>
	[Fact]
	public void EmptySlotFiresLangridgeAndShotsWaitForCooldown()
	{
		Siege("Small"); Host.Run(5.1f);
		Host.Press(KeyCode.F); Host.Run(0.5f);
		Assert.Equal(0, cannon.PowerBarMat.width);
		Host.Release(KeyCode.F); Host.Step();
		Assert.Equal(4f, GameObject.Find("Langridge(Clone)").rigidbody2D.velocity.x, 3);
		Tap(KeyCode.F);
		Assert.Equal(1, Count("Langridge(Clone)"));
		Host.Run(1f); Tap(KeyCode.F);
		Assert.Equal(2, Count("Langridge(Clone)"));
	}

	/// <summary>
	/// A tap fires at speed 0.5. Holding fills to MaxPower 3 after 1.5 s and fires by itself at
	/// speed 3, so two balls are spent (5 to 3).
	/// </summary>
	[Fact]
	public void TapFiresAtHalfPowerAndAFullChargeFiresByItself()
	{
		Siege("Small"); PD.CannonBalls = 5; Host.Run(5.1f);
		Tap(KeyCode.Space); Host.Run(1f);
		Host.Press(KeyCode.Space); Host.Run(2f);
		var v = Object.FindObjectsOfType(typeof(Rigidbody2D)).Where(b => b.name == "Cannonball(Clone)").Select(b => ((Rigidbody2D)b).velocity.x).ToList();
		Assert.Equal(0.5f, v[0], 3);
		Assert.Equal(3f, v[1], 3);
		Assert.Equal(3, PD.CannonBalls);
	}

	/// <summary>
	/// Alpha3 is ignored while slot 3 is locked (Unlock1 0), so slot 1 stays selected. A cluster
	/// fires one ball that becomes three within 0.15 s and costs one. Once Unlock1 is 1, slot 3 can
	/// be picked. A click with nothing hovered changes nothing, while a click on hovered slot 6
	/// picks MagnetBall.
	/// </summary>
	[Fact]
	public void KeysAndHoveredClicksSelectSlotsAndClustersFireThree()
	{
		Siege("Small"); PD.ClusterBalls = 5; Host.Run(5.1f);
		Tap(KeyCode.Alpha3);
		Assert.Equal("ItemSlot1", cannon.SelectedBallPane.name);
		Tap(KeyCode.Alpha2); Tap(KeyCode.F);
		Assert.Equal(1, Count("CannonballCluster(Clone)"));
		Host.Run(0.15f);
		Assert.Equal(3, Count("CannonballCluster(Clone)"));
		Assert.Equal(4, PD.ClusterBalls);
		PD.Unlock1 = 1; Tap(KeyCode.Alpha3);
		Assert.Equal("ItemSlot3", cannon.SelectedBallPane.name);
		Press();
		Assert.Equal("ItemSlot3", cannon.SelectedBallPane.name);
		Host.MouseEnter(GameObject.Find("ItemSlot6")); Host.MouseDown(); Host.Step();
		Assert.Equal("MagnetBall", cannon.NextCannonball.name);
	}

	/// <summary>
	/// Tab raises the shield for 2 s. A Tab at 3.5 s is ignored, but one at 4.1 s works again.
	/// BecomeSlowed cuts charging: a 1 s charge reaches width 30–31 while slowed and 41–42 once the
	/// five seconds have passed.
	/// </summary>
	[Fact]
	public void TabShieldsForTwoSecondsAndAcidSlowsChargingForFive()
	{
		Siege("Small"); PD.CannonBalls = 5; Host.Run(5.1f);
		var shield = GameObject.Find("Cannon_Shield").GetComponent<Animator>();
		Tap(KeyCode.Tab); Host.Run(1.9f);
		Assert.True(shield.GetBool("Enable"));
		Host.Run(1.6f); Tap(KeyCode.Tab);
		Assert.False(shield.GetBool("Enable"));
		Host.Run(0.6f); Tap(KeyCode.Tab);
		Assert.True(shield.GetBool("Enable"));
		cannon.BecomeSlowed();
		Host.Press(KeyCode.F); Host.Run(1f);
		Assert.InRange(cannon.PowerBarMat.width, 30, 31);
		Host.Release(KeyCode.F); Host.Run(5f);
		Host.Press(KeyCode.F); Host.Run(1f);
		Assert.InRange(cannon.PowerBarMat.width, 41, 42);
	}

	/// <summary>
	/// Level with no maps and no size is enough for cannon hits. A hit at speed 2 costs nothing; at
	/// 3 it costs 2 s and shows a TimeText under "Camera". The same arrow hitting twice costs only
	/// once (48 to 46).
	/// </summary>
	[Fact]
	public void HitsOnTheCannonCostTwoSecondsAndAnArrowOnlyOnce()
	{
		Level(); Host.Step(); clock.CurrentTime = 50;
		Hit(cannon.gameObject, 2);
		Assert.Equal(50, clock.CurrentTime);
		Hit(cannon.gameObject, 3);
		Assert.Equal(48, clock.CurrentTime);
		Assert.Equal("Camera", GameObject.Find("TimeText(Clone)").transform.parent.name);
		var arrow = new GameObject("Arrow", typeof(Rigidbody2D), typeof(ArrowGuidance));
		Hit(cannon.gameObject, 3, arrow); Hit(cannon.gameObject, 3, arrow);
		Assert.Equal(46, clock.CurrentTime);
	}

	/// <summary>
	/// Breaking every crate ends the siege with 12 meat and 12 gold. The wrap-up shows with Finish
	/// disabled, the clock stops, the cannon freezes, the powers panel is removed and the streak
	/// goal goes from 2 to 1.
	/// </summary>
	[Fact]
	public void BreakingTheLastCrateWinsTheSiege()
	{
		Siege("Small");
		Host.Run(5.1f);
		foreach (ResourceBlock c in Object.FindObjectsOfType(typeof(ResourceBlock))) Break(c.gameObject);
		Assert.Equal(0, PD.CratesLeft);
		Assert.Equal(new[] { 12, 12 }, new[] { PD.MeatDuringBattle, PD.GoldDuringBattle });
		Assert.NotNull(GameObject.Find("Panel_BattleWrapUp"));
		Assert.False(GameObject.Find("Finish").GetComponent<UIImageButton>().isEnabled);
		Assert.False(clock.IsInvoking("CountDown"));
		Assert.True(cannon.Frozen);
		Assert.Null(GameObject.Find("Panel_Powers"));
		Assert.Equal(1, tasks.WinStreakAmount);
		NoScriptErrors();
	}

	[Fact]
	public void CrateTakesThreeHardHitsAndPaysSharesScaledByDifficulty()
	{
		Siege("Small"); PD.DifficultyMultiplier = 1.5f;
		// The prefab is changed before the first frame, so the crates the build makes carry amount
		// 10 with ore added.
		var prefab = agent.Crate.GetComponent<ResourceBlock>(); prefab.ResourceAmount = 10; prefab.ContainsOre = true;
		Host.Run(0.2f);
		var crate = Crate(); var bar = crate.MyHealthBar.GetComponent<SpriteRenderer>();
		// Speed 4 leaves the bar empty. Of the two hits at 5 landing together only one counts
		// (Damaged1), each later hit after 0.2 s advances the damage, and the fourth counted hit
		// breaks the crate.
		Hit(crate.gameObject, 4);
		Assert.Null(bar.sprite);
		Hit(crate.gameObject, 5); Hit(crate.gameObject, 5);
		Assert.Same(crate.Damaged1, bar.sprite);
		Host.Run(0.2f); Hit(crate.gameObject, 5);
		Assert.Same(crate.Damaged2, bar.sprite);
		Host.Run(0.2f); Hit(crate.gameObject, 5); Host.Run(0.6f);
		// 10 over three kinds is 3, times 1.5 is 4; one pickup more is thrown than is counted.
		Assert.Equal(new[] { 4, 4, 4, 0 }, new[] { PD.MeatDuringBattle, PD.OreDuringBattle, PD.GoldDuringBattle, PD.StoneDuringBattle });
		Assert.Equal(5, Count("MeatItem(Clone)"));
		// Only one crate was broken, so CratesLeft drops by one and no wrap-up appears.
		Assert.Equal(1, PD.CratesLeft);
		Assert.Null(GameObject.Find("Panel_BattleWrapUp"));
	}

	/// <summary>
	/// The last crate wins only while CanStillWin holds. A Large win at difficulty 1 unlocks slots
	/// 1 and 2; at 1.5 it unlocks 3 and 4. Without a win nothing unlocks and no wrap-up shows.
	/// </summary>
	[Theory]
	[InlineData(1f, true, "1100")]
	[InlineData(1.5f, true, "0011")]
	[InlineData(1.5f, false, "0000")]
	public void LastCrateWinsOnlyIfStillWinnableAndLargeUnlocksByDifficulty(float difficulty, bool canWin, string unlocks)
	{
		Siege("Large");
		Host.Run(0.2f);
		// Set after the build so the build's own crate count and defaults do not overwrite them.
		PD.CratesLeft = 1; PD.DifficultyMultiplier = difficulty; PD.CanStillWin = canWin;
		Break(Crate().gameObject);
		Assert.Equal(unlocks, "" + PD.Unlock1 + PD.Unlock2 + PD.Unlock3 + PD.Unlock4);
		Assert.Equal(canWin, GameObject.Find("Panel_BattleWrapUp") != null);
	}

	/// <summary>
	/// One hit at any speed makes the bonus crate throw between 1 and 11 of each of the four
	/// pickups.
	/// </summary>
	[Fact]
	public void BonusCratePaysOneToElevenOfEachPickupWhenHit()
	{
		var bonus = Make<BonusCrate>("Bonus"); bonus.gameObject.AddComponent<AudioSource>(); Fill(bonus);
		Host.Step(); Hit(bonus.gameObject, 1); Host.Run(0.6f);
		foreach (var n in "MeatItem OreItem CoinsItem StoneItem".Split()) Assert.InRange(Count(n + "(Clone)"), 1, 11);
	}

	/// <summary>
	/// On a Medium map the archer starts its throw between 5.9 and 6.1 s, then every 5 s. The
	/// throw's Fire event clears Throw and launches an arrow 0.7 above the archer at speed 1.
	/// </summary>
	[Fact]
	public void ArcherThrowsEveryFiveSecondsAndItsFireEventLaunchesAnArrow()
	{
		Siege("Medium");
		Host.Run(5.9f);
		var archer = GameObject.Find("Archer(Clone)"); var anim = archer.GetComponent<Animator>();
		Assert.False(anim.GetBool("Throw"));
		Host.Run(0.2f);
		Assert.True(anim.GetBool("Throw"));
		archer.SendMessage("Fire"); // the throw animation's event
		Assert.False(anim.GetBool("Throw"));
		var arrow = GameObject.Find("Arrow(Clone)");
		Assert.Equal(archer.transform.position + Vector3.up * 0.7f, arrow.transform.position);
		Assert.Equal(1f, arrow.rigidbody2D.velocity.x, 3);
		Host.Run(5f);
		Assert.True(anim.GetBool("Throw"));
		NoScriptErrors();
	}

	/// <summary>
	/// A hit at 5 leaves an archer alive and one at 5.1 kills it, while an archer on layer 9
	/// survives even 9. A death adds 50 destruction and leaves a DeadArcher.
	/// </summary>
	[Fact]
	public void ArcherDiesToAHitFasterThanFiveUnlessOnLayerNine()
	{
		Level();
		var a = (GameObject)Object.Instantiate(agent.Archer); var b = (GameObject)Object.Instantiate(agent.Archer); b.layer = 9;
		Host.Step();
		Hit(a, 5); Hit(b, 9); Host.Step();
		Assert.True(a != null && b != null);
		Hit(a, 5.1f); Host.Step();
		Assert.True(a == null);
		Assert.Equal(50, PD.DestructionDuringBattle);
		Assert.Equal(1, Count("DeadArcher(Clone)"));
	}

	/// <summary>
	/// Each arrow turns to follow its velocity; a hit marks it Dead so it stops turning. After four
	/// seconds arrow 0 is about 130 degrees from the upward pose while arrow 1 is about 30. Arrow 2
	/// mirrors arrow 1 downward.
	/// </summary>
	[Fact]
	public void ArrowTurnsWithVelocityForThreeSecondsAndDiesOnFirstHit()
	{
		var arrows = new[] { 5f, 5f, -5f }.Select(y => { var g = new GameObject("Arrow", typeof(Rigidbody2D), typeof(ArrowGuidance)); g.rigidbody2D.velocity = new Vector2(1, y); return g.transform; }).ToArray();
		Host.Run(1f);
		Hit(arrows[0].gameObject, 1);
		Assert.True(arrows[0].GetComponent<ArrowGuidance>().Dead);
		Host.Run(3f);
		Quaternion up = Quaternion.Euler(0, 180, 90), down = Quaternion.Euler(0, 180, -90);
		Assert.InRange(Quaternion.Angle(arrows[0].rotation, up), 129f, 131f);
		Assert.InRange(Quaternion.Angle(arrows[1].rotation, up), 29f, 31f);
		Assert.InRange(Quaternion.Angle(arrows[2].rotation, down), 29f, 31f);
	}

	/// <summary>
	/// A hit at 2 makes no sound. A hit at 3 plays one of the clips at volume 1 on a Sound copy,
	/// which is gone within 0.1 s after the clip ends. MakeCustomNoise uses the given clip and
	/// applies its number as both volume and minDistance.
	/// </summary>
	[Fact]
	public void HardHitOrCustomNoisePlaysOnASoundThatRemovesItself()
	{
		var s = Make<ImpactSounds>("Brick"); s.LooseSound = Sound(); s.PossibleAudioEffects = new[] { Clip(0.5f), Clip(0.3f) };
		Host.Step();
		Hit(s.gameObject, 2);
		Assert.Equal(0, Count("Sound(Clone)"));
		Hit(s.gameObject, 3);
		var a = GameObject.Find("Sound(Clone)").audio;
		Assert.True(a.isPlaying && a.volume == 1);
		Assert.Contains(a.clip, s.PossibleAudioEffects);
		Host.Run(a.clip.length - 0.05f);
		Assert.Equal(1, Count("Sound(Clone)"));
		Host.Run(0.1f);
		Assert.Equal(0, Count("Sound(Clone)"));
		s.MakeCustomNoise(s.PossibleAudioEffects[1], 5);
		a = GameObject.Find("Sound(Clone)").audio;
		Assert.Same(s.PossibleAudioEffects[1], a.clip);
		Assert.Equal(new[] { 5f, 5f }, new[] { a.volume, a.minDistance });
		NoScriptErrors();
	}
}
