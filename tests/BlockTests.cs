/*
 * Tests the battle-level blocks: bricks, healers, barrels, bombs, rockets and magnets.
 * FortressTest builds the cameras and a disabled TaskHandler for each test. It caches prefabs by
 * name in P and builds bricks and archers with every reference their scripts use, and Dispose
 * fails any test in which a script threw. Tests place objects at grid positions and let the first
 * 0.75 seconds pass before hitting. They then read health, clone counts from N, kinematic state
 * and the last floating number from Shown. The numbers in the inline comments show that the value
 * checked against DamageThreshold is squared speed divided by 10: speed 3 gives 0.9 and speed 5
 * gives 2.5.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

// A battle level's parts: the cameras, the task handler, prefabs and bricks.
public abstract class FortressTest : GameTest, System.IDisposable
{
	protected const int Roll17 = 20; // a seed whose first crit roll is 17: a crit only at a raised crit chance
	protected static readonly AudioClip Clip = AudioClip.Create("c", 1);
	/// <summary>
	/// One prefab per name for each test, so every brick shares the same number, effect and debris
	/// prefab, and N counts copies of that one prefab.
	/// </summary>
	readonly Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
	protected readonly GameObject Cam, Main;
	protected readonly TaskHandler Tasks;

	protected FortressTest()
	{
		Cam = Make<Camera>("Camera").gameObject;
		// Tagged MainCamera with shake strength 1, so the shake tests can see its position leave
		// the origin.
		var shake = Make<CameraShake>("Main Camera");
		shake.ShakeStrength = 1; shake.tag = "MainCamera"; shake.gameObject.AddComponent<Camera>();
		Main = shake.gameObject;
		Tasks = Make<TaskHandler>("ProfileData");
		Tasks.enabled = false; // only its counters, not its window
	}
	// Every test: no script threw.
	public new void Dispose() { try { NoScriptErrors(); } finally { base.Dispose(); } }

	/// <summary>
	/// Returns the cached prefab for name or makes it with the given components. Types only apply
	/// on the first call for a name. Names ending in "Num" get a Label child with a UILabel, which
	/// Shown reads.
	/// </summary>
	protected GameObject P(string name, params System.Type[] types)
	{
		GameObject p;
		if (prefabs.TryGetValue(name, out p)) return p;
		prefabs[name] = p = Prefab(name, types);
		if (name.EndsWith("Num")) Child(p, "Label").AddComponent<UILabel>();
		return p;
	}
	/// <summary>
	/// Counts only instantiated copies, named name + "(Clone)", so prefabs and bricks built
	/// directly are never counted.
	/// </summary>
	protected static int N(string name)
	{
		int n = 0;
		foreach (Transform t in Object.FindObjectsOfType(typeof(Transform))) if (t.name == name + "(Clone)") n++;
		return n;
	}
	protected static Rigidbody2D Body(string name, float x, float y)
	{
		var go = new GameObject(name, typeof(BoxCollider2D));
		go.transform.position = new Vector3(x, y, 0);
		return go.AddComponent<Rigidbody2D>();
	}
	protected void Sounds(GameObject go)
	{
		var s = go.AddComponent<ImpactSounds>();
		s.LooseSound = P("Sound", typeof(AudioSource), typeof(DecayAndDisappear));
		s.PossibleAudioEffects = new AudioClip[0];
	}
	/// <summary>
	/// Anchored bricks start kinematic. Health starts at MaxHealth, DamageThreshold is 1,
	/// connections are 2 and the defense type is Wood, so tests only set what differs. NecroMask −1
	/// selects every layer.
	/// </summary>
	protected BrickShatter Brick(string name, float x, float y, int health = 20, bool anchored = true)
	{
		var body = Body(name, x, y);
		body.isKinematic = anchored;
		GameObject go = body.gameObject;
		go.AddComponent<SpriteRenderer>(); go.AddComponent<Animator>(); Sounds(go);
		var b = go.AddComponent<BrickShatter>();
		b.BrickHealth = b.MaxHealth = health; b.DamageThreshold = 1; b.StrengthOfConnectionsToMe = 2; b.MyDefenseType = "Wood";
		b.FloatingNumber = P("HitNum"); b.HealingNumber = P("HealNum"); b.HealFX = P("HealFX"); b.ShatteredReplacement = P("Debris");
		b.IceCrystal = P("Ice"); b.FireFX = P("Fire"); b.FireHitSound = Clip; b.AcidFX = P("AcidFX", typeof(ParticleSystem));
		b.AcidExplosionFX = P("AcidBurst"); b.PlagueBurst = P("PlagueBurst"); b.RocketExplosion = P("Boom"); b.NecroMask = -1;
		b.NecroblockFX = P("NecroFX", typeof(ParticleSystem), typeof(AudioSource), typeof(DecayAndDisappear));
		b.NecroblockFX.GetComponent<DecayAndDisappear>().enabled = false;
		return b;
	}
	protected GameObject Archer(float x, float y)
	{
		GameObject go = Body("Archer", x, y).gameObject;
		Sounds(go);
		var a = go.AddComponent<Archer>();
		a.TutorialBehavior = true; a.MetalHit = a.DieSound1 = a.DieSound2 = Clip; a.DeadArcher = P("DeadArcher");
		return go;
	}
	// A projectile, away from the bricks' queries.
	protected static GameObject Ball(string name)
	{
		var go = new GameObject(name, typeof(BoxCollider2D));
		go.transform.position = Vector3.down * 50;
		return go;
	}
	protected static void Hit(GameObject ball, Component target, float vx, float vy)
	{
		// The contact point is the target's position, and the collision velocity is (vx, vy).
		Host.Collide2D(ball, target.gameObject, new Vector2(vx, vy), target.transform.position);
	}
	protected static bool Fixed(Component c) { return c.rigidbody2D.isKinematic; }
	// The last floating number's text.
	protected string Shown() { Transform t = Cam.transform; return t.GetChild(t.childCount - 1).GetChild(0).GetComponent<UILabel>().text; }
}

public class BlockTests : FortressTest
{
	/// <summary>
	/// The brick starts at 12, and DamageToWood 2 at speed 10 deals 10 × 0.5 × 2 = 10, leaving 2
	/// and showing "-10". A second hit 0.15 seconds later kills it. That leaves one Debris copy,
	/// removes it from CombatBricks, lowers the wood task from 3 to 2 and scores 10 destruction.
	/// </summary>
	[Fact]
	public void HitsDamageByDamageTypeAndAKillShattersScoresAndTellsTheTask()
	{
		Tasks.TracksWoodBlockBreak = true; Tasks.WoodBlocksAmount = 3;
		var b = Brick("WoodBrick", 0, 0, 12);
		ProfileData.CombatBricks.Add(b.gameObject);
		var ball = Ball("CannonballBasic").AddComponent<DamageTypes>();
		ball.DamageToWood = 2;
		Host.Run(0.8f);
		Hit(ball.gameObject, b, 0, -10);
		Assert.Equal(2, b.BrickHealth);
		Assert.Equal("-10", Shown());
		Host.Run(0.15f);
		Hit(ball.gameObject, b, 0, -10);
		Host.Step();
		Assert.True(b == null && N("Debris") == 1);
		Assert.Empty(ProfileData.CombatBricks);
		Assert.Equal(new[] { 2, 10 }, new[] { Tasks.WoodBlocksAmount, ProfileData.DestructionDuringBattle });
	}

	/// <summary>
	/// Stone starts at 50 with threshold 2. The hit at 0.7 seconds is too early to count. At 0.85
	/// seconds, 10 × 0.5 × 3 = 15 leaves 35, and the immediate repeat falls inside the same tenth
	/// of a second. Speed 4 gives 16 / 10 = 1.6, under 2. A ball without DamageTypes deals 10 × 0.5
	/// = 5, leaving 30. Seed 1 keeps the crit rolls from changing these totals.
	/// </summary>
	[Fact]
	public void HitsDamageAfter075sOverSquaredSpeed5AndThresholdOncePerTenthOfASecond()
	{
		var b = Brick("StoneBrick", 0, 0, 50);
		b.MyDefenseType = "Stone"; b.DamageThreshold = 2;
		var ball = Ball("Cannonball").AddComponent<DamageTypes>();
		ball.DamageToStone = 3;
		Host.Seed(1);
		Host.Run(0.7f);
		Hit(ball.gameObject, b, 0, -10);
		Host.Run(0.15f);
		Hit(ball.gameObject, b, 1, 2); // squared speed 5: not a hit at all
		Hit(ball.gameObject, b, 0, -10); // 10 * 0.5 * DamageToStone
		Hit(ball.gameObject, b, 0, -10);
		Assert.Equal(35, b.BrickHealth);
		Host.Run(0.15f);
		Hit(ball.gameObject, b, 0, -4); // 1.6, under the threshold
		Assert.Equal(35, b.BrickHealth);
		Host.Run(0.15f);
		Hit(Ball("Rock"), b, 0, -10); // no DamageTypes: speed * 0.5
		Assert.Equal(30, b.BrickHealth);
	}

	/// <summary>
	/// A crit multiplies by 1.5: 10 shows "-15!". With the season at 4, six more crits grow ice
	/// crystals but stop at 5. With that ice, the roll of 17 from Roll17 becomes a crit at the
	/// default chance.
	/// </summary>
	[Fact]
	public void CritsMultiplyAndInWinterGrowUpTo5IceCrystalsThatRaiseCritChance()
	{
		var b = Brick("WoodBrick", 0, 0, 100);
		Host.Step();
		b.ApplyDamage(10, false, 100); // CritAddition 100: always a crit, as necro damage
		Assert.Equal("-15!", Shown());
		Assert.Equal(0, N("Ice"));
		ProfileData.CurrentSeason = 4;
		for (int i = 0; i < 6; i++) b.ApplyDamage(2, false, 100);
		Assert.Equal(5, N("Ice"));
		Host.Seed(Roll17);
		b.ApplyDamage(10);
		Assert.Equal("-15!", Shown());
	}

	/// <summary>
	/// The Langridge ball has no DamageTypes, so speed 10 deals 5 and kills the 3-health brick.
	/// That lowers the any-block task from 5 to 4 but scores no destruction. Damage sent to the
	/// dying brick does not shatter it again, so only one Debris copy is left.
	/// </summary>
	[Fact]
	public void LangridgeKillScoresNothingButCountsForTheTaskAndShattersOnce()
	{
		Tasks.TracksAnyBlockBreak = true; Tasks.AnyBlocksAmount = 5;
		var b = Brick("WoodBrick", 0, 0, 3);
		Host.Run(0.8f);
		Hit(Ball("Langridge"), b, 0, -10);
		Assert.Equal(4, Tasks.AnyBlocksAmount);
		Assert.Equal(0, ProfileData.DestructionDuringBattle);
		b.ApplyDamage(5);
		Host.Step();
		Assert.Equal(1, N("Debris"));
	}

	/// <summary>
	/// At health 40 and ball mass 4, the comment's limit is 1 × 2 × 4 × 1 = 8. The (5, 5) hit gives
	/// 50 / 10 = 5: it shakes the camera but leaves the brick anchored. The (0, 10) hit gives 10,
	/// frees the brick and sets its velocity to (0, −20).
	/// </summary>
	[Fact]
	public void HardHitShakesTheCameraAndAHarderOneKnocksTheBlockLoose()
	{
		var b = Brick("WoodBrick", 0, 0, 40); // loose over 1 * 2 * (health / 10) * (mass 4 / 4)
		var ball = Ball("Rock");
		ball.AddComponent<Rigidbody2D>().mass = 4;
		Host.Run(0.8f);
		Hit(ball, b, 5, 5); // 5: over twice the threshold, not over 6
		Host.Step();
		Assert.True(Fixed(b));
		Assert.NotEqual(Vector3.zero, Main.transform.position);
		Host.Run(0.2f);
		Hit(ball, b, 0, 10);
		Assert.False(Fixed(b));
		Assert.Equal(new Vector2(0, -20), b.rigidbody2D.velocity);
	}

	/// <summary>
	/// Speed 3 gives 0.9: a hit without damage that lights the wood brick and its stone neighbour,
	/// two fires, but not the brick 3 away. After 2.1 seconds, wood has lost 8 and stone only 1.
	/// Ignitions drop from 10 to 8 and fire ticks from 10 to 5, and both fires are gone.
	/// </summary>
	[Fact]
	public void HeatIgnitesBlockAndNeighboursWhichBurnInTicksFewerAndWeakerForStone()
	{
		Tasks.TracksIgnitions = Tasks.TracksFireTicks = true;
		Tasks.IgnitionsAmount = Tasks.FireTicksAmount = 10;
		var wood = Brick("WoodBrick", 0, 0); var stone = Brick("StoneBrick", 1, 0); var far = Brick("WoodBrick", 3, 0);
		Host.Seed(2);
		Host.Run(0.8f);
		Hit(Ball("HeatBall"), wood, 0, -3); // 0.9: a hit, under the damage threshold
		Assert.Equal(2, N("Fire"));
		Host.Run(2.1f);
		Assert.Equal(new[] { 12, 19, 20 }, new[] { wood.BrickHealth, stone.BrickHealth, far.BrickHealth });
		Assert.Equal(new[] { 8, 5 }, new[] { Tasks.IgnitionsAmount, Tasks.FireTicksAmount });
		Assert.Equal(0, N("Fire"));
	}

	[Fact]
	public void AcidRaisesCritChanceForItsTimeAndBurstsOnHardDiagonalHits()
	{
		var a = Brick("WoodBrick", 0, 0, 100); var b = Brick("WoodBrick", 1, 0, 100);
		var c = Brick("WoodBrick", 4, 0); Brick("WoodBrick", 5, 0);
		Host.Run(0.8f);
		var acid = Ball("AcidBall");
		Hit(acid, a, 0, -3);
		Hit(acid, c, 2, 2); // 2 * 2 > 1
		Assert.Equal(3, N("AcidFX"));
		Assert.Equal(1, N("AcidBurst"));
		Host.Seed(Roll17); a.ApplyDamage(10);
		Assert.Equal("-15!", Shown());
		Host.Seed(Roll17); b.ApplyDamage(10);
		Assert.Equal("-10", Shown());
		Host.Run(9.2f);
		Assert.Equal(0, N("AcidFX"));
		Host.Seed(Roll17); a.ApplyDamage(10);
		Assert.Equal("-10", Shown());
	}

	[Fact]
	public void PlagueBlockHitHardTurnsKinematicNeighboursOnceAndBurstsWhenItDies()
	{
		Tasks.TracksAnyBlockBreak = true; Tasks.AnyBlocksAmount = 5;
		var kind = Brick("PlagueBrick", 0, 0, 7);
		kind.VanishBlock = true; kind.ShatteredReplacement = null; // it bursts instead
		Host.Prefab(kind.gameObject);
		var p = Brick("PlagueBrick", 0, 0, 4);
		p.VanishBlock = true; p.ShatteredReplacement = null; p.VanishBlockPrefab = kind.gameObject;
		var n = Brick("WoodBrick", 1, 0, 15); var loose = Brick("WoodBrick", 0, 1, 15, false);
		ProfileData.CombatBricks.Add(n.gameObject);
		Host.Seed(1);
		Host.Run(0.8f);
		Hit(Ball("Rock"), p, 0, -5); // 2.5 > 2
		Host.Step();
		Assert.True(n == null && loose);
		Assert.Empty(ProfileData.CombatBricks);
		var plague = GameObject.Find("PlagueBrick(Clone)").GetComponent<BrickShatter>();
		Assert.Equal(new Vector3(1, 0, 0), plague.transform.position);
		Assert.Equal(15, plague.BrickHealth);
		var late = Brick("WoodBrick", -1, 0, 15);
		Host.Run(0.15f);
		Hit(Ball("Rock"), p, 0, -5);
		Host.Step();
		Assert.True(p == null && late);
		Assert.Equal(new[] { 12, 12 }, new[] { late.BrickHealth, plague.BrickHealth });
		Assert.Equal(1, N("PlagueBurst"));
		Assert.Equal(new[] { 4, 10 }, new[] { Tasks.AnyBlocksAmount, ProfileData.DestructionDuringBattle });
	}

	/// <summary>
	/// Each second the necroblock takes 3 from a brick 1 away and kills the archer just above,
	/// which scores 50. By 26 seconds the brick is at 40: 60 damage, which is 20 ticks of 3, so the
	/// ticking stops after 20 seconds.
	/// </summary>
	[Fact]
	public void NecroblockHurtsBricksAndKillsArchersEachSecondFor20s()
	{
		Brick("NecroBlock", 0, 0).Necroblock = true;
		var b = Brick("WoodBrick", 1, 0, 100);
		var archer = Archer(0, 1);
		Host.Run(1.05f);
		Assert.Equal(97, b.BrickHealth);
		Assert.True(archer == null);
		Assert.Equal(50, ProfileData.DestructionDuringBattle);
		Host.Run(25);
		Assert.Equal(40, b.BrickHealth);
	}

	/// <summary>
	/// The rocket faces up at first and right after 2 seconds. A Boulder hit does not launch it,
	/// but a CannonballBasic does. Within a second the rocket and the 100-health brick 2.8 ahead
	/// are gone, after 14 explosions.
	/// </summary>
	[Fact]
	public void RocketTurnsEvery2sAndACannonballLaunchesIt14StepsDamagingWhatIsAhead()
	{
		var r = Brick("RocketBrick", 0, 1);
		r.RocketBlock = true; r.RocketUpFacing = new Sprite(); r.RocketRightFacing = new Sprite();
		var ahead = Brick("WoodBrick", 2.8f, 1, 100);
		Host.Step();
		Assert.Same(r.RocketUpFacing, r.GetComponent<SpriteRenderer>().sprite);
		Host.Run(2.05f);
		Assert.Same(r.RocketRightFacing, r.GetComponent<SpriteRenderer>().sprite);
		Hit(Ball("Boulder"), r, 0, -10);
		Host.Run(0.15f);
		Assert.Equal(0, N("Boom"));
		Hit(Ball("CannonballBasic"), r, 0, -10);
		Host.Run(1);
		Assert.True(r == null && ahead == null);
		Assert.Equal(14, N("Boom"));
	}

	/// <summary>
	/// The top brick is still anchored at 1.5 seconds. Once a massed rock knocks the ground brick
	/// loose, the top one loses its support and is loose within 0.25 seconds.
	/// </summary>
	[Fact]
	public void BrickThatLosesItsSupportFalls()
	{
		var ground = Brick("WoodBrick", 0, 0); var top = Brick("WoodBrick", 0, 1);
		Host.Run(1.5f);
		Assert.True(Fixed(top));
		var ball = Ball("Rock");
		ball.AddComponent<Rigidbody2D>();
		Hit(ball, ground, 0, -10);
		Host.Run(0.25f);
		Assert.False(Fixed(ground) || Fixed(top));
	}

	/// <summary>
	/// The lone brick at height 3 with no neighbours is still anchored at 1.1 seconds and loose by
	/// 1.25. The brick at height 0.5 stays anchored, and so does the overhang beside a stacked
	/// brick.
	/// </summary>
	[Fact]
	public void OnlyBricksAboveHalfFallFromTheThirdCheckUnlessNeighboursHoldThem()
	{
		var lone = Brick("WoodBrick", 5, 3); var low = Brick("WoodBrick", 8, 0.5f);
		Brick("WoodBrick", 0, 0); Brick("WoodBrick", 0, 1); var overhang = Brick("WoodBrick", 1, 1);
		Host.Run(1.1f);
		Assert.True(Fixed(lone));
		Host.Run(0.15f);
		Assert.False(Fixed(lone));
		Host.Run(2);
		Assert.True(Fixed(low) && Fixed(overhang));
	}

	/// <summary>
	/// Walls are 0.5 wide. Between the bricks at 0 and 3 they fill x 0.5 to 2.5 exactly once.
	/// Adjacent bricks at −1 and 0 get none, and every placed wall has lost its Rigidbody2D.
	/// </summary>
	[Fact]
	public void BackWallsFillGapsTowardDistantBricksOnceAndSettle()
	{
		GameObject wall = P("Backwall", typeof(BoxCollider2D), typeof(Rigidbody2D), typeof(Backwall));
		wall.GetComponent<BoxCollider2D>().size = new Vector2(0.5f, 0.5f);
		foreach (float x in new[] { -1f, 0f, 3f })
		{
			var b = Brick("WoodBrick", x, 0);
			b.gameObject.layer = 8; b.BackwallMask = 1 << 8; b.BackWall = wall;
		}
		Host.Run(1.2f);
		var xs = new List<float>();
		foreach (Backwall w in Object.FindObjectsOfType(typeof(Backwall)))
		{
			xs.Add(w.transform.position.x);
			Assert.Null(w.rigidbody2D);
		}
		xs.Sort();
		Assert.Equal(new[] { 0.5f, 1f, 1.5f, 2f, 2.5f }, xs);
	}

	Healer HealerAt(float x)
	{
		var h = Make<Healer>("Healer");
		h.transform.position = new Vector3(x, 0, 0);
		h.gameObject.AddComponent<SpriteRenderer>();
		h.MyHealFX = Make<ParticleSystem>("HealGlow").gameObject;
		h.HealProjectile = P("HealBolt", typeof(HealProjectile));
		h.DisableFX = P("Off"); h.EnableFX = P("On"); h.ActiveMaterial = new Sprite(); h.InactiveMaterial = new Sprite();
		return h;
	}

	/// <summary>
	/// All three bricks are at 12 of 20. The unanchored one is skipped, so by 6.05 seconds a has
	/// risen to 17 and "+5" is shown. The heal bolt reaches a within 0.2 seconds. The next heal
	/// stops at MaxHealth: 17 + 5 would be 22, so a ends at 20.
	/// </summary>
	[Fact]
	public void HealerHealsFirstDamagedAnchoredBrickBy5Every25sWithAProjectile()
	{
		var loose = Brick("WoodBrick", 0, 3, 20, false); var a = Brick("WoodBrick", 2, 0); var b = Brick("WoodBrick", 3, 0);
		loose.BrickHealth = a.BrickHealth = b.BrickHealth = 12;
		ProfileData.CombatBricks.AddRange(new[] { loose.gameObject, a.gameObject, b.gameObject });
		HealerAt(5).HealBeginTime = 1;
		Host.Run(6.05f);
		Assert.Equal(new[] { 12, 17, 12 }, new[] { loose.BrickHealth, a.BrickHealth, b.BrickHealth });
		Assert.Equal("+5", Shown());
		Transform bolt = GameObject.Find("HealBolt(Clone)").transform;
		Host.Run(0.2f);
		Assert.True(Vector3.Distance(bolt.position, a.transform.position) < 0.01f);
		Host.Run(2.5f);
		Assert.Equal(20, a.BrickHealth);
		Assert.Equal("+5", Shown());
	}

	/// <summary>
	/// A speed-3 hit switches the healer to its inactive sprite, and no heal lands in the next 9.05
	/// seconds. It is active again a second later. A speed-2 hit does not disable it, and 10
	/// becomes 15.
	/// </summary>
	[Fact]
	public void HitFasterThan2DisablesTheHealerFor10s()
	{
		var a = Brick("WoodBrick", 2, 0);
		a.BrickHealth = 10;
		ProfileData.CombatBricks.Add(a.gameObject);
		Healer h = HealerAt(5);
		var sprite = h.GetComponent<SpriteRenderer>();
		Host.Run(1);
		Hit(Ball("Rock"), h, 0, 3);
		Assert.Same(h.InactiveMaterial, sprite.sprite);
		Host.Run(9.05f);
		Assert.Equal(10, a.BrickHealth);
		Host.Run(1);
		Assert.Same(h.ActiveMaterial, sprite.sprite);
		Hit(Ball("Rock"), h, 0, 2);
		Host.Run(1.5f);
		Assert.Equal(15, a.BrickHealth);
	}

	/// <summary>
	/// A speed-6 hit leaves the barrel whole, and speed 7 breaks it into one Debris copy. The brick
	/// 1.2 away loses between 5 and 9, the brick 3 away loses nothing, and the chair above is
	/// thrown.
	/// </summary>
	[Fact]
	public void HardHitOnExplosiveMakesDebrisHurtsBricksWithin1AndThrowsBodies()
	{
		var keg = Body("Barrel", 0, 0);
		keg.gameObject.AddComponent<GenerateDebris>().Debris = P("Debris");
		var near = Brick("WoodBrick", 1.2f, 0); var far = Brick("WoodBrick", 3, 0);
		var chair = Body("Chair", 0, 1.2f);
		Host.Run(0.8f);
		Hit(Ball("Rock"), keg, 0, 6);
		Host.Step();
		Assert.True(keg && N("Debris") == 0);
		Hit(Ball("Rock"), keg, 0, 7);
		Host.Step();
		Assert.True(keg == null && N("Debris") == 1);
		Assert.InRange(near.BrickHealth, 11, 15);
		Assert.Equal(20, far.BrickHealth);
		Assert.NotEqual(Vector2.zero, chair.velocity);
	}

	/// <summary>
	/// The bomb skips the unanchored brick and joins only the first anchored one it hits, a, with a
	/// single DistanceJoint2D. By 3.1 seconds it has exploded once: it kills the archer, takes 5 to
	/// 10 from a, spares the brick 4 away and throws the loose brick and the chair upward.
	/// </summary>
	[Fact]
	public void StickyBombSticksToFirstAnchoredBrickAndBlasts3sAfterItAppeared()
	{
		GameObject bomb = Body("StickyBomb", 0, 0).gameObject;
		bomb.AddComponent<Spinner>().Explosion = P("Boom");
		var a = Brick("WoodBrick", 0, 1); var b = Brick("WoodBrick", 0, -1); var far = Brick("WoodBrick", 4, 0);
		var loose = Brick("LooseBrick", 1, 0, 20, false);
		var chair = Body("Chair", -1, 0); var archer = Archer(-1, -1);
		Host.Run(0.5f);
		foreach (var brick in new[] { loose, a, b }) Hit(bomb, brick, 0, 1);
		Assert.Single(bomb.GetComponents<DistanceJoint2D>());
		Assert.Same(a.rigidbody2D, bomb.GetComponent<DistanceJoint2D>().connectedBody);
		Host.Run(2.6f);
		Assert.True(bomb == null && archer == null);
		Assert.Equal(1, N("Boom"));
		Assert.InRange(a.BrickHealth, 10, 15);
		Assert.Equal(20, far.BrickHealth);
		Assert.True(loose.rigidbody2D.velocity.y > 0 && chair.velocity.y > 0);
	}

	[Fact]
	public void MagnetBallPullsCratesWithin5HarderOverTimeAndSticksToAnchoredBrick()
	{
		var ball = new GameObject("MagnetBall", typeof(Rigidbody), typeof(Magnet));
		var crate = Body("ItemCrate", 3, 0); var far = Body("ItemCrate", 6, 0); var table = Body("Table", -3, 0);
		crate.mass = 1000;
		Host.Run(1.5f);
		float early = crate.velocity.x, v;
		Host.Run(1.5f);
		v = crate.velocity.x;
		Host.Run(0.5f);
		Assert.True(early < 0 && crate.velocity.x - v < 2 * early);
		Assert.True(far.velocity == Vector2.zero && table.velocity == Vector2.zero);
		var loose = new GameObject("WoodBrick", typeof(Rigidbody)); var brick = new GameObject("WoodBrick", typeof(Rigidbody));
		brick.rigidbody.isKinematic = true;
		Host.Collide(ball, loose, Vector3.one);
		Assert.Null(ball.GetComponent<FixedJoint>());
		Host.Collide(ball, brick, Vector3.one);
		Assert.True(ball.rigidbody.isKinematic);
		Assert.Same(brick.rigidbody, ball.GetComponent<FixedJoint>().connectedBody);
		Assert.Same(brick.transform, ball.transform.parent);
	}

	[Fact]
	public void MagnetPullsBasicBallsTowardAPointAboveIt()
	{
		new GameObject("Magnet").AddComponent<Magnet>().IsMagnetBall = true;
		var basic = Body("CannonballBasic", 8, 0); var heat = Body("CannonballHeat", -8, 0);
		Host.Run(0.2f);
		Assert.True(basic.velocity.x < 0 && basic.velocity.y > 0);
		Assert.Equal(Vector2.zero, heat.velocity);
	}
}
