/*
 * Exercises the multiplayer flow: joining or hosting from the menu, the betting handshake between
 * server and client, cannon aiming and firing, brick damage and scoring, and the end and reset of
 * a round. Host plays the other peer. It records every RPC, network instantiation and destruction
 * the local side sends in Host.Outbox, and delivers incoming RPCs to the god object's or a
 * component's NetworkView. Battlefield, Cannon and BrickPrefab build the scene pieces that the
 * spawner, cannon and bricks look up by name. Each test drives time with Host.Run while checking
 * labels, ProfileData coins and the Outbox.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

public class NetworkTests : GameTest
{
	/// <summary>
	/// Listens on port 35000 for two connections. Client connects to that port and has Host answer
	/// as the server.
	/// </summary>
	static void Server() => Network.InitializeServer(2, 35000, false);
	static void Client() { Network.Connect("127.0.0.1", 35000); Host.ConnectPeer(); }
	/// <summary>
	/// Turns each Outbox entry into its RPC name, "new " plus the instantiated object's name, or
	/// "destroy " plus the destroyed one's, so tests can compare whole send sequences.
	/// </summary>
	static string[] Sent() => Host.Outbox.Select(m => m.method ?? (m.args != null ? "new " + ((Object)m.args[0]).name : "destroy " + m.destroyed.name)).ToArray();
	/// <summary>
	/// Returns the first argument of the latest send of that RPC.
	/// </summary>
	static object Arg(string method) => Host.Outbox.Last(m => m.method == method).args[0];
	static void Rpc(string method, params object[] args) => Host.DeliverRpc(GameObject.Find("1NetworkGodObject").networkView, method, args);
	static void Click(string method) => GameObject.Find("1NetworkGodObject").SendMessage(method);
	static GameObject Viewed(string name) => Prefab(name, typeof(NetworkView));
	static bool Active(string name) => GameObject.Find(name) != null;
	static bool Shown(string panel) => GameObject.Find(panel).GetComponent<UIPanel>().enabled;
	static bool On(string button) => GameObject.Find(button).GetComponent<UIButton>().isEnabled;
	static void Transition() { var t = Make<TransitionFade>("Transition"); t.LoadLevelAfterFadeout = true; t.gameObject.AddComponent<MeshRenderer>(); }

	static MenuController Menu()
	{
		Label("Label_Play"); Make<GUIFunctions>("Button_Play"); Make<UIInput>("Input").text = "127.0.0.1"; Transition();
		var m = Make<MenuController>("MenuController"); Host.Step(); return m;
	}

	NetworkBattleSpawner Battlefield()
	{
		foreach (string n in "Bet1 Bet2 MapSize_Text MapName_Text Winnings_Text ServerBet_Text ClientBet_Text".Split(' ')) Label(n);
		foreach (string n in "Panel_Scores Panel_WaitingForPlayer Panel_Disconnect".Split(' ')) Make<UIPanel>(n);
		foreach (string n in "ScoreboardServer ScoreboardClient".Split(' ')) Child(GameObject.Find("Panel_Scores"), n).AddComponent<UILabel>();
		GameObject bets = Make<UIPanel>("Panel_Betting").gameObject;
		foreach (string n in "Button_Increase Button_Decrease Button_Lock".Split(' ')) Child(bets, n).AddComponent<UIButton>();
		Child(bets, "AvailableGold").AddComponent<UILabel>();
		Child(Make<UIPanel>("Panel_Winnings").gameObject, "Winnings_Label").AddComponent<UILabel>();
		Transition();
		// The god object carries the spawner, the editor manager and the NetworkView that Rpc and
		// Click address by this exact name.
		var s = new GameObject("1NetworkGodObject", typeof(NetworkView), typeof(NetworkBattleSpawner), typeof(NetworkEditorManager)).GetComponent<NetworkBattleSpawner>();
		s.ServerCheckmark = new GameObject("ServerCheck"); s.ClientCheckmark = new GameObject("ClientCheck");
		s.Cannon = Viewed("Cannon"); s.Cannon_Green = Viewed("Cannon_Green"); s.CannonFireSmoke = Viewed("Smoke");
		s.GetComponent<NetworkEditorManager>().Block = Viewed("Block");
		Host.Step(); return s;
	}

	// A round under way: the build phase has shown the scores.
	NetworkBattleSpawner Round() { var s = Battlefield(); s.ScorePanel.SetActive(true); return s; }

	/// <summary>
	/// Cached, so every Brick call in a test uses one prefab. xUnit makes a new test class instance
	/// per test, so each test builds its own.
	/// </summary>
	GameObject brick;
	GameObject BrickPrefab()
	{
		if (brick != null) return brick;
		new GameObject("Main Camera").AddComponent<CameraShake>();
		brick = Prefab("Brick", typeof(NetworkView), typeof(NetworkBrick), typeof(Rigidbody), typeof(MeshRenderer), typeof(BoxCollider));
		brick.transform.localScale = Vector3.one * 0.5f; brick.rigidbody.isKinematic = true;
		var b = brick.GetComponent<NetworkBrick>();
		// 90 health and a damage threshold of 1 set the numbers the hit tests trace.
		b.BrickHealth = 90; b.DamageThreshold = 1; b.StrengthOfConnectionsToMe = 3; b.MyDefenseType = "Stone";
		b.CrackedMaterial1 = new Material((Shader)null); b.CrackedMaterial2 = new Material((Shader)null);
		b.FloatingNumber = Prefab("Number", typeof(TextMesh), typeof(FloatingNumbers));
		b.ShatteredReplacement = Prefab("Shards"); Child(b.ShatteredReplacement, "Shard").AddComponent<Rigidbody>();
		return brick;
	}
	/// <summary>
	/// Bricks go into network group 25 or 26, the two groups the round end later removes.
	/// </summary>
	GameObject Brick(int group, float x, float y) => (GameObject)Network.Instantiate(BrickPrefab(), new Vector3(x, y, 0), Quaternion.identity, group);
	static GameObject Ball(float toStone = 2f)
	{
		var b = new GameObject("Ball", typeof(Rigidbody), typeof(SphereCollider));
		b.transform.position = new Vector3(0, 50, 0);
		// A ball with toStone of zero gets no DamageTypes at all.
		if (toStone > 0) b.AddComponent<DamageTypes>().DamageToStone = toStone;
		return b;
	}
	static void Hit(GameObject brick, GameObject ball, float impulse) => Host.Collide(ball, brick, new Vector3(0, -impulse, 0));
	static int Health(GameObject brick) => brick.GetComponent<NetworkBrick>().BrickHealth;
	/// <summary>
	/// Writes each floating number as text/fontSize, with c added for a crit, so size and crit show
	/// in one string.
	/// </summary>
	static string Numbers() => string.Join(" ", Object.FindObjectsOfType(typeof(FloatingNumbers)).Cast<FloatingNumbers>().Select(f => f.GetComponent<TextMesh>().text + "/" + f.GetComponent<TextMesh>().fontSize + (f.HitWasCrit ? "c" : "")));

	NetworkCannon Cannon(bool mine = true)
	{
		new GameObject("Sparks"); Make<Rotator>("BigGear"); Make<Rotator>("LittleGear"); Label("AngleText"); Make<AudioSource>("CannonStand"); new GameObject("Main Camera");
		var p = Prefab("Cannon", typeof(NetworkView), typeof(NetworkCannon), typeof(AudioSource), typeof(MeshRenderer), typeof(Animation));
		var c = p.GetComponent<NetworkCannon>();
		c.MaxPower = 3; c.ChargeSpeed = 2; c.TimeBetweenFires = 1; c.PowerBarMat = new Material((Shader)null); c.FuseNoise = AudioClip.Create("Fuse", 1);
		c.NetworkCannonball = Viewed("Ball"); c.NetworkCannonball.AddComponent<Rigidbody>(); c.FiringSmoke = Prefab("FireSmoke"); c.FiringFire = Prefab("Fire");
		Quaternion aim = Quaternion.Euler(0, 0, 315);
		// A cannon of our own spawns through Network.Instantiate on the left at -4.5. Otherwise
		// Host instantiates it for the peer on the right at 4.5. Both start aimed at 315 degrees.
		GameObject go = mine ? (GameObject)Network.Instantiate(p, new Vector3(-4.5f, 0, 0), aim, 0) : Host.PeerInstantiate(p, new Vector3(4.5f, 0, 0), aim, 0);
		Host.Step(); return go.GetComponent<NetworkCannon>();
	}
	static float Gear(string name) => GameObject.Find(name).GetComponent<Rotator>().RotateSpeedMultiplier;
	static float Aim(NetworkCannon c) => c.transform.eulerAngles.z;
	/// <summary>
	/// Velocities of every network-instantiated cannonball, in send order.
	/// </summary>
	static Vector3[] Shots() => Host.Outbox.Where(m => m.instantiated?.name == "Ball(Clone)").Select(m => m.instantiated.rigidbody.velocity).ToArray();
	static double[] Speeds() => Shots().Select(v => Math.Round(v.magnitude, 2)).ToArray();
	static void Tap(KeyCode k) { Host.Press(k); Host.Step(); Host.Release(k); Host.Step(); }

	[Fact]
	public void JoiningTheTypedAddressLeadsToTheBattle()
	{
		Menu().SendMessage("JoinMP");
		// JoinMP connects to the address typed in Input on port 35000, and the battle loads once
		// the peer answers.
		Assert.Equal("127.0.0.1:35000", Network.connectedAddress + ":" + Network.player.port);
		Host.ConnectPeer(); Host.Step();
		Assert.Equal("BattlefieldMultiplayer", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void AJoinBlocksBothFor5sThenLogsAFailure()
	{
		// Console output is captured to count failure messages, then restored in finally so later
		// tests write normally.
		TextWriter console = Console.Out, log = new StringWriter();
		Console.SetOut(log);
		try
		{
			var m = Menu();
			m.SendMessage("JoinMP");
			Host.DisconnectPeer();
			// While the first attempt is pending, a second join and a host request leave the peer
			// disconnected. The failure message appears once, only after more than 4.9 s, and
			// hosting then works.
			m.SendMessage("JoinMP"); m.SendMessage("HostMP");
			Assert.Equal(NetworkPeerType.Disconnected, Network.peerType);
			Host.Run(4.9f);
			Assert.DoesNotContain("Connection failed", log.ToString());
			Host.Run(5f);
			Assert.Single(log.ToString().Split("Connection failed. Make sure the IP is correct").Skip(1));
			m.SendMessage("HostMP");
			Assert.True(Network.isServer && Network.player.port == 35000);
			Host.Step();
			Assert.Equal("BattlefieldMultiplayer", Application.loadedLevelName);
		}
		finally { Console.SetOut(console); }
	}

	[Fact]
	public void PlayersMeetBetForACappedPotAndBuild()
	{
		ProfileData.TotalCoins = 100;
		Server(); var s = Battlefield();
		Assert.Equal("Your Bet", Text("Bet1"));
		// Nothing is sent for the first 2.9 s after the client arrives. By 3.1 s the server has
		// spawned its cannon at -4.5 and its smoke, and told the client to spawn its own.
		Host.ConnectPeer(); Host.Run(2.9f);
		Assert.Empty(Sent());
		Host.Run(0.2f);
		Assert.Equal(new[] { "new Cannon", "new Smoke", "SpawnClientCannon" }, Sent());
		Assert.Equal(new Vector3(-4.5f, 0, 0), Host.Outbox[0].instantiated.transform.position);
		Rpc("HideWaitingPanel");
		Assert.False(Active("Panel_WaitingForPlayer"));
		Assert.Equal("Available Gold: 100", Text("AvailableGold"));
		// One raise adds 5 gold.
		Click("IncreaseBet");
		Assert.Equal("5", Text("ServerBet_Text"));
		// The client's bet of int.MaxValue plus the server's 5 would overflow; the pot stays at
		// int.MaxValue.
		Rpc("SetClientBet", int.MaxValue); Rpc("LockClientForServer"); Rpc("ClientSetReady");
		Click("LockBet");
		Assert.Equal("Playing for 2147483647 Gold", Text("Winnings_Text"));
		Assert.Equal(int.MaxValue, Arg("UpdateClientWinnings"));
		Assert.False(s.BettingPanel.activeSelf || s.BettingPanel.GetComponentsInChildren<UIButton>(true)[0].isEnabled);
		// Locking takes the 5 bet from the 100 coins and disables the betting panel.
		Assert.Equal(95, ProfileData.TotalCoins);
		Host.Run(2f);
		// Two seconds later the build phase begins. 0.1 s after that, 36 blocks exist, half of
		// them in group 25 on the left.
		Assert.Equal("Build Phase|30 Seconds To Build", Text("MapName_Text") + "|" + Text("MapSize_Text"));
		Assert.True(Active("ScoreboardServer") && Active("ScoreboardClient"));
		Host.Run(0.1f);
		Assert.Equal(36, s.AllBlocks.Count);
		Assert.Equal(18, s.AllBlocks.Count(b => b.networkView.group == 25 && b.transform.position.x < 0));
		NoScriptErrors();
	}

	[Fact]
	public void BetsKeepWithinGoldAndZeroAndUnlockBoth()
	{
		ProfileData.TotalCoins = 30;
		Server(); var s = Battlefield();
		Rpc("HideWaitingPanel"); Click("LockBet");
		// Shifted steps are 25, and the first raise after locking only unlocks the bet and tells
		// the client. Unshifted steps are 5. Neither passes the 30 gold held or goes below 0.
		Host.Press(KeyCode.LeftShift);
		Click("IncreaseBet");
		Assert.False(s.ServerCheckmark.activeSelf);
		Assert.True(On("Button_Lock"));
		Assert.Equal("UnlockBet", Sent().Last());
		Click("IncreaseBet");
		Assert.Equal("25", Text("ServerBet_Text"));
		Host.Release(KeyCode.LeftShift);
		Click("IncreaseBet"); Click("IncreaseBet");
		Assert.Equal("30", Text("ServerBet_Text"));
		Host.Press(KeyCode.LeftShift);
		Click("DecreaseBet");
		Assert.Equal("5", Text("ServerBet_Text"));
		Click("DecreaseBet");
		Assert.Equal(0, Arg("ShowClientServerBet"));
		// A negative client bet is clamped to 0. With both bets at zero the round is for fun and
		// no coins are taken.
		Rpc("SetClientBet", -5);
		Assert.Equal(0, s.ClientBet);
		Rpc("ClientSetReady"); Click("LockBet");
		Assert.Equal("Playing for fun", Text("Winnings_Text"));
		Assert.Equal(30, ProfileData.TotalCoins);
		NoScriptErrors();
	}

	[Fact]
	public void TheClientSideOfMeetingBettingAndPay()
	{
		ProfileData.TotalCoins = 100;
		// On a client the waiting panel is hidden at once, and the player's label is Bet2.
		Client(); Battlefield();
		Assert.False(Active("Panel_WaitingForPlayer"));
		Assert.Equal("Your Bet", Text("Bet2"));
		Rpc("EnableBetWindow"); Rpc("UnlockBet");
		Click("IncreaseBet"); Click("LockBet");
		// The client sends, in order: hide the waiting panel, its bet of 5, unlock, and the two
		// ready messages.
		Assert.Equal(new[] { "HideWaitingPanel", "SetClientBet", "UnlockBet", "LockClientForServer", "ClientSetReady" }, Sent());
		Assert.Equal(5, Arg("SetClientBet"));
		Rpc("UpdateClientWinnings", 12); Rpc("DisableBetButtons");
		Assert.Equal("Playing for 12 Gold", Text("Winnings_Text"));
		Assert.Equal(95, ProfileData.TotalCoins);
		Rpc("SpawnClientCannon");
		var green = GameObject.Find("Cannon_Green(Clone)").transform;
		// The green cannon spawns at x 4.5 turned 180 degrees about y. The check folds that angle
		// into the z of one vector.
		Assert.Equal(new Vector3(4.5f, 0, 180), green.position + Vector3.forward * green.eulerAngles.y);
		Assert.Equal(4.5f, GameObject.Find("Smoke(Clone)").transform.position.x);
		new GameObject("OrangeCrystal");
		Rpc("FinishRound", "green"); Rpc("AwardClientCoins", 15);
		Assert.Equal("Green Wins!", Text("Winnings_Label"));
		// After paying the 5 bet, an award of 15 takes 95 to 110. The crystal is left in place on
		// the client.
		Assert.Equal(110, ProfileData.TotalCoins);
		Assert.True(Active("OrangeCrystal"));
		// QuitMP disconnects and returns to MainMenu.
		Click("QuitMP"); Host.Step();
		Assert.False(Network.isClient);
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void TheCannonTurnsChargesAndFires()
	{
		Server(); var c = Cannon();
		// Holding A turns the barrel up from 315 at roughly 35 degrees a second, reaching 329
		// after 0.4 s, and spins BigGear at 2.
		Host.Press(KeyCode.A); Host.Run(0.4f);
		Assert.Equal(329f, Aim(c), 1);
		Assert.Equal(2f, Gear("BigGear"));
		Host.Release(KeyCode.A);
		// F charges at ChargeSpeed 2, so 0.5 s gives power 1. The test expects 20 units of speed
		// along the barrel per unit of power.
		Host.Press(KeyCode.F); Host.Run(0.5f);
		Assert.True(Active("Sparks"));
		Assert.Equal("59", Text("AngleText"));
		Host.Release(KeyCode.F); Host.Step();
		Assert.False(Active("Sparks"));
		Assert.Equal(20f, Vector3.Dot(Shots().Single(), c.transform.up), 1);
		NoScriptErrors();
	}

	[Fact]
	public void TheBarrelStopsAt350And270ShiftIsSlower()
	{
		Server(); var c = Cannon();
		Host.Press(KeyCode.A); Host.Run(2f);
		// Turning stops at 350, with LittleGear still. With shift held, D turns about 9.4 degrees
		// a second and BigGear runs at -1. Without shift it reaches the 270 limit.
		Assert.InRange(Aim(c), 350f, 350.6f);
		Assert.Equal(0f, Gear("LittleGear"));
		Host.Release(KeyCode.A);
		Host.Press(KeyCode.LeftShift); Host.Press(KeyCode.D); Host.Run(1f);
		Assert.Equal(340.6f, Aim(c), 1);
		Assert.Equal(-1f, Gear("BigGear"));
		Host.Release(KeyCode.LeftShift); Host.Run(3f);
		Assert.InRange(Aim(c), 269.4f, 270f);
	}

	[Fact]
	public void AFullChargeFiresOnceATapFiresHalfPower()
	{
		Server(); Cannon();
		// A 3 s hold reaches MaxPower 3 but fires nothing until release, giving 60. The following
		// quick tap fires at the 0.5 minimum, giving 10.
		Host.Press(KeyCode.F); Host.Run(3f);
		Tap(KeyCode.F); Tap(KeyCode.F);
		Assert.Equal(new[] { 60.0, 10.0 }, Speeds());
	}

	[Fact]
	public void FrozenIgnoresKeysAClientSendsItsShot()
	{
		Client(); var c = Cannon();
		// A frozen cannon ignores turning and charging. Once unfrozen, a client's tap sends its
		// power of 0.5 to the server through SpawnNetShot instead of spawning a ball itself.
		Host.DeliverRpc(c.networkView, "SetFrozen", true);
		Host.Press(KeyCode.A); Host.Press(KeyCode.F); Host.Run(0.5f);
		Host.Release(KeyCode.A); Host.Release(KeyCode.F); Host.Step();
		Assert.Equal(315f, Aim(c), 2);
		Assert.False(Active("Sparks"));
		Host.DeliverRpc(c.networkView, "SetFrozen", false);
		Tap(KeyCode.F);
		Assert.Equal(0.5f, Arg("SpawnNetShot"));
		Assert.Empty(Shots());
	}

	[Fact]
	public void TheServerChecksTheClientsShotPower()
	{
		Server(); var theirs = Cannon(false);
		// A key press does not turn the peer's cannon. Of the peer's requested powers, NaN becomes
		// 0.5, 100 is held to MaxPower 3, 0.1 is raised to 0.5 and 2 passes, giving speeds 10, 60,
		// 10 and 40.
		Host.Press(KeyCode.D); Host.Run(0.2f);
		Assert.Equal(315f, Aim(theirs), 2);
		foreach (float power in new[] { float.NaN, 100f, 0.1f, 2f }) Host.DeliverRpc(theirs.networkView, "SpawnNetShot", power);
		Assert.Equal(new[] { 10.0, 60, 10, 40 }, Speeds());
		NoScriptErrors();
	}

	[Fact]
	public void HitsDamageScoreAndShowNumbers()
	{
		Server(); var s = Round();
		GameObject b = Brick(26, 3, 0.1f), ball = Ball();
		var nb = b.GetComponent<NetworkBrick>();
		// Hits count only after this wait, as the early hit in the next test shows. Seed fixes the
		// random draws, so this hit is no crit.
		Host.Run(0.8f); Host.Seed(1);
		// Impulse 20 with DamageToStone 2 takes 40 from 90, leaving 50 and scoring 10 for the
		// server. The number shows -40 at font size 20.
		Hit(b, ball, 20);
		Assert.Equal(50, nb.BrickHealth);
		Assert.Equal("10", Text("ScoreboardServer"));
		Assert.Equal(40, Arg("ShowDamageForClient"));
		Assert.Equal("-40/20", Numbers());
		Assert.Same(nb.CrackedMaterial1, b.renderer.sharedMaterial);
		Transform number = ((FloatingNumbers)Object.FindObjectOfType(typeof(FloatingNumbers))).transform;
		float y = number.position.y;
		Host.Run(0.2f);
		Assert.True(number.position.y > y);
		// Impulse 30 breaks the brick. Points reach 10 + 15 + 50, the score and fragment messages
		// go out before the destroy, and shards replace the brick next frame.
		Hit(b, ball, 30);
		Assert.Same(nb.CrackedMaterial2, b.renderer.sharedMaterial);
		Assert.Equal(10 + 15 + 50, s.ServerPoints);
		Assert.Equal(new[] { "UpdateScoreText", "MakeFragmentsForClient", "destroy Brick(Clone)" }, Sent()[^3..]);
		Host.Step();
		Assert.True(b == null && Active("Shards(Clone)"));
		// The floating numbers are gone after 1.1 s.
		Host.Run(1.1f);
		Assert.Equal("", Numbers());
		NoScriptErrors();
	}

	[Fact]
	public void WhichHitsDamageAndACritShowsHereOnly()
	{
		Server(); var s = Round();
		GameObject b = Brick(25, -3, 0.1f), plain = Ball(0), typed = Ball();
		// Before the wait this hit does nothing. After it, 0.25 is below threshold, and only one
		// of the two quick 5 hits counts, leaving 85.
		Hit(b, plain, 5);
		Host.Run(0.8f); Host.Seed(1);
		Hit(b, plain, 0.25f); Hit(b, plain, 5); Hit(b, plain, 5);
		Assert.Equal(85, Health(b));
		Host.Run(0.2f);
		// The 1-impulse hit adds no number. With Seed 37 the typed ball's hit is a crit, shown
		// here as -30! while the client is sent 20 without the crit. Hits on this group-25 brick
		// score for the client.
		Hit(b, plain, 1);
		Host.Run(0.2f); Host.Seed(37);
		Hit(b, typed, 10);
		Assert.Equal("-5/2 -30!/45c", Numbers());
		Assert.Equal(20, Arg("ShowDamageForClient"));
		Assert.Equal(6, s.ClientPoints);
		Host.Run(0.2f);
		b.GetComponent<NetworkBrick>().MyDefenseType = "Glass";
		Hit(b, typed, 5);
		Assert.Equal(55, Health(b));
		NoScriptErrors();
	}

	[Fact]
	public void HeatBurnsABrickAndAcidRaisesItsCritChance()
	{
		Server(); Round();
		var nb = BrickPrefab().GetComponent<NetworkBrick>();
		// Gives the shared prefab fire and acid effects and a hit sound, so heat and acid hits
		// have something to spawn and play.
		nb.FireFX = Prefab("Fire"); nb.AcidFX = Prefab("AcidFX", typeof(ParticleSystem)); nb.FireHitSound = AudioClip.Create("burn", 1);
		nb.gameObject.AddComponent<ImpactSounds>().LooseSound = Prefab("Sound", typeof(AudioSource), typeof(DecayAndDisappear));
		GameObject hot = Brick(26, 3, 0.1f), sour = Brick(26, -3, 0.1f), heat = Ball(0), acid = Ball(0), plain = Ball(0);
		heat.name = "HeatBall"; acid.name = "AcidBall";
		Host.Run(0.8f); Host.Seed(5);
		// Balls are recognised by name. HeatBall sets its brick on fire, burning it from 90 to 82
		// over about two seconds before the fire goes out. AcidBall leaves acid effects that clear
		// within three more seconds.
		Hit(hot, heat, 0.5f); Hit(sour, acid, 0.5f);
		Assert.NotNull(hot.transform.Find("Fire(Clone)"));
		Host.Run(2.1f);
		Assert.Equal(82, Health(hot));
		Assert.Null(GameObject.Find("Fire(Clone)"));
		int crits = 0;
		// Each of 40 plain hits on the acid brick counts its crit numbers, then destroys all
		// numbers so the next hit is read alone. Between 6 and 20 crits are accepted.
		for (int i = 0; i < 40; i++) { Hit(sour, plain, 2); crits += Numbers().Split(' ').Count(n => n.EndsWith("c")); Host.Run(0.15f); foreach (FloatingNumbers f in Object.FindObjectsOfType(typeof(FloatingNumbers))) Object.Destroy(f.gameObject); Host.Step(); }
		Assert.InRange(crits, 6, 20);
		Host.Run(3f);
		Assert.Null(GameObject.Find("AcidFX(Clone)"));
		NoScriptErrors();
	}

	[Fact]
	public void TheOtherSidesBrickOnlyShows()
	{
		Client(); Round();
		// A brick owned by the peer takes no damage from a local hit and sends nothing. Its damage
		// number, shards and score come only from the server's RPCs.
		GameObject b = Host.PeerInstantiate(BrickPrefab(), new Vector3(3, 0.1f, 0), Quaternion.identity, 26);
		Host.Run(0.8f);
		Hit(b, Ball(), 20);
		Assert.Equal(90, Health(b));
		Assert.Equal(new[] { "HideWaitingPanel" }, Sent());
		Host.DeliverRpc(b.networkView, "ShowDamageForClient", 40);
		Host.DeliverRpc(b.networkView, "MakeFragmentsForClient", b.transform.position);
		Rpc("UpdateScoreText", 10, 0);
		Assert.Equal("-40/20", Numbers());
		Assert.True(Active("Shards(Clone)"));
		Assert.Equal("10", Text("ScoreboardServer"));
		NoScriptErrors();
	}

	[Fact]
	public void TheFirstTo1500FinishesOnce()
	{
		ProfileData.TotalCoins = 100;
		Server(); var s = Round();
		Rpc("HideWaitingPanel"); Rpc("SetClientBet", 10); Rpc("ClientSetReady"); Click("LockBet");
		GameObject theirs = Brick(26, 3, 0.1f), ours = Brick(25, -3, 0.1f), ball = Ball(1);
		Host.Run(0.8f);
		// Both sides are close to 1500. The server's hit passes it first and ends the round, so
		// the client's later hit scores nothing and FinishRound is sent once. The server wins the
		// client's bet of 10.
		s.ServerPoints = 1440; s.ClientPoints = 1490;
		Hit(theirs, ball, 90); Hit(ours, ball, 95);
		Assert.Equal("Orange Wins!", Text("Winnings_Label"));
		Assert.Single(Sent(), "FinishRound");
		Assert.Equal(new[] { 1512, 1490 }, new[] { s.ServerPoints, s.ClientPoints });
		Assert.Equal(110, ProfileData.TotalCoins);
		NoScriptErrors();
	}

	[Fact]
	public void BricksFallWithoutSupport()
	{
		Server(); Round();
		// The two bricks at x 3 form a column and stay kinematic, as does ground. alone, at height
		// 0.75 with nothing under it, falls. A hit frees low, and 0.2 s later high, which rests on
		// it, falls too.
		GameObject low = Brick(26, 3, 0.25f), high = Brick(26, 3, 0.75f), alone = Brick(26, 5, 0.75f), ground = Brick(26, 7, 0.1f);
		Host.Run(1.5f);
		Assert.True(low.rigidbody.isKinematic && high.rigidbody.isKinematic && ground.rigidbody.isKinematic);
		Assert.False(alone.rigidbody.isKinematic);
		Hit(low, Ball(0), 8);
		Assert.False(low.rigidbody.isKinematic);
		Host.Run(0.2f);
		Assert.False(high.rigidbody.isKinematic);
		NoScriptErrors();
	}

	[Fact]
	public void TheRoundEndsPaysAndResets()
	{
		ProfileData.TotalCoins = 100;
		Server(); var s = Battlefield();
		// Uses the brick prefab as the level's block, so the first built block can be hit.
		s.GetComponent<NetworkEditorManager>().Block = BrickPrefab();
		new GameObject("OrangeCrystal"); new GameObject("GreenCrystal");
		Host.ConnectPeer();
		Rpc("HideWaitingPanel"); Click("IncreaseBet"); Rpc("SetClientBet", 10); Rpc("ClientSetReady"); Click("LockBet");
		Host.Run(3.2f);
		// One point short of 1500, a hit on the first block makes green win, and the client is
		// awarded the pot of 5 and 10, which is 15.
		s.ClientPoints = 1499;
		Hit(s.AllBlocks[0], Ball(), 4);
		Assert.Equal("Green Wins!", Text("Winnings_Label"));
		Assert.True(Shown("Panel_Winnings"));
		Assert.Equal(15, Arg("AwardClientCoins"));
		// By the next frame every block and both crystals are gone, and RPC groups 25 and 26 have
		// been removed.
		Host.Step();
		Assert.All(s.AllBlocks, b => Assert.True(b == null));
		Assert.False(Active("OrangeCrystal") || Active("GreenCrystal"));
		Assert.Equal(new[] { 25, 26 }, Network.removedRpcGroups.Distinct());
		// Five seconds on, the round resets: labels are cleared, bets are 0, the score panel is
		// hidden, the buttons are back on and the server's 95 coins are shown.
		Host.Run(5f);
		Assert.Equal("Available Gold: 95", Text("AvailableGold"));
		Assert.Equal("|||0|0", string.Join("|", "Winnings_Text MapName_Text MapSize_Text ServerBet_Text ClientBet_Text".Split(' ').Select(Text)));
		Assert.Equal("0", s.ScorePanel.transform.Find("ScoreboardClient").GetComponent<UILabel>().text);
		Assert.False(s.ScorePanel.activeSelf);
		Assert.False(Shown("Panel_Winnings"));
		Assert.True(On("Button_Lock") && On("Button_Increase"));
		NoScriptErrors();
	}

	[Fact]
	public void LeavingAndReturningToTheMenu()
	{
		Server(); var s = Battlefield();
		Host.ConnectPeer(); Rpc("HideWaitingPanel");
		GameObject theirs = Host.PeerInstantiate(s.Cannon_Green, new Vector3(4.5f, 0, 0), Quaternion.identity, 0);
		// The peer leaving removes its cannon and shows the disconnect panel. It also hides
		// betting and waiting, stops the server and turns off background running.
		Host.DisconnectPeer(); Host.Step();
		Assert.True(theirs == null && Active("Panel_Disconnect"));
		Assert.False(Active("Panel_Betting") || Active("Panel_WaitingForPlayer") || Application.runInBackground || Network.isServer);
		Click("ReturnToMenu"); Host.Step();
		Assert.Equal("MainMenu", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void TheDummyFollowsAndGoes()
	{
		var target = new GameObject("Ball");
		target.transform.position = new Vector3(4, 0, 0); target.transform.localScale = Vector3.one * 2;
		var dummy = Make<NetworkDummyFollower>("Dummy"); dummy.ObjectToFollow = target;
		// After two steps the dummy sits at x 1.75 with the target's scale. Once the target is
		// destroyed, the dummy destroys itself.
		Host.Step(); Host.Step();
		Assert.Equal(new Vector3(1.75f, 0, 0), dummy.transform.position);
		Assert.Equal(Vector3.one * 2, dummy.transform.localScale);
		Object.Destroy(target);
		Host.Step(); Host.Step();
		Assert.True(dummy == null);
	}
}
