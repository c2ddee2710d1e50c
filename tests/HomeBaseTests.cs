/*
 * Drives the home-base shop, vault, grinder, juju pot, crop plant, farm path and slot machine
 * against ProfileData totals, building each scene by hand from GameTest helpers. Helpers such as
 * Workshop, Gallery, BuyButton, Pot and Slots wire the public fields a component needs, call
 * Host.Step so its start-up code runs, and return it. Tests then send the component's messages or
 * simulated input and check ProfileData, label text and counts of spawned clones. Give, Have and
 * Spent share the coin, ore and stone totals, so purchase tests fund exactly eleven units and
 * expect all three to end at zero.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;
using P = ProfileData;

public class HomeBaseTests : GameTest
{
	/// <summary>
	/// Sets all three purchase resources at once. Tests fund eleven times a price, so a shifted buy
	/// of ten plus one single buy uses everything and any further buy must fail.
	/// </summary>
	static void Give(int c, int o, int s) { P.TotalCoins = c; P.TotalOre = o; P.TotalStone = s; }
	static int[] Have() { return new[] { P.TotalCoins, P.TotalOre, P.TotalStone }; }
	static void Spent() { Assert.Equal(new[] { 0, 0, 0 }, Have()); }
	const string Coin = "Coin(Clone)";
	/// <summary>
	/// Counts scene objects by exact name. Instantiated prefabs carry a "(Clone)" suffix, which is
	/// why Coin includes it.
	/// </summary>
	static int Count(string n) { return UnityEngine.Object.FindObjectsOfType(typeof(Transform)).Count(t => t.name == n); }
	static Material Mat() { return new Material((Shader)null); }
	/// <summary>
	/// Holds left shift only around the action, so that call is the ten-unit buy and later calls in
	/// the same test are unshifted again.
	/// </summary>
	static void Shift(Action a) { Host.Press(KeyCode.LeftShift); a(); Host.Release(KeyCode.LeftShift); }
	static void Hover(Component c, bool on) { c.SendMessage("OnHover", on); }
	/// <summary>
	/// Builds an object whose ImpactSounds already has a loose-sound prefab, one clip and a
	/// renderer, then adds T beside it, for components that play those sounds.
	/// </summary>
	static T Noisy<T>(string n) where T : Component
	{
		var s = Make<ImpactSounds>(n);
		s.LooseSound = Prefab("Noise", typeof(AudioSource), typeof(DecayAndDisappear));
		s.PossibleAudioEffects = new[] { AudioClip.Create("snap", 1) };
		s.gameObject.AddComponent<MeshRenderer>();
		return s.gameObject.AddComponent<T>();
	}
	/// <summary>
	/// Fills every public UIImageButton field by reflection with a fresh button named after the
	/// field, so tests can read isEnabled on each one.
	/// </summary>
	static void Buttons(object o)
	{
		foreach (var f in o.GetType().GetFields()) if (f.FieldType == typeof(UIImageButton)) f.SetValue(o, Make<UIImageButton>(f.Name));
	}
	/// <summary>
	/// Builds the tooltip hierarchy of three text labels and a background, found by these names.
	/// </summary>
	static void Tooltip()
	{
		var t = new GameObject("Tooltip");
		foreach (string n in new[] { "Primary", "Secondary", "Descriptive" }) Child(t, n + "ToolText").AddComponent<UILabel>();
		Child(t, "TooltipBG");
	}

	/// <summary>
	/// Creates the six ammo count labels before the workshop and gives each public field its own
	/// collider and sprite. The Step lets the workshop fill in counts and lock states.
	/// </summary>
	WorkshopClick Workshop()
	{
		for (int i = 1; i <= 6; i++) Label("Text_CB" + i);
		var w = Make<WorkshopClick>("Workshop");
		foreach (var f in typeof(WorkshopClick).GetFields()) f.SetValue(w, new GameObject(f.Name, typeof(BoxCollider), typeof(UISprite)).GetComponent<UISprite>());
		Host.Step();
		return w;
	}

	[Fact]
	public void WorkshopSellsAmmo()
	{
		// With Unlock2 set, the test expects CB3 to be dark and unclickable and CB4 to be white
		// and clickable.
		P.CannonBalls = 3; P.Unlock2 = 1; Give(11, 0, 0);
		var w = Workshop();
		Assert.Equal("3", Text("Text_CB1"));
		Assert.True(w.CB3.color == Color.black && !w.CB3.collider.enabled);
		Assert.True(w.CB4.color == Color.white && w.CB4.collider.enabled);
		w.BuyAmmo1();
		// Right shift counts as shift too. 3 balls plus 1 plus 10 makes 14, and the 11 coins drop
		// by 1 and then 10 to 0.
		Host.Press(KeyCode.RightShift);
		w.BuyAmmo1();
		Assert.Equal("14", Text("Text_CB1"));
		Assert.Equal(0, P.TotalCoins);
		NoScriptErrors();
	}

	[Theory]
	[InlineData(1, 1, 0, 0, "CannonBalls")]
	[InlineData(2, 1, 1, 0, "ClusterBalls")]
	[InlineData(3, 1, 1, 1, "SpikeBalls")]
	[InlineData(4, 2, 1, 1, "MagmaBalls")]
	[InlineData(5, 2, 1, 2, "AcidSludgeBalls")]
	[InlineData(6, 4, 1, 1, "MagnetBalls")]
	public void BallTypesSellOneOrTenAtTheirPrice(int n, int c, int o, int s, string stock)
	{
		var w = Workshop();
		// BuyButton ids run one below the BuyAmmo numbers. The button is hovered, so Press buys
		// through it.
		BuyButton(n - 1, c, o, s);
		Give(11 * c, 11 * o, 11 * s);
		// The shifted buy takes ten and the next takes the eleventh. The third finds nothing left
		// and buys nothing, so the label reads 11 and Spent holds.
		Shift(() => w.SendMessage("BuyAmmo" + n));
		w.SendMessage("BuyAmmo" + n); w.SendMessage("BuyAmmo" + n);
		Assert.Equal("11", Text("Text_CB" + n));
		Spent();
		Give(11 * c, 11 * o, 11 * s);
		// The hovered shop button repeats the same eleven through Press, so the ProfileData stock
		// named by the theory doubles to 22.
		Shift(Press); Press(); Press();
		Assert.Equal(22, (int)typeof(P).GetField(stock).GetValue(null));
		Spent();
	}

	[Fact]
	public void ShortOfAnyResourceBuysNothing()
	{
		var w = Workshop();
		BuyButton(2, 1, 1, 1);
		// Each triple lacks exactly one resource. Neither the workshop nor the shop button, single
		// or shifted, may buy while any one is missing.
		foreach (var r in new[] { new[] { 1, 1, 0 }, new[] { 1, 0, 1 }, new[] { 0, 1, 1 } })
		{
			Give(r[0], r[1], r[2]); w.BuyAmmo3(); Press();
			Give(r[0] * 10, r[1] * 10, r[2] * 10); Shift(w.BuyAmmo3); Shift(Press);
			Assert.Equal(0, P.SpikeBalls);
		}
	}

	GameObject lockTex;
	/// <summary>
	/// The panel and lock texture are created before the Step that starts the handler. Every public
	/// field starting with Gallery gets a prefab of its own name, which is why selecting Magmaball
	/// spawns GalleryMagmaBall(Clone).
	/// </summary>
	GUI_WorkshopHandler Gallery()
	{
		new GameObject("Panel_Workshop");
		lockTex = new GameObject("Texture_Locked");
		foreach (string n in Costs) Label("Label_" + n);
		var g = Make<GUI_WorkshopHandler>("Gallery");
		g.TrophyStand = new GameObject("Stand");
		g.DescriptionLabel = Label("About").gameObject;
		foreach (var f in typeof(GUI_WorkshopHandler).GetFields()) if (f.Name.StartsWith("Gallery")) f.SetValue(g, Prefab(f.Name));
		Host.Step();
		return g;
	}
	/// <summary>
	/// Order matters. Shown joins these labels as gold, ore, stone and owned, and the gallery tests
	/// split the result by position.
	/// </summary>
	static string[] Costs = { "GoldCost", "OreCost", "StoneCost", "OwnedItems" };
	static string Shown() { return string.Join(" ", Costs.Select(n => Text("Label_" + n))); }

	[Fact]
	public void GallerySellsTheSelectedItem()
	{
		P.MagmaBalls = 4; P.Unlock2 = 1; Give(25, 12, 10);
		var g = Gallery();
		var panel = GameObject.Find("Panel_Workshop").transform;
		// The closed panel sits at x -5 and opens to 0. Calling Enable twice must not move it
		// further.
		Assert.Equal(-5f, panel.position.x);
		g.Enable(); g.Enable();
		Assert.Equal(0f, panel.position.x);
		g.SendMessage("Select_Magmaball"); Host.Step();
		Assert.Equal("GalleryMagmaBall(Clone)", g.TrophyStand.transform.Cast<Transform>().Single().name);
		Assert.StartsWith("Magma Shot", Text("About"));
		// Magma shot costs 10 gold, 5 ore and 10 stone, with 4 owned. Buying one from 25, 12 and
		// 10 leaves 15, 7 and 0.
		Assert.Equal("10 5 10 4", Shown());
		g.SendMessage("OnPurchase");
		Assert.Equal("5", Text("Label_OwnedItems"));
		Assert.Equal(new[] { 15, 7, 0 }, Have());
		g.SendMessage("OnCloseBox"); g.Disable();
		Assert.Equal(-5f, panel.position.x);
		g.Enable();
		// After closing and reopening, the labels no longer show the magma item but read 2 1 0 0.
		Assert.Equal("2 1 0 0", Shown());
		NoScriptErrors();
	}

	[Theory]
	[InlineData("Cannonball", 0)]
	[InlineData("Clusterball", 0)]
	[InlineData("Explosiveball", 1)]
	[InlineData("Magmaball", 2)]
	[InlineData("Acidball", 3)]
	[InlineData("Magnetball", 4)]
	public void GalleryItemsSellAtShownCostsOnceUnlocked(string item, int unlock)
	{
		var g = Gallery();
		Action buy = () => g.SendMessage("OnPurchase");
		g.SendMessage("Select_" + item);
		// Costs are read back from the labels, so the test checks that the gallery charges what it
		// shows.
		var c = Shown().Split(' ').Select(int.Parse).ToArray();
		Give(11 * c[0], 11 * c[1], 11 * c[2]);
		// A locked item shows the lock texture, and its first buy must take nothing: the final
		// count of 11 together with Spent leaves no room for an extra purchase.
		Assert.Equal(unlock > 0, lockTex.activeSelf);
		buy();
		if (unlock > 0)
		{
			// Sets the matching UnlockN flag by reflection and reselects the item so the lock
			// texture is refreshed.
			typeof(P).GetField("Unlock" + unlock).SetValue(null, 1);
			g.SendMessage("Select_" + item);
			Assert.False(lockTex.activeSelf);
			buy();
		}
		// The shifted buy adds ten to the one already bought. The last buy finds all resources
		// spent and adds nothing.
		Shift(buy); buy();
		Assert.Equal("11", Text("Label_OwnedItems"));
		Spent();
	}

	static string[] Signs = { "SellIcon_Gold_Text", "SellIcon_Ore_Text", "SellIcon_Stone_Text", "BuyDescripText" };
	static string Sign() { return string.Join(" ", Signs.Select(n => GameObject.Find(n).GetComponent<TextMesh>().text)); }
	/// <summary>
	/// Creates the four sign TextMeshes and prices the button, then enters it with the mouse so
	/// that Press and the sign both refer to this button.
	/// </summary>
	CannonBuyButton BuyButton(int id, int c, int o, int s)
	{
		foreach (string n in Signs) Make<TextMesh>(n);
		var b = Make<CannonBuyButton>("Buy");
		b.ItemID = id; b.GoldPrice = c; b.OrePrice = o; b.StonePrice = s; b.Description = "Hot";
		Host.Step();
		Host.MouseEnter(b.gameObject);
		return b;
	}

	[Fact]
	public void ShopButtonSellsWhileHovered()
	{
		Give(40, 12, 40);
		var b = BuyButton(3, 2, 1, 3);
		// The sign reads gold, ore, stone and description. After the mouse leaves, all four are
		// blank and join as three spaces.
		Assert.Equal("2 1 3 Hot", Sign());
		// Id 3 stocks magma balls. One plus ten makes 11, costing 22 gold, 11 ore and 33 stone
		// from 40, 12 and 40, which leaves 18, 1 and 7. The Press after leaving must buy nothing.
		Press(); Shift(Press);
		Assert.Equal(11, P.MagmaBalls);
		Host.MouseExit(b.gameObject);
		Assert.Equal("   ", Sign());
		Press();
		Assert.Equal(new[] { 18, 1, 7 }, Have());
		NoScriptErrors();
	}

	VaultEntry Entry()
	{
		var e = Make<VaultEntry>("VaultEntry");
		Buttons(e);
		e.VaultLabel = Label("VaultTotal");
		return e;
	}

	[Fact]
	public void VaultStoresAndPoursCoins()
	{
		P.TotalCoins = 42; P.VaultCoins = 5;
		// The settings manager is disabled and kept across loads. The fade loads its level once it
		// has faded out, which is how GoDown reaches the Vault.
		var s = Make<SaveLoadSettings>("SettingsManager"); s.enabled = false; UnityEngine.Object.DontDestroyOnLoad(s);
		var f = Make<TransitionFade>("Transition"); f.FadeSpeed = 10; f.LoadLevelAfterFadeout = true;
		f.gameObject.AddComponent<MeshRenderer>().material.SetColor("_TintColor", Color.clear);
		// A GameObject named ProfileData must exist. The next test shows that without it the entry
		// neither shows a total nor tracks coins.
		new GameObject("ProfileData");
		var e = Entry();
		// The vault label shows VaultCoins, and AddTen moves ten into it: 5 becomes 15.
		Host.Run(.2f);
		Assert.Equal("5", e.VaultLabel.text);
		e.AddTen();
		Assert.Equal("15", e.VaultLabel.text);
		VaultExit x = null;
		// LevelLoader builds the Vault scene when that level loads, so the pile, total label,
		// tooltip and exit exist in it. Any other level loads empty.
		Host.LevelLoader = n =>
		{
			if (n != "Vault") return;
			Label("Total").gameObject.AddComponent<VaultLabel>();
			Make<CoinPile>("Pile").CoinDrops = Prefab("Coin", typeof(SpriteRenderer));
			Tooltip();
			x = Make<VaultExit>("Exit");
			x.GlowTex = Mat(); x.GlowTex_Selected = Mat();
			x.Glows = new[] { new GameObject("Glow", typeof(MeshRenderer)) };
		};
		e.GoDown(); Host.Run(.2f);
		Assert.Equal("Vault", Application.loadedLevelName);
		Assert.Equal("15", Text("Total"));
		// Coins pour one per frame: one Step adds one, and after half a second all 15 vault coins
		// lie in the scene.
		int k = Count(Coin);
		Host.Step();
		Assert.Equal(k + 1, Count(Coin));
		Host.Run(.5f);
		Assert.Equal(15, Count(Coin));
		// GameObject.Find skips inactive objects, so null here only shows that the tooltip is not
		// active.
		Assert.Null(GameObject.Find("Tooltip"));
		// A hover that ends before the press must not leave. Only a press while hovered, with the
		// selected glow showing, returns to HomeBase.
		Hover(x, true); Hover(x, false);
		Press(); Host.Run(.2f);
		Hover(x, true);
		Assert.Same(x.GlowTex_Selected, x.Glows[0].renderer.material);
		Press(); Host.Run(.2f);
		Assert.Equal("HomeBase", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void VaultButtonsFollowCoinsOnceProfileExists()
	{
		var e = Entry();
		// Without a ProfileData object, the buttons stay enabled and the label stays empty even
		// after the entry has run.
		Host.Run(.3f);
		Assert.True(e.PlusOne.isEnabled);
		Assert.Equal("", e.VaultLabel.text);
		new GameObject("ProfileData"); P.TotalCoins = 111;
		Host.Run(.15f);
		// With 111 coins, AddHundred leaves 11, AddTen leaves 1 and AddOne leaves 0. A second
		// AddOne at 0 changes nothing. Each button is enabled only while the coins cover its
		// amount.
		var left = new[] { 111, 11, 1, 0, 0 };
		var adds = new[] { "", "AddHundred", "AddTen", "AddOne", "AddOne" };
		for (int i = 0; i < 5; i++)
		{
			if (i > 0) e.SendMessage(adds[i]);
			Host.Step();
			int c = P.TotalCoins;
			Assert.Equal(left[i], c);
			Assert.Equal(new[] { c >= 1, c >= 10, c >= 100 }, new[] { e.PlusOne, e.PlusTen, e.PlusHundred }.Select(b => b.isEnabled));
		}
		// All 111 moved coins, 100 + 10 + 1, are now in the vault.
		Assert.Equal("111", e.VaultLabel.text);
	}

	[Fact]
	public void LargeVaultsPourPiecesAddingUpToTheTotal()
	{
		P.VaultCoins = 9000;
		var p = Make<CoinPile>("Pile");
		// Piece values are 300, 100, 50, 25 and 1, in this order. Every kind must appear, and the
		// weighted counts must total exactly 9000.
		var names = new[] { "Diamonds", "Emeralds", "Crowns", "Chalices", "CoinDrops" };
		foreach (string n in names) typeof(CoinPile).GetField(n).SetValue(p, Prefab(n, typeof(SpriteRenderer)));
		Host.Run(30f);
		var k = names.Select(n => Count(n + "(Clone)")).ToArray();
		Assert.DoesNotContain(0, k);
		Assert.Equal(9000, k[0] * 300 + k[1] * 100 + k[2] * 50 + k[3] * 25 + k[4]);
	}

	HornGrinder Grinder()
	{
		Tooltip();
		// The grinder needs renderer, audio and tooltip components on its own object. Hovering
		// lights the button and fills the tooltip text.
		var g = new GameObject("Grinder", typeof(MeshRenderer), typeof(AudioSource), typeof(HornGrinder), typeof(TooltipShower)).GetComponent<HornGrinder>();
		g.LitButton = Mat();
		g.Coins = Prefab("Coin", typeof(Rigidbody));
		g.CoinParticle = new GameObject("Sparkle", typeof(ParticleSystem), typeof(AudioSource));
		g.Particles = new GameObject("Dust", typeof(ParticleSystem));
		g.GrinderBox = new GameObject("Box", typeof(Animation));
		Host.Step();
		return g;
	}

	[Fact]
	public void GrinderTurnsStoneIntoCoins()
	{
		Give(0, 0, 300);
		var g = Grinder();
		Hover(g, true);
		Assert.Same(g.LitButton, g.renderer.material);
		Assert.Equal("Efficiency: 20%", Text("SecondaryToolText"));
		Host.MouseDown();
		// Held for 16 seconds at 0.05 s frames, all 300 stone is ground. At 20% efficiency about
		// 60 coins are expected, so the test allows 40 to 80, one spawned coin per coin counted.
		Host.Run(16f, .05f);
		Assert.Equal(0, P.TotalStone);
		Assert.InRange(P.TotalCoins, 40, 80);
		Assert.Equal(P.TotalCoins, Count(Coin));
		NoScriptErrors();
	}

	[Fact]
	public void GrindingStopsOnReleaseOrLeave()
	{
		// GrinderChance 0 keeps any coin from appearing, so only stone use is measured. Holding
		// for 0.55 s takes 10, the release stops grinding, and a 0.1 s press cut short by leaving
		// takes just one more.
		P.GrinderChance = 0; Give(0, 0, 50);
		var g = Grinder();
		var unlit = g.renderer.material;
		Hover(g, true);
		Host.MouseDown(); Host.Run(.55f, .05f);
		Assert.Equal(40, P.TotalStone);
		Host.MouseUp(); Host.Run(.5f, .05f);
		Host.MouseDown(); Host.Run(.1f, .05f);
		Hover(g, false); Host.Run(.5f, .05f);
		Assert.Equal(39, P.TotalStone);
		Assert.Equal(0, P.TotalCoins);
		// Leaving also restores the unlit material.
		Assert.Same(unlit, g.renderer.material);
	}

	JujuPot Pot(int points)
	{
		// JujuBowl starts at 5, and each IncreaseJujuPot spends one progress point.
		P.ProgressPoints = points; P.JujuBowl = 5;
		var p = Make<JujuPot>("Pot");
		p.TierBar = Make<UISprite>("Bar"); p.TierBar.height = 0;
		Buttons(p);
		Host.Step(.025f);
		return p;
	}

	[Fact]
	public void JujuPotUnlocksBeasts()
	{
		var p = Pot(1);
		// One increase takes the bowl from 5 to 6, which enables the tier-one beast. The bar then
		// grows one unit per 0.025 s step until it reaches 60.
		Assert.False(p.T1RandomBeast.isEnabled);
		p.IncreaseJujuPot();
		Assert.Equal(0, P.ProgressPoints);
		Assert.True(p.T1RandomBeast.isEnabled);
		int h = p.TierBar.height;
		Host.Step(.025f);
		Assert.Equal(h + 1, p.TierBar.height);
		Host.Run(3f, .025f);
		Assert.Equal(60, p.TierBar.height);
		NoScriptErrors();
	}

	[Fact]
	public void JujuTiersAndBarCap()
	{
		var p = Pot(7);
		// With seven points, the expected bowl value runs from 6 to 12 and then stays there. Tier
		// one unlocks at 6, and the tier-two and tier-three pairs at 8 and 10.
		for (int n = 6; n <= 13; n++)
		{
			p.IncreaseJujuPot();
			int j = P.JujuBowl;
			Assert.Equal(Math.Min(n, 12), j);
			Assert.Equal(new[] { j >= 6, j >= 8, j >= 8, j >= 10, j >= 10 },
				new[] { p.T1RandomBeast, p.T2ExplosiveBeast, p.T2FireBeast, p.T3AcidBeast, p.T3MagnetBeast }.Select(b => b.isEnabled));
		}
		// A bar set above 100 shrinks one unit per step back down to 100.
		p.TierBar.height = 120;
		Host.Step(.025f);
		Assert.Equal(119, p.TierBar.height);
		Host.Run(1f, .025f);
		Assert.Equal(100, p.TierBar.height);
	}

	[Fact]
	public void PlantHarvests()
	{
		P.PlotProgress[4] = 9;
		var patch = Make<CropPatch>("Patch"); patch.PlotNumber = 4;
		var plant = Noisy<Plant>("Plant");
		plant.gameObject.AddComponent<BoxCollider>();
		plant.MyCropPatch = patch.gameObject; plant.SnapNoise = AudioClip.Create("snap", 1);
		Host.Step();
		// A press after the hover has ended must not harvest. A hovered press does: it grants one
		// point, clears plot 4 and disables the collider before the plant is destroyed.
		Hover(plant, true); Hover(plant, false); Press();
		Assert.Equal(0, P.ProgressPoints);
		Hover(plant, true); Press();
		Assert.Equal(1, P.ProgressPoints);
		Assert.Equal(0, P.PlotProgress[4]);
		Assert.True(patch.CanAddMeat);
		Assert.False(plant.collider.enabled);
		Host.Run(.6f);
		// Unity's == reports destroyed objects as null.
		Assert.True(plant == null);
		NoScriptErrors();
	}

	VisitFarm Path(string to, bool farm)
	{
		// Each path gets a target object named after its camera spot, and ToTheFarm and ToHome are
		// set as opposites.
		var v = Noisy<VisitFarm>("To" + to); v.ToTheFarm = farm; v.ToHome = !farm;
		v.HoverSurf = Mat(); v.HoverSound = AudioClip.Create("hum", 1);
		new GameObject(to);
		return v;
	}

	[Fact]
	public void VisitFarmMovesTheCamera()
	{
		var cam = new GameObject("Main Camera").transform;
		var farm = Path("Cam_Farm", true); var home = Path("Cam_Home", false);
		GameObject.Find("Cam_Home").transform.rotation = Quaternion.Euler(0, 90, 0);
		GameObject.Find("Cam_Farm").transform.position = Vector3.one;
		// The mouse is held down from the start. A hover that ended before the step leaves the
		// camera alone, while a hover still active at the step moves it to the farm spot and
		// lights the surface.
		Host.MouseDown(); Host.Step();
		Hover(farm, true); Hover(farm, false); Host.Step();
		Assert.True(cam.position == Vector3.zero);
		Hover(farm, true); Host.Step();
		Assert.True(cam.position == Vector3.one);
		Assert.Same(farm.HoverSurf, farm.renderer.material);
		Hover(farm, false); Hover(home, true); Host.Step();
		// Hovering the home path takes both position and rotation from Cam_Home.
		Assert.True(cam.position == Vector3.zero && cam.rotation == Quaternion.Euler(0, 90, 0));
		NoScriptErrors();
	}

	/// <summary>
	/// Shared by Slots, Hit and the slot tests: the three reel blocks, the stegosaurus object and
	/// the ball used for collisions.
	/// </summary>
	SlotMachine_Blocks[] blocks;
	GameObject steg, ball;
	void Slots()
	{
		var r = new GameObject("ReadyLabel", typeof(Animator), typeof(UILabel));
		var m = Make<SlotMachine>("SlotMachine_Dowel");
		var s = Noisy<Stegosaurus>("Steg");
		s.gameObject.AddComponent<Animator>();
		s.CoinPrefab = Prefab("Coin", typeof(Rigidbody2D)); s.Barfpoint = r;
		m.Stegosaurus = steg = s.gameObject;
		// Four glow sprites, glow0 to glow3, one per face, shared by every block.
		var glows = "0123".Select(i => new Sprite { name = "glow" + i }).ToArray();
		blocks = Enumerable.Range(0, 3).Select(i =>
		{
			var b = Child(m.gameObject, "Block");
			b.AddComponent<Animator>(); b.AddComponent<SpriteRenderer>();
			var sb = b.AddComponent<SlotMachine_Blocks>(); sb.GlowGraphics = glows;
			return sb;
		}).ToArray();
		m.Blocks = blocks.Select(b => b.gameObject).ToArray();
		ball = new GameObject("Ball");
		Host.Step();
	}
	/// <summary>
	/// Sets the face first when one is given, then reports a 2D collision of the ball with block i.
	/// </summary>
	void Hit(int i, int face = -1)
	{
		if (face >= 0) blocks[i].BlockFace = face;
		Host.Collide2D(ball, blocks[i].gameObject, Vector2.one, Vector2.zero);
	}
	bool Barfing { get { return steg.GetComponent<Animator>().GetBool("Barf"); } }
	/// <summary>
	/// Advances just over a second and returns the ready label's text, so successive calls read
	/// each countdown word in turn.
	/// </summary>
	string Said() { Host.Run(1.05f); return Text("ReadyLabel"); }

	[Fact]
	public void SlotMachinePlaysARound()
	{
		Slots();
		Assert.Equal("Ready... Set... Go!", Said() + " " + Said() + " " + Said());
		Assert.All(blocks, b => Assert.True(!b.Locked && b.GetComponent<Animator>().enabled));
		// Faces wrap around: from 2, two NextBlock calls go to 3 and then to 0.
		blocks[0].BlockFace = 2; blocks[0].NextBlock(); blocks[0].NextBlock(); Host.Step();
		Assert.True(blocks[0].BlockFace == 0 && blocks[0].GetComponent<Animator>().GetBool("0"));
		// Three equal faces of 3 light glow3 and start the barf. Each BarfCoins drops two coins,
		// so ten calls give 20 and end the round, after which the countdown restarts.
		for (int i = 0; i < 3; i++) Hit(i, 3);
		Assert.Equal("glow3", blocks[0].GetComponent<SpriteRenderer>().sprite.name);
		Assert.True(Barfing);
		steg.SendMessage("BarfCoins");
		Assert.Equal(2, Count(Coin));
		for (int k = 0; k < 9; k++) steg.SendMessage("BarfCoins");
		Host.Step();
		Assert.Equal(20, Count(Coin));
		Assert.False(Barfing);
		Assert.Equal("Ready...", Said());
		NoScriptErrors();
	}

	[Theory]
	[InlineData(2, 2, 2, 15)]
	[InlineData(1, 1, 1, 10)]
	[InlineData(3, 1, 0, 4)]
	[InlineData(0, 0, 0, 0)]
	public void FacesPayOutOnceAllLocked(int a, int b, int c, int coins)
	{
		// 3.2 s covers the countdown. Hitting block 1 twice must not complete the set; only block
		// 2's hit does.
		Slots(); Host.Run(3.2f);
		Hit(0, a); Hit(1, b); Hit(1);
		Assert.False(Barfing);
		Hit(2, c);
		Assert.Equal(coins > 0, Barfing);
		Assert.Equal(coins > 0 ? "Go!" : "Ready...", Said());
		// Twelve BarfCoins calls are more than any payout here needs, so the coin count shows the
		// payout total: 15 for three 2s, 10 for three 1s, 4 for 3-1-0 and none for zeros. A later
		// hit starts nothing.
		for (int k = 0; k < 12; k++) steg.SendMessage("BarfCoins");
		Host.Step();
		Assert.Equal(coins, Count(Coin));
		Hit(0);
		Assert.False(Barfing);
	}
}
