/*
 * Exercises the power caster's three powers in a small battle scene. Caster builds the caster with
 * its charge labels, the witch doctor's animator, both power panels and the skull, lift and
 * necroblock prefabs, then runs the clock past the opening delay so casting is allowed. Each test
 * sets a charge count in ProfileData and casts. It checks the label, the doctor's Cast flag and
 * the panel shift through Spent, then the power's own effect.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

public class PowerTests : FortressTest
{
	Animator doctor;
	/// <summary>
	/// The labels exist before anything is cast because Spent reads their text. The necroblock
	/// prefab is built from a real brick flagged Necroblock, so its spawned copy can be told apart
	/// in CombatBricks.
	/// </summary>
	PowerCaster Caster()
	{
		foreach (string n in new[] { "AcidText", "ExplosText", "FlameText" }) Label(n);
		doctor = Make<Animator>("Tribe_WitchDoctor");
		var c = Make<PowerCaster>("PowerCaster");
		c.PanelPowers = new GameObject("Panel_Powers"); c.PanelDisabledPowers = new GameObject("Panel_DisabledPowers");
		c.FlamingSkull = P("Skull", typeof(Rigidbody2D)); c.Telekinesis_FX = P("Lift");
		var necro = Brick("NecroBlock", 0, 0);
		necro.Necroblock = true;
		c.Necroblock = Host.Prefab(necro.gameObject);
		Host.Run(10.1f); // the powers are hidden for the battle's first 10 s too
		return c;
	}
	/// <summary>
	/// The asserts read this x as 0 while the powers are shown and -40 while they are hidden.
	/// </summary>
	float Shift(PowerCaster c) { return c.PanelPowers.transform.localPosition.x; }
	// The cast spent the last charge, started the witch doctor's cast and hid the powers.
	void Spent(PowerCaster c, string label)
	{
		Assert.Equal("0", Text(label));
		Assert.True(doctor.GetBool("Cast"));
		Assert.Equal(-40, Shift(c));
	}

	[Fact]
	public void FireSkullClickSpendsAChargeAnimatesDropsASkullAndHidesPowersFor10s()
	{
		ProfileData.FirePowerAmount = 1;
		PowerCaster c = Caster();
		Assert.Equal(0, Shift(c));
		var button = Make<UIButtonMessage>("FireSkullButton");
		button.target = c.gameObject; button.functionName = "CastFireSkull";
		button.SendMessage("OnClick");
		Spent(c, "FlameText");
		Vector3 skull = GameObject.Find("Skull(Clone)").transform.position;
		// The skull appears at height 12 with x anywhere in [5, 8), so only a range is checked.
		Assert.True(skull.y == 12 && skull.x >= 5 && skull.x < 8);
		Assert.Equal(40, c.PanelDisabledPowers.transform.localPosition.x);
		// At 9.8 s after the cast, the doctor's Cast flag has cleared but the panel is still
		// hidden. Another 0.3 s passes the 10 s mark and puts it back at 0.
		Host.Run(9.8f);
		Assert.False(doctor.GetBool("Cast"));
		Assert.Equal(-40, Shift(c));
		Host.Run(0.3f);
		Assert.Equal(0, Shift(c));
	}

	[Fact]
	public void WithoutAChargeNoPowerIsCast()
	{
		PowerCaster c = Caster();
		// No charge count is set here, so each cast must do nothing: the panel doesn't move and no
		// skull exists.
		c.CastFireSkull(); c.CastNecroblock(); c.CastExplosion();
		Host.Step();
		Assert.Equal(0, Shift(c));
		Assert.Equal(0, N("Skull"));
	}

	[Fact]
	public void NecroblockTakesARandomBlocksPlaceAndJoinsCombatBricks()
	{
		ProfileData.AcidPowerAmount = 1;
		PowerCaster c = Caster();
		// With no tagged block in CombatBricks, this first cast keeps the charge at 1.
		c.CastNecroblock();
		Assert.Equal(1, ProfileData.AcidPowerAmount);
		var blocks = new[] { Body("WoodBrick", 1, 0).gameObject, Body("StoneBrick", 3, 0).gameObject };
		foreach (GameObject b in blocks) { b.tag = "Block"; ProfileData.CombatBricks.Add(b); }
		c.CastNecroblock();
		Spent(c, "AcidText");
		Host.Step();
		// Exactly one of the two blocks is gone. The necroblock takes its x: if the wood block at
		// 1 survives, the necro is at 3, and the reverse.
		Assert.True(blocks[0] == null ^ blocks[1] == null);
		Assert.Equal(2, ProfileData.CombatBricks.Count);
		Assert.True(ProfileData.CombatBricks[0]); // the block left standing
		GameObject necro = ProfileData.CombatBricks[1];
		Assert.True(necro.GetComponent<BrickShatter>().Necroblock);
		Assert.Equal(blocks[0] ? 3 : 1, necro.transform.position.x);
	}

	[Fact]
	public void TelekinesisLifts5LooseBricksPlusOnePer4ExplosionPointsThenSlams()
	{
		ProfileData.ExplosionPowerAmount = 1; ProfileData.CannonExplosionModifier = 4;
		PowerCaster c = Caster();
		// The kinematic brick counts as anchored and is never lifted. Of the seven loose bricks,
		// only the first six lose gravity, five plus one for CannonExplosionModifier 4. That
		// matches the six Lift effects.
		var anchored = Body("WoodBrick", 0, 0);
		anchored.isKinematic = true;
		ProfileData.CombatBricks.Add(anchored.gameObject);
		var loose = new List<Rigidbody2D>();
		for (int i = 0; i < 7; i++) { loose.Add(Body("WoodBrick", i, 2)); ProfileData.CombatBricks.Add(loose[i].gameObject); }
		c.CastExplosion();
		Spent(c, "ExplosText");
		Assert.Equal(new[] { 0f, 0, 0, 0, 0, 0, 1 }, loose.ConvertAll(b => b.gravityScale));
		Assert.Equal(6, N("Lift"));
		// The bricks rise at first. After 2 s more they fall faster than 50 with gravity back at
		// 1.
		Host.Run(0.15f);
		Assert.True(loose[0].velocity.y > 0);
		Host.Run(2);
		Assert.True(loose[0].velocity.y < -50 && loose[0].gravityScale == 1);
	}
}
