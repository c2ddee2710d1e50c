/*
 * Tests that drive the tutorial scenes through a simulated host. Each test loads a level and
 * builds the objects the TutorialText component works with. It then advances simulated time with
 * Host.Run or Host.Step and checks the dialogue text, the cannon's freeze state, spawned objects
 * and which level is loaded. Tutor must run before the said, enemy and cannon fields are read;
 * Field calls Tutor and then sets cannon.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class TutorialTests : GameTest
{
	/// <summary>
	/// Both are set by Tutor: said is the player's text pane and enemy is the pane under
	/// Panel_TutKnightSpeech.
	/// </summary>
	UILabel said, enemy;
	CannonFire cannon;

	/// <summary>
	/// Returns a transition object with LoadLevelAfterFadeout on and a SettingsManager child whose
	/// SaveLoadSettings is disabled.
	/// </summary>
	internal static GameObject Fader()
	{
		var fade = Make<TransitionFade>("Transition");
		fade.gameObject.AddComponent<MeshRenderer>();
		fade.LoadLevelAfterFadeout = true;
		Child(fade.gameObject, "SettingsManager").AddComponent<SaveLoadSettings>().enabled = false;
		return fade.gameObject;
	}

	/// <summary>
	/// Adds ImpactSounds, with a sound prefab and an empty clip array, before the requested
	/// component, then returns that component.
	/// </summary>
	static T Noisy<T>(GameObject go) where T : Component
	{
		var s = go.AddComponent<ImpactSounds>();
		s.LooseSound = Prefab("Sound", typeof(AudioSource), typeof(DecayAndDisappear));
		s.PossibleAudioEffects = new AudioClip[0];
		return go.AddComponent<T>();
	}

	/// <summary>
	/// Loads the level first and only then builds the panes, each with an AudioSource, and wires
	/// them into a new TutorialText.
	/// </summary>
	TutorialText Tutor(string level)
	{
		Host.LoadLevel(level);
		Fader();
		said = Label("TextPane");
		enemy = Child(new GameObject("Panel_TutKnightSpeech"), "EnemyPane").AddComponent<UILabel>();
		said.gameObject.AddComponent<AudioSource>(); enemy.gameObject.AddComponent<AudioSource>();
		var t = Make<TutorialText>("Panel_Tutorial");
		t.TextPane = said.gameObject; t.EnemyTextPane = enemy.gameObject;
		return t;
	}

	/// <summary>
	/// The cannon is disabled here, and all three archer sounds share one clip.
	/// </summary>
	TutorialText Field()
	{
		TutorialText t = Tutor("TutorialBattlefield");
		cannon = Make<CannonFire>("Cannon_Pipe");
		cannon.enabled = false;
		var a = Noisy<Archer>(Prefab("Archer", typeof(Animator)));
		a.MetalHit = a.DieSound1 = a.DieSound2 = AudioClip.Create("hit", 1f);
		a.DeadArcher = Prefab("DeadArcher");
		t.Archer = a.gameObject; t.InstantiatePoof = Prefab("Poof");
		return t;
	}

	// Characters 0.03 s apart, 0.2 s more after . ! ? and 0.05 s after a comma.
	static void Typed(UILabel pane, string line)
	{
		var at = new List<float>();
		// Steps 5 ms at a time and records Time.time whenever the text changes, until it matches
		// the line; at[k] is the time of the k-th change.
		while (pane.text != line) { string was = pane.text; Host.Step(0.005f); if (pane.text != was) at.Add(Time.time); }
		// The gap after a character, minus its expected delay, must fall in -0.001 to 0.012; for
		// example, a measured 0.235 s after '!' gives 0.235 - 0.23 = 0.005, which passes.
		for (int k = 0; k + 1 < line.Length; k++)
			Assert.InRange(at[k + 1] - at[k] - (".!?".Contains(line[k]) ? .23f : line[k] == ',' ? .08f : .03f), -.001f, .012f);
	}

	[Fact]
	public void TheTutorialTypesTheExchangeKlugThrowsAndItFades()
	{
		TutorialText t = Tutor("Tutorial");
		var pointer = Make<SpriteRenderer>("TribePointer");
		t.TribeMaskPoint = new Sprite();
		var klug = Make<Klug>("Klug");
		var arm = klug.gameObject.AddComponent<Animator>();
		arm.enabled = false;
		klug.RockPrefab = Prefab("Rock", typeof(Rigidbody2D));
		Host.Run(6f);
		Assert.Equal("You think we're gonna just take this, bub?", said.text);
		Typed(enemy, "Quit yer blubbering and empty your stockpile!");
		Host.Run(2f);
		Typed(said, "That is SO not happening again! Klug, fire!");
		Host.Run(0.8f);
		Assert.Same(t.TribeMaskPoint, pointer.sprite);
		Assert.True(arm.enabled);
		// The throw is triggered by a message, then the spawned rock's x speed must fall between
		// 18 and 22.
		klug.SendMessage("RockThrow");
		Assert.InRange(GameObject.Find("Rock(Clone)").rigidbody2D.velocity.x, 18f, 22f);
		Host.Run(3f);
		Assert.Equal("AGH!", enemy.text);
		Assert.False(arm.enabled);
		Host.Run(6f);
		Assert.Equal("TutorialBattlefield", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void TheFieldHoldsTheCannonFourSecondsThenInstructs()
	{
		Field();
		// At 3.9 s the cannon is still frozen; by 7.9 s it is released and the first instruction
		// is shown.
		Host.Run(3.9f);
		Assert.True(cannon.Frozen);
		Host.Run(4f);
		Assert.False(cannon.Frozen);
		Assert.Equal("Let's drop this watch tower!", said.text);
		Host.Run(31f);
		Assert.Equal("It's likely we'll have to find weaknesses for each block later!", said.text);
		NoScriptErrors();
	}

	/// <summary>
	/// BrickShatter is disabled; only bricks made with body true get a Rigidbody2D.
	/// </summary>
	static GameObject Brick(float x, bool body)
	{
		var b = new GameObject("Brick", typeof(BoxCollider2D), typeof(BrickShatter));
		b.GetComponent<BrickShatter>().enabled = false;
		if (body) b.AddComponent<Rigidbody2D>();
		b.transform.position = new Vector3(x, 0, 0);
		return b;
	}

	[Fact]
	public void BreakingTheCrateStartsTheArcherLesson()
	{
		Field();
		var crate = Noisy<ResourceBlock>(new GameObject("Crate", typeof(AudioSource)));
		crate.StrikeSound = AudioClip.Create("strike", 1f);
		crate.MyHealthBar = new GameObject("CrateBar", typeof(SpriteRenderer));
		crate.BreakEffect = crate.ExplosionFX = Prefab("Burst");
		GameObject near = Brick(5f, true), far = Brick(6f, true), fixedBrick = Brick(4f, false);
		Host.Run(9f);
		// Three hits with velocity (5, 0), 0.2 s apart, break the crate.
		for (int i = 0; i < 3; i++) { Host.Collide2D(new GameObject("Ball"), crate.gameObject, new Vector2(5, 0), Vector2.zero); Host.Run(0.2f); }
		Host.Run(0.4f);
		var archer = GameObject.Find("Archer(Clone)").GetComponent<Archer>();
		Assert.Equal(new Vector3(2.6f, .025f, 0), archer.transform.position);
		Assert.True(cannon.Frozen);
		// A destroyed Unity object compares as false, so near must be gone while far and
		// fixedBrick remain.
		Assert.False(near);
		Assert.True(far && fixedBrick);
		Host.Run(11.5f);
		Assert.False(archer.enabled);
		Host.Run(2f);
		Assert.True(archer.enabled);
		Assert.False(cannon.Frozen);
		Assert.Equal("Look out, he's getting ready to throw!", said.text);
		NoScriptErrors();
	}

	[Fact]
	public void TheArchersDeathClosesAndFadesHome()
	{
		TutorialText t = Field();
		Host.Step();
		// One frame is stepped first, then the third routine is started by name.
		t.StartCoroutine("TutorialRoutine3");
		Host.Run(13f);
		Host.Collide2D(new GameObject("Ball"), GameObject.Find("Archer(Clone)"), new Vector2(6, 0), Vector2.zero);
		Assert.True(cannon.Frozen);
		Host.Run(9f);
		Assert.Equal("We can use the resources in that box to create more ammunition.", said.text);
		Host.Run(27.5f);
		Assert.Equal("HomeBase", Application.loadedLevelName);
		NoScriptErrors();
	}

	[Fact]
	public void TheOracleAnswersAndWarnsOfFewBalls()
	{
		TutorialText t = Tutor("Oracle");
		// The counts are set before the run so the stone-block reply can quote 4.
		ProfileData.CannonBalls = 4;
		ProfileData.ClusterBalls = 5;
		Host.Run(4f);
		Assert.Equal("How can I help you? And remember... I SEE EVERYTHING.", said.text);
		foreach (string s in new[] { "StoneBlocks|Standard cannonballs are the best counter to them.|I do hope you intend on making more of them. You only have 4. I SEE EVERYTHING.",
			"WoodBlocks|Cluster Shot is the best thing to use to break them.|", "PlagueBlocks|...But maybe they could be used to your advantage.|",
			"Crits|Acid-based powers and ammunition can swing that random chance in your favor, though...|" })
		{
			// Fields are the message suffix, the first reply and an optional second reply; an
			// empty third field skips the extra 10 s wait.
			string[] c = s.Split('|');
			t.SendMessage("Explain" + c[0]);
			Host.Run(13.5f);
			Assert.Equal(c[1], said.text);
			if (c[2] != "") { Host.Run(10f); Assert.Equal(c[2], said.text); }
			Host.Run(4f);
			Assert.Equal("How else can I help you?", said.text);
		}
	}
}
