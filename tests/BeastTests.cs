/*
 * Drives a whole beast battle through its scene objects and checks the outcomes. The constructor
 * creates, by name, every object the tests later find or read: sun, sky, camera, health bar and
 * labels, HUD panels, timer, storm and cannon. Spawn then instantiates a beast of a chosen god
 * kind and steps once. Each test sends messages to the beast or runs time, then checks labels, bar
 * width, sounds heard and clones counted. Host.Seed fixes the random draws, so names, traits and
 * bar widths are exact for each seed.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BeastTests : GameTest
{
	GameObject sound, shield;
	/// <summary>
	/// Four separate clip objects, so Heard can tell roar, rummage and hurl apart. The music clip
	/// also serves as the hurt sound in Spawn.
	/// </summary>
	AudioClip roar = Clip(), rummage = Clip(), hurl = Clip(), music = Clip();
	LightningCreator zeus;
	UISprite bar;
	BattleTimer clock;
	CannonFire cannon;
	/// <summary>
	/// The health label, the buffs label and the health-bar panel. Kill loops until the first goes
	/// inactive, and the death test expects all three hidden.
	/// </summary>
	GameObject[] hud;

	public BeastTests()
	{
		// Set before anything else is built, so every object in the scene is created with a beast
		// fight already chosen.
		ProfileData.NextCombatSize = "Beast";
		sound = Prefab("LooseSound", typeof(AudioSource), typeof(DecayAndDisappear));
		zeus = new GameObject("Zeus", typeof(Animator), typeof(ImpactSounds)).AddComponent<LightningCreator>();
		zeus.GetComponent<ImpactSounds>().LooseSound = sound;
		zeus.LightningObject = Prefab("Bolt");
		zeus.LightningSound = Clip();
		// These objects exist only so the beast's effects have something to change, which tests
		// then read back through GameObject.Find.
		Make<Light>("SunLight"); Make<MeshRenderer>("SkyPlane"); Make<Rotator>("Cosmos"); Make<Animator>("BeastEscapeFlash");
		new GameObject("Main Camera", typeof(AudioSource), typeof(CameraShake)).GetComponent<CameraShake>().ShakeStrength = 1;
		bar = Make<UISprite>("BeastHealthFG");
		hud = new[] { Label("BEAST_HEALTH").gameObject, Label("BEAST_BUFFS").gameObject, new GameObject("Panel_BeastHealthBar") };
		// Tests check which of these panels disappear. Panel_Powers must be gone once a beast
		// arrives, and Panel_BeastFailure must be unfindable until about three seconds after an
		// escape.
		foreach (string n in "Panel_Powers Panel_PowerLabels Panel_PowersDisabled Panel_BattleFail Panel_BeastFailure".Split(' ')) new GameObject(n);
		Child(new GameObject("Panel_BeastVictory"), "BeastSuccessLabel").AddComponent<UILabel>();
		clock = new GameObject("ClockNumbers", typeof(UILabel), typeof(AudioSource)).AddComponent<BattleTimer>();
		// A hundred seconds keeps every test but the escape one, which lowers it to 1, from
		// running out the clock.
		clock.TotalTime = 100;
		new GameObject("Tribe_Cranker", typeof(Animator)); new GameObject("Cannon_AcidFX", typeof(ParticleSystem), typeof(AudioSource));
		var pipe = Child(new GameObject("CannonStand", typeof(Animator)), "Cannon_Pipe");
		cannon = pipe.AddComponent<CannonFire>();
		pipe.AddComponent<MeshRenderer>();
		// One AudioSource serves as both the fuse and the crank noise.
		cannon.FuseNoise = cannon.CrankNoise = pipe.AddComponent<AudioSource>();
		cannon.PowerBarMat = pipe.AddComponent<UISprite>();
		shield = new GameObject("Cannon_Shield");
	}

	static AudioClip Clip() => AudioClip.Create("clip", 99f);
	/// <summary>
	/// Counts live objects by exact name; instantiated copies carry the "(Clone)" suffix.
	/// </summary>
	static int Count(string name) => Object.FindObjectsOfType(typeof(GameObject)).Count(o => o.name == name);
	/// <summary>
	/// Counts AudioSources whose clip is c. A sound is only counted while its source object still
	/// exists.
	/// </summary>
	static int Heard(AudioClip c) => Object.FindObjectsOfType(typeof(AudioSource)).Count(a => ((AudioSource)a).clip == c);
	/// <summary>
	/// Registers a 4×4 texture under Sprites/Beast_&lt;kind&gt; whose first pixel's red channel is
	/// a marker value. Painted reads the first applied pixel of Sprites/Beast, so a palette
	/// registered with 5 reads back as 5 once it is applied.
	/// </summary>
	static void Palette(string kind, float red)
	{
		var t = new Texture2D(4, 4);
		var pixels = new Color[16];
		pixels[0] = new Color(red, 0, 0);
		t.SetPixels(pixels);
		Host.Asset("Sprites/Beast_" + kind, t);
	}
	/// <summary>
	/// Collides a into b with velocity (speed, 0) and a contact point at the origin.
	/// </summary>
	static void Hit(GameObject a, GameObject b, float speed) => Host.Collide2D(a, b, new Vector2(speed, 0), Vector2.zero);
	/// <summary>
	/// True while the cannon's acid effect plays; the tests use this as "the cannon is slowed".
	/// </summary>
	static bool Slowed() => GameObject.Find("Cannon_AcidFX").particleSystem.isPlaying;
	static float Painted() => Resources.Load<Texture2D>("Sprites/Beast").appliedPixels[0].r;

	// god 1 to 4: Explosive, Fire, Acid, Magnet.
	GameObject Spawn(int god = 0)
	{
		// Builds the beast prefab with every reference its script uses. It sets at most one god
		// flag, so god 0 gives the ordinary beast. It places the copy at x 7.5 and steps once, so
		// tests can read its name and buffs right away.
		var p = Prefab("TheBeast", typeof(Animator), typeof(ImpactSounds), typeof(SpriteRenderer), typeof(Beast_Behavior));
		p.GetComponent<ImpactSounds>().LooseSound = sound;
		var b = p.GetComponent<Beast_Behavior>();
		b.ExplosiveGod = god == 1; b.FireGod = god == 2; b.AcidGod = god == 3; b.MagnetGod = god == 4;
		(b.MyFire = Child(p, "Fire")).AddComponent<ParticleSystem>();
		(b.RoarFX = Child(p, "RoarFX")).AddComponent<ParticleSystem>();
		b.Roar1 = roar; b.Rummaging1 = rummage; b.HurlRock1 = hurl; b.Hurt1 = music; b.MyMusic = music;
		b.Boulder = Prefab("Boulder", typeof(Rigidbody2D));
		b.MoltenBoulder = Prefab("Molten");
		b.Garbage = new[] { Prefab("Junk", typeof(Rigidbody2D)) };
		var beast = (GameObject)Object.Instantiate(p, new Vector3(7.5f, 0, 0), Quaternion.identity);
		Host.Step();
		return beast;
	}
	/// <summary>
	/// Sends HurtEffect until the health label's object goes inactive. The loop ends only if death
	/// hides that label.
	/// </summary>
	void Kill(GameObject beast) { while (hud[0].activeSelf) beast.SendMessage("HurtEffect"); }

	/// <summary>
	/// For each fight button, this reloads HomeBase and sends the button's message:
	/// FightRandomBeast for the plain beast, Fight&lt;size&gt; otherwise. It then expects that size
	/// stored in NextCombatSize and the Battlefield level loaded.
	/// </summary>
	[Fact]
	public void FightButtonsSetTheSizeAndFadeToBattle()
	{
		var gui = Child(TutorialTests.Fader(), "Button").AddComponent<GUIFunctions>();
		Host.Step();
		foreach (string size in new[] { "Beast", "FireGod", "AcidGod", "ExplosionGod", "MagnetGod" })
		{
			Host.LoadLevel("HomeBase");
			gui.SendMessage(size == "Beast" ? "FightRandomBeast" : "Fight" + size);
			Host.Step();
			Assert.Equal(size, ProfileData.NextCombatSize);
			Assert.Equal("Battlefield", Application.loadedLevelName);
		}
		NoScriptErrors();
	}

	/// <summary>
	/// With seed 0 the ordinary beast is Blackspitter the Stupid, Tough and Regenerating, with the
	/// bar at its full 130. Its arrival empties JujuBowl from 4 to 0, removes the powers panel,
	/// tints the sun (0.3, 0.3, 0.5), starts the bolts and plays the camera's music.
	/// </summary>
	[Fact]
	public void ABeastArrivesInAStormNamedAndPainted()
	{
		Palette("Normal", 5);
		ProfileData.JujuBowl = 4;
		Host.Seed(0);
		Spawn();
		Assert.True(zeus.ThrowBolts);
		Assert.Equal(new Color(0.3f, 0.3f, 0.5f), GameObject.Find("SunLight").light.color);
		Assert.Equal(1f, GameObject.Find("SkyPlane").renderer.material.GetFloat("_Factor2"));
		Assert.Equal("Blackspitter the Stupid", Text("BEAST_HEALTH"));
		Assert.Equal("Tough Regenerates Fast ", Text("BEAST_BUFFS"));
		Assert.Equal(5, Painted());
		Assert.True(GameObject.Find("Main Camera").audio.isPlaying);
		Assert.Equal(0, ProfileData.JujuBowl);
		Assert.Null(GameObject.Find("Panel_Powers"));
		Assert.Equal(130, bar.width);
		NoScriptErrors();
	}

	[Fact]
	public void NamesTraitsPalettesAndDamageByKind()
	{
		string[] kinds = { "Normal", "Explosion", "Fire", "Acid", "Magnet" };
		for (int k = 0; k < 5; k++) Palette(kinds[k], k + 1);
		// Each case reads "seed god name|buffs|bar width after one hurt". Split(' ', 3) keeps the
		// spaces of the name together in n[2]. One hurt leaves 126 for a Tough beast, 123 with no
		// trait or for any god, and 122 for a Frail one.
		foreach (string s in new[] { "4 0 Fatchunk the Swift|Tough Fast |126", "17 0 Redspitter the Monster|Frail Slow|122", "15 0 Fiercebelch||123",
			"0 1 Genix|Godlike Powers|123", "0 2 Lumamon|Godlike Powers|123", "0 3 Nemmel|Godlike Powers|123", "0 4 Szalec|Godlike Powers|123" })
		{
			string[] c = s.Split('|'), n = c[0].Split(' ', 3);
			Host.Seed(int.Parse(n[0]));
			int god = int.Parse(n[1]);
			GameObject beast = Spawn(god);
			Assert.Equal(n[2], Text("BEAST_HEALTH"));
			Assert.Equal(c[1], Text("BEAST_BUFFS"));
			// Palettes were registered with red k + 1 in the order Normal, Explosion, Fire, Acid,
			// Magnet, the same order as Spawn's god numbers. So god g must pick the palette whose
			// marker is g + 1.
			Assert.Equal(god + 1, Painted());
			beast.SendMessage("HurtEffect");
			Assert.Equal(int.Parse(c[2]), bar.width);
			// Destroyed at once so the next case's lookups cannot reach this beast.
			Object.DestroyImmediate(beast);
		}
	}

	/// <summary>
	/// Cancels the roar and douses the fire first so neither changes health. After one hurt it also
	/// cancels Think, so only regeneration moves the bar: 126 becomes 127 by 2.1 seconds.
	/// </summary>
	[Fact]
	public void ARegeneratingBeastHealsOneEveryTwoSeconds()
	{
		Host.Seed(0);
		GameObject beast = Spawn();
		beast.GetComponent<Beast_Behavior>().CancelInvoke("Roar");
		beast.GetComponent<Beast_Behavior>().MyFire.SetActive(false);
		beast.SendMessage("HurtEffect");
		beast.GetComponent<Beast_Behavior>().CancelInvoke("Think");
		Assert.Equal(126, bar.width);
		Host.Run(2.1f);
		Assert.Equal(127, bar.width);
		NoScriptErrors();
	}

	/// <summary>
	/// Nineteen hurts, then 2.1 seconds of burning, leave width 3. Four more seconds only reach 1,
	/// never 0.
	/// </summary>
	[Fact]
	public void FireBurnsOneASecondButNeverKills()
	{
		Host.Seed(1);
		GameObject beast = Spawn(1);
		for (int i = 0; i < 19; i++) beast.SendMessage("HurtEffect");
		Host.Run(2.1f);
		Assert.Equal(3, bar.width);
		Host.Run(4f);
		Assert.Equal(1, bar.width);
	}

	/// <summary>
	/// Seed 1 gives a roar by about 1 second, a rummage about 2 seconds later and a hurl 2 seconds
	/// after that. The thrown boulder moves left, one hurt leaves 123, and MakeGarbage throws two
	/// pieces of junk at +3.5 and −3.5.
	/// </summary>
	[Fact]
	public void TheBeastRoarsFetchesThrowsAndIsHurt()
	{
		Host.Seed(1);
		GameObject beast = Spawn();
		Host.Run(1.02f);
		Assert.Equal(1, Heard(roar));
		Host.Run(2.1f);
		Assert.Equal(1, Heard(rummage));
		Host.Run(2f);
		Assert.Equal(1, Heard(hurl));
		beast.SendMessage("ThrowBoulder");
		Assert.True(GameObject.Find("Boulder(Clone)").rigidbody2D.velocity.x < 0);
		beast.SendMessage("HurtEffect");
		Assert.Equal(123, bar.width);
		beast.SendMessage("MakeGarbage");
		var junk = Object.FindObjectsOfType(typeof(Rigidbody2D)).Where(o => o.name == "Junk(Clone)").Select(r => ((Rigidbody2D)r).velocity.x).ToArray();
		Assert.Equal(new[] { 3.5f, -3.5f }, junk);
		NoScriptErrors();
	}

	/// <summary>
	/// For the Acid god with seed 2, ten damage followed by the first roar leaves 123. The roar
	/// also douses the fire, starts the cannon's acid effect and moves the camera off the origin,
	/// and a second roar follows by about 3.1 seconds. A Fire god's first roar instead leaves four
	/// molten boulders.
	/// </summary>
	[Fact]
	public void ARoarHealsDousesAndUsesGodPowers()
	{
		Host.Seed(2);
		GameObject beast = Spawn(3);
		beast.SendMessage("ApplyDamage", 10);
		Host.Run(1.02f);
		Host.Step();
		Assert.Equal(123, bar.width);
		Assert.False(beast.GetComponent<Beast_Behavior>().MyFire.activeSelf);
		Assert.True(Slowed());
		Assert.NotEqual(Vector3.zero, GameObject.Find("Main Camera").transform.position);
		Host.Run(2.1f);
		Assert.Equal(2, Heard(roar));
		Object.DestroyImmediate(beast);
		Spawn(2);
		Host.Run(1.02f);
		Assert.Equal(4, Count("Molten(Clone)"));
	}

	/// <summary>
	/// A flinch, the Hurt bool, needs a fetching beast hit by a ball at speed 3. A hit right after
	/// spawning, a Boulder hit or a speed-2 hit leaves it false. After a hurt there is still no
	/// hurl 2.2 seconds later, but a second rummage comes 0.4 seconds after that. A roar ends the
	/// fetch, so a later speed-3 hit does not flinch.
	/// </summary>
	[Fact]
	public void OnlyAFetchingBeastFlinchesAndHurtPauses()
	{
		Host.Seed(1);
		GameObject beast = Spawn(1), ball = new GameObject("Ball");
		Animator anim = beast.GetComponent<Animator>();
		Hit(ball, beast, 3);
		Assert.False(anim.GetBool("Hurt"));
		Host.Run(3.3f);
		Hit(new GameObject("Boulder"), beast, 3);
		Hit(ball, beast, 2);
		Assert.False(anim.GetBool("Hurt"));
		Hit(ball, beast, 3);
		Assert.True(anim.GetBool("Hurt"));
		beast.SendMessage("HurtEffect");
		Host.Step();
		Hit(ball, beast, 3);
		Assert.True(anim.GetBool("Hurt"));
		Host.Run(2.2f);
		Assert.Equal(0, Heard(hurl));
		Assert.Equal(1, Heard(rummage));
		Host.Run(0.4f);
		Assert.Equal(2, Heard(rummage));
		beast.SendMessage("Roar");
		Host.Step();
		Hit(ball, beast, 3);
		Assert.False(anim.GetBool("Hurt"));
	}

	/// <summary>
	/// A kill raises GrinderChance from 50 to 55, hides the HUD, stops the timer's CountDown and
	/// freezes the cannon. The victory panel stays, and no rummage is heard in the next 6 seconds.
	/// </summary>
	[Fact]
	public void AtZeroHealthTheBeastDiesAndTheWinShows()
	{
		ProfileData.GrinderChance = 50;
		Kill(Spawn());
		Assert.All(hud, h => Assert.False(h.activeSelf));
		Assert.False(clock.IsInvoking("CountDown"));
		Assert.True(cannon.Frozen);
		Assert.NotNull(GameObject.Find("Panel_BeastVictory"));
		Assert.Equal(55, ProfileData.GrinderChance);
		Host.Run(6f);
		Assert.Equal(0, Heard(rummage));
		NoScriptErrors();
	}

	/// <summary>
	/// Each kind is killed twice. The first kill pays nothing, and for a god kind its text names a
	/// Shot at the Workshop. The second pays 500 gold. GrinderChance starts at 72 and is 75 after
	/// every kill, so the raise stops at 75. The HUD is reactivated each round, as Kill waits for
	/// it to hide.
	/// </summary>
	[Fact]
	public void RewardsUnlockShotsOrRaiseGrinderThenPay()
	{
		ProfileData.GrinderChance = 72;
		for (int god = 0; god <= 4; god++)
			for (int kill = 0; kill < 2; kill++)
			{
				int coins = ProfileData.TotalCoins;
				GameObject beast = Spawn(god);
				Kill(beast);
				Assert.Equal(coins + 500 * kill, ProfileData.TotalCoins);
				Assert.Contains(kill == 1 ? "500 gold" : god > 0 ? "Shot at the Workshop" : "", Text("BeastSuccessLabel"));
				Assert.Equal(75, ProfileData.GrinderChance);
				foreach (GameObject h in hud) h.SetActive(true);
				Object.DestroyImmediate(beast);
			}
	}

	/// <summary>
	/// With a 1-second clock, by 5.1 seconds the bolts stop, the cannon freezes and the escape
	/// flash fires. The beast's sprite is hidden 0.2 seconds later. The failure panel is first
	/// found between 8.1 and 8.3 seconds.
	/// </summary>
	[Fact]
	public void WhenTimeRunsOutTheBeastEscapes()
	{
		clock.TotalTime = 1;
		GameObject beast = Spawn();
		Host.Run(5.1f);
		Assert.False(zeus.ThrowBolts);
		Assert.True(cannon.Frozen);
		Assert.Contains("Flash", GameObject.Find("BeastEscapeFlash").GetComponent<Animator>().triggers);
		Host.Run(0.2f);
		Assert.False(beast.GetComponent<SpriteRenderer>().enabled);
		Host.Run(2.8f);
		Assert.Null(GameObject.Find("Panel_BeastFailure"));
		Host.Run(0.2f);
		Assert.NotNull(GameObject.Find("Panel_BeastFailure"));
		NoScriptErrors();
	}

	Boulder_Behavior Boulder(float x)
	{
		// A boulder at (x, 0) with chunk and blast prefabs, used for the cannon and shield hits.
		var b = Make<Boulder_Behavior>("Boulder");
		b.transform.position = new Vector3(x, 0, 0);
		b.BoulderChunks = Prefab("Chunks"); b.ExplodeFX = Prefab("Blast");
		return b;
	}

	/// <summary>
	/// Speed 9 against the shield leaves the rock, while 9.1 destroys it and leaves one Chunks
	/// copy. Assert.True(rock) relies on a destroyed Unity object comparing false.
	/// </summary>
	[Fact]
	public void ABoulderShattersAboveNine()
	{
		Boulder_Behavior rock = Boulder(5);
		Host.Step();
		Hit(rock.gameObject, shield, 9);
		Host.Step();
		Assert.True(rock);
		Hit(rock.gameObject, shield, 9.1f);
		Host.Step();
		Assert.False(rock);
		Assert.Equal(1, Count("Chunks(Clone)"));
		NoScriptErrors();
	}

	/// <summary>
	/// Cases are (boulder x, shield x-scale, cannon hit expected). Only a boulder at 2.4 with the
	/// shield shrunk to 0.05 hits the stand; at 2.6, or with a full shield, it does not. Each
	/// explosive boulder lasts past 2.9 seconds and is gone by 3.1. The Hit flag clears within 0.2
	/// seconds. An acid boulder slows the cannon only when it hits the cannon, not the shield.
	/// </summary>
	[Fact]
	public void ExplosiveBouldersHitANearBareCannonAcidSlows()
	{
		Animator stand = GameObject.Find("CannonStand").GetComponent<Animator>();
		foreach (var c in new[] { (2.6f, 0.05f, false), (2.4f, 1f, false), (2.4f, 0.05f, true) })
		{
			shield.transform.localScale = new Vector3(c.Item2, 1, 1);
			Boulder_Behavior b = Boulder(c.Item1);
			b.IsExplosive = true;
			Host.Step();
			Hit(b.gameObject, shield, 20);
			Host.Run(2.9f);
			Assert.True(b);
			Host.Run(0.2f);
			Assert.False(b);
			Assert.Equal(c.Item3, stand.GetBool("Hit"));
		}
		Host.Run(0.2f);
		Assert.False(stand.GetBool("Hit"));
		Boulder_Behavior acid = Boulder(5);
		acid.AcidBall = true;
		Hit(acid.gameObject, shield, 1);
		Assert.False(Slowed());
		Hit(acid.gameObject, cannon.gameObject, 1);
		Assert.True(Slowed());
		NoScriptErrors();
	}

	/// <summary>
	/// At 100% chance no bolt exists at 5 seconds and one does at 5.1, at height 7.2 and a
	/// whole-number x. A round at 0% adds none, and with ThrowBolts off even 100% adds none, so the
	/// count stays 1.
	/// </summary>
	[Fact]
	public void TheStormStrikesEveryFiveSecondsByChance()
	{
		zeus.ThrowBolts = true;
		zeus.StrikeChance = 100;
		Host.Run(5f);
		Assert.Equal(0, Count("Bolt(Clone)"));
		Host.Run(0.1f);
		Vector3 bolt = GameObject.Find("Bolt(Clone)").transform.position;
		Assert.Equal(7.2f, bolt.y);
		Assert.Equal(bolt.x, Mathf.Round(bolt.x));
		Assert.Contains("Flash", zeus.GetComponent<Animator>().triggers);
		zeus.StrikeChance = 0;
		Host.Run(5f);
		zeus.StrikeChance = 100;
		zeus.ThrowBolts = false;
		Host.Run(5f);
		Assert.Equal(1, Count("Bolt(Clone)"));
		NoScriptErrors();
	}

	/// <summary>
	/// The trailing meter starts at 130 while the bar drops to 126. The meter reads 127 after 0.2
	/// seconds and 126 after 0.6, stepping down to the bar rather than jumping.
	/// </summary>
	[Fact]
	public void TheMeterTrailsTheHealthBar()
	{
		var meter = new GameObject("BeastHealthBG", typeof(UISprite)).AddComponent<BeastMeterAnimate>();
		UISprite trail = meter.GetComponent<UISprite>();
		trail.width = 130;
		meter.HealthBar = bar.gameObject;
		Spawn().SendMessage("HurtEffect");
		Assert.Equal(126, bar.width);
		Host.Run(0.2f);
		Assert.Equal(127, trail.width);
		Host.Run(0.4f);
		Assert.Equal(126, trail.width);
		NoScriptErrors();
	}
}
