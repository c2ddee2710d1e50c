/*
 * Checks the scene's decorative behaviours group by group. Each test builds bare GameObjects
 * carrying only the components a behaviour needs, steps or runs the host clock by fixed amounts,
 * and asserts on transforms, lights, materials, sprites or audio. Most tests end with
 * NoScriptErrors, so a behaviour that throws during the run fails the test even when every assert
 * passes.
 */
using System.Linq;
using UnityEngine;
using Xunit;

// Cameras, ambience, lights, weather and props: one test a group.
public class SceneryTests : GameTest
{
	static Vector3 Pos(float x, float y = 0f, float z = 0f) { return new Vector3(x, y, z); }

	[Fact]
	public void CamerasShakeFollowAndAlign()
	{
		// The shaker starts at (1, 2, -10) because later the camera must return exactly there once
		// the shake ends.
		CameraShake shake = Make<CameraShake>("Main Camera");
		shake.transform.position = Pos(1f, 2f, -10f);
		shake.ShakeStrength = 1f;
		CameraFollowTarget follow = Make<CameraFollowTarget>("Follower");
		follow.Target = new GameObject("Target");
		follow.Target.transform.position = Pos(6.4f);
		Make<Camera>("GUICamera");
		AspectRatioAligner aligner = Make<AspectRatioAligner>("Scenery");
		aligner.horizontal = 0.5f; aligner.vertical = 0.25f;
		Host.Step(0.1f);
		// After one 0.1 s step, the aligner sits at (horizontal, vertical, 20). The follower has
		// moved from 0 to 0.2 toward the target at 6.4.
		Assert.Equal(Pos(0.5f, 0.25f, 20f), aligner.transform.position);
		Assert.Equal(0.2f, follow.transform.position.x, 3);

		shake.StartShake();
		Host.Step(0.01f);
		float moved = Vector3.Distance(shake.transform.position, Pos(1f, 2f, -10f));
		// One 0.01 s step into the shake with strength 1 moves the camera by more than zero and at
		// most 1.5. Another 0.2 s ends the shake and restores the start point.
		Assert.InRange(moved, 0.0001f, 1.5f);
		Host.Run(0.2f, 0.01f);
		Assert.Equal(Pos(1f, 2f, -10f), shake.transform.position);

		// Holding the right arrow for 0.1 s moves the follow target from 6.4 to 6.9.
		Host.Press(KeyCode.RightArrow);
		Host.Step(0.1f);
		Assert.Equal(6.9f, follow.Target.transform.position.x, 3);
		NoScriptErrors();
	}

	[Fact]
	public void ThingsMoveAndWrap()
	{
		Rotator rotator = Make<Rotator>("Wheel");
		rotator.RotationAxis = Vector3.forward; rotator.RotateSpeed = 10f; rotator.RotateSpeedMultiplier = 2f;
		Walker walker = Make<Walker>("Villager");
		walker.gameObject.AddComponent<Animator>();
		// The walker starts just inside its left bound with a negative speed. After 1 s it is
		// walking, faces 180° on y and is still within -5 to 5.
		walker.Bounds = 5; walker.Speed = -2f;
		walker.transform.position = Pos(-4.99f);
		ArmyMarcher marcher = Make<ArmyMarcher>("Army");
		marcher.transform.position = Pos(35f);
		CloudBehavior cloud = Make<CloudBehavior>("Cloud");
		cloud.Speed = 1f;
		new GameObject("Main Camera").transform.position = Pos(10f);
		GameObject parent = new GameObject("Cart");
		parent.transform.rotation = Quaternion.Euler(0, 0, 45);
		GameObject follower = Child(parent, "Dust");
		follower.AddComponent<StayWithParent>();
		GameObject loose = Child(parent, "Wheel2");
		loose.AddComponent<UnparentMe>();

		Host.Run(1f, 0.1f);
		// RotateSpeed 10 times multiplier 2 over 1 s gives 20° on z.
		Assert.Equal(20f, rotator.transform.eulerAngles.z, 2);
		Assert.True(walker.GetComponent<Animator>().GetBool("Walk"));
		Assert.Equal(180f, walker.transform.localEulerAngles.y, 2);
		Assert.InRange(walker.transform.position.x, -5f, 5f);
		Assert.InRange(cloud.transform.position.x, 0.45f, 2.05f);
		Assert.InRange(marcher.transform.position.x, -20.01f, -20f + 0.001f);

		// After the cloud is moved to x 25 and told it became invisible, it reappears at x -5.
		cloud.transform.position = Pos(25f);
		cloud.SendMessage("OnBecameInvisible");
		Assert.Equal(-5f, cloud.transform.position.x, 3);

		// Once the cart moves to (3, 4), both children are unparented. The StayWithParent child
		// has followed to (3, 4), while the UnparentMe child stays at the origin.
		parent.transform.position = Pos(3f, 4f);
		Host.Step();
		Assert.Null(follower.transform.parent);
		Assert.Null(loose.transform.parent);
		Assert.Equal(Pos(3f, 4f), follower.transform.position);
		Assert.Equal(Pos(0f), loose.transform.position);
		// Destroying the cart removes the StayWithParent child within two steps, but the
		// UnparentMe child survives.
		Object.Destroy(parent);
		Host.Step(); Host.Step();
		Assert.True(follower == null);
		Assert.False(loose == null);
		NoScriptErrors();
	}

	[Fact]
	public void LightsFadeFlickerAndTheSkyFollowsTheDay()
	{
		LightFadeInOut fade = Make<LightFadeInOut>("Torch");
		Light torch = fade.gameObject.AddComponent<Light>();
		// With these values, the torch is between 1 and 1.11 after 0.6 s and between -0.06 and 0
		// after 4.6 s.
		fade.MaxIntensity = 1f; fade.FadeInRate = 2f; fade.FadeOutRate = 1f; fade.TimeBeforeFadeout = 1f;
		LightFlicker flicker = Make<LightFlicker>("Candle");
		Light candle = flicker.gameObject.AddComponent<Light>();
		flicker.MinBrightness = 1; flicker.MaxBrightness = 3; flicker.FlickerFrequency = 0.5f; flicker.ChangeSpeed = 1f;
		TimeOfDay day = Make<TimeOfDay>("Clock");
		day.LightSource = new GameObject("Sun");
		day.LightSource.AddComponent<Light>().intensity = 0.5f;
		Animation sun = day.LightSource.AddComponent<Animation>();
		sun.AddClip(new AnimationClip { name = "Light_Midnight", length = 5f }, "Light_Midnight");
		sun.AddClip(new AnimationClip { name = "Light_Noon", length = 5f }, "Light_Noon");
		day.SkyBG = new GameObject("Sky", typeof(MeshRenderer));
		// With a 10 s day starting at 70%, the asserts expect day at 0.6 s and night by 1.6 s,
		// with Light_Midnight playing and _Factor2 at 1. By 7.6 s it is day again with Light_Noon
		// and both sky factors partway.
		day.SecondsPerDay = 10; day.CurrentDayPercent = 0.7f;

		Host.Run(0.6f, 0.05f);
		Assert.InRange(torch.intensity, 1f, 1.11f);
		Assert.False(day.NightTime);
		Host.Run(1.0f, 0.05f);
		Assert.True(day.NightTime);
		Assert.True(sun.IsPlaying("Light_Midnight"));
		Material sky = day.SkyBG.renderer.material;
		Assert.Equal(1f, sky.GetFloat("_Factor2"));
		Host.Run(3f, 0.05f);
		Assert.InRange(torch.intensity, -0.06f, 0f);
		// The candle's intensity stays between 0.5 and 2 throughout the flicker.
		Assert.InRange(candle.intensity, 0.5f, 2f);
		Host.Run(3f, 0.05f);
		Assert.False(day.NightTime);
		Assert.True(sun.IsPlaying("Light_Noon"));
		Assert.InRange(sky.GetFloat("_Factor1"), 0.01f, 1f);
		Assert.InRange(sky.GetFloat("_Factor2"), 0f, 0.99f);
		NoScriptErrors();
	}

	[Fact]
	public void SharedMaterialsTakeColoursBiasQueueAndPanning()
	{
		// The silhouette and texture settings share this one material, so every change they make
		// is read straight from it.
		var shared = new Material((Shader)null) { mainTexture = new Texture2D(2, 2) };
		shared.SetColor("_Color", new Color(0.5f, 0.5f, 0.5f));
		SilhouetteColors silhouette = Make<SilhouetteColors>("Hills");
		silhouette.gameObject.AddComponent<MeshRenderer>().sharedMaterial = shared;
		TextureSettings settings = Make<TextureSettings>("River");
		settings.gameObject.AddComponent<MeshRenderer>().sharedMaterial = shared;
		settings.AssignNewTextureBias = true; settings.NewTextureBias = -0.5f;
		settings.AssignNewQueue = true; settings.NewQueue = 3100;
		settings.PanTexture = true; settings.TexturePanSpeedX = 0.5f;
		var texture = new Texture2D(1, 1);
		SetMipmaps mipmaps = Make<SetMipmaps>("Mipmaps");
		mipmaps.TexturesToChange = new Texture[] { texture }; mipmaps.MipmapBias = -1f;

		// Over 6 s the texture pans at 0.5 a second to offset 3. The bias, queue and separate
		// mipmap bias are applied. The grey colour is replaced by one with each channel in [0.08,
		// 0.82] and alpha 1.
		Host.Run(6f, 0.1f);
		Assert.Equal(-0.5f, shared.mainTexture.mipMapBias);
		Assert.Equal(3100, shared.renderQueue);
		Assert.Equal(3f, shared.mainTextureOffset.x, 3);
		Assert.Equal(-1f, texture.mipMapBias);
		Color c = shared.GetColor("_Color");
		Assert.NotEqual(new Color(0.5f, 0.5f, 0.5f), c);
		Assert.All(new[] { c.r, c.g, c.b }, v => Assert.InRange(v, 0.08f, 0.82f));
		Assert.Equal(1f, c.a);
		NoScriptErrors();
	}

	[Fact]
	public void SeasonsPickSpritesWeatherAndAmbience()
	{
		// A ProfileData object is made so the seasonal components find one. CurrentSeason 3 gives
		// the autumn sprite.
		new GameObject("ProfileData");
		ProfileData.CurrentSeason = 3;
		SeasonalSprite tree = Make<SeasonalSprite>("Tree");
		tree.gameObject.AddComponent<SpriteRenderer>();
		tree.AutumnSprite = new Sprite(); tree.SpringSprite = new Sprite();
		Make<WeatherEffects>("Weather_Rain").Rain = true;
		GameObject.Find("Weather_Rain").AddComponent<AudioSource>();
		Make<WeatherEffects>("Weather_Snow").Snow = true;
		// Forty leaf emitters are made, and after two steps between 20 and 38 remain. Rain and
		// snow are both removed outright.
		for (int i = 0; i < 40; i++) Make<WeatherEffects>("Leaves").Leaves = true;
		AmbientToggle ambience = Make<AmbientToggle>("Ambience");
		AudioSource audio = ambience.gameObject.AddComponent<AudioSource>();
		ambience.DayAmbience = new AudioClip(); ambience.NightAmbience = new AudioClip();

		Host.Step(0.02f); Host.Step(0.02f);
		Assert.Same(tree.AutumnSprite, tree.GetComponent<SpriteRenderer>().sprite);
		Assert.Null(GameObject.Find("Weather_Rain"));
		Assert.Null(GameObject.Find("Weather_Snow"));
		Assert.InRange(GameObject.FindObjectsOfType(typeof(WeatherEffects)).Length, 20, 38);
		// After the season changes to 5 and then to 1, the tree still shows the autumn sprite.
		ProfileData.CurrentSeason = 5;
		Host.Step(0.02f);
		ProfileData.CurrentSeason = 1;
		Host.Step(0.02f);
		Assert.Same(tree.AutumnSprite, tree.GetComponent<SpriteRenderer>().sprite);

		// The ambience starts on the night clip. Each toggle switches clip and plays it, but with
		// season 4 set, two toggles leave the source silent.
		Assert.Same(ambience.NightAmbience, audio.clip);
		ambience.ToggleAmbience();
		Assert.True(audio.isPlaying && audio.clip == ambience.DayAmbience);
		ambience.ToggleAmbience();
		Assert.True(audio.isPlaying && audio.clip == ambience.NightAmbience);
		ProfileData.CurrentSeason = 4;
		ambience.ToggleAmbience(); ambience.ToggleAmbience();
		Assert.False(audio.isPlaying);
		NoScriptErrors();
	}

	[Fact]
	public void RandomLooksVaryAndFacesBlinkBackToIdle()
	{
		// A fixed seed keeps the random sizes, turns, meshes, blinks and bursts the same from run
		// to run.
		Host.Seed(3);
		RandomSizes sizes = Make<RandomSizes>("Rock");
		sizes.MaxStretch = 0.2f;
		RandomDirection direction = Make<RandomDirection>("Hut");
		RandomModel model = Make<RandomModel>("Bush");
		model.gameObject.AddComponent<MeshFilter>();
		model.PossibleMeshes = new[] { new Mesh(), new Mesh() };
		RandomAnimationStart dance = Make<RandomAnimationStart>("Dancer");
		Animation anim = dance.gameObject.AddComponent<Animation>();
		anim.clip = new AnimationClip { name = "Dance", length = 100f };
		anim.Play();
		dance.RandomStartTime = 1f;
		AnimationProperties props = Make<AnimationProperties>("Flag");
		Animator flag = props.gameObject.AddComponent<Animator>();
		BlinkingFolk folk = Make<BlinkingFolk>("Folk");
		folk.gameObject.AddComponent<MeshRenderer>();
		folk.IdleSkin = new Texture(); folk.Blink1 = new Texture(); folk.Blink2 = new Texture();
		folk.Wink1 = new Texture(); folk.Wink2 = new Texture();
		MainMenuFX fx = Make<MainMenuFX>("Fireworks");
		fx.ExplosionPrefab = Prefab("Explosion");

		Host.Step();
		Assert.All(new[] { sizes.transform.localScale.x, sizes.transform.localScale.y }, v => Assert.InRange(v, 0.8f, 1.2f));
		Assert.False(sizes.enabled);
		// The hut's y rotation rounds to a whole multiple of 90°.
		Assert.Equal(0f, Mathf.Round(direction.transform.eulerAngles.y) % 90f);
		Assert.Contains(model.GetComponent<MeshFilter>().mesh, model.PossibleMeshes);
		Assert.False(anim.isPlaying);
		Assert.False(flag.enabled);
		var seen = new System.Collections.Generic.HashSet<Texture>();
		// These 1300 steps of 0.01 s (13 s) must show at least two face textures. In that time the
		// dance and the flag's animator come back on and two firework bursts appear, and the face
		// ends on its idle skin.
		for (int i = 0; i < 1300; i++) { Host.Step(0.01f); if (folk.renderer.material.mainTexture != null) seen.Add(folk.renderer.material.mainTexture); }
		Assert.True(anim.isPlaying);
		Assert.True(flag.enabled);
		Assert.True(seen.Count > 1);
		Assert.Same(folk.IdleSkin, folk.renderer.material.mainTexture);
		GameObject[] bursts = GameObject.FindObjectsOfType(typeof(GameObject)).Cast<GameObject>().Where(g => g.name == "Explosion(Clone)").ToArray();
		Assert.Equal(2, bursts.Length);
		// Each burst is scaled to 0.1 and placed at height 1.5.
		Assert.Equal(Vector3.one * 0.1f, bursts[0].transform.localScale);
		Assert.Equal(1.5f, bursts[0].transform.position.y);
		NoScriptErrors();
	}

	[Fact]
	public void PropsSettleAndTheShieldHoldsWhileCharged()
	{
		ApplyForceOnStart prop = Make<ApplyForceOnStart>("Pot");
		prop.gameObject.AddComponent<Rigidbody>();
		InitialPhysicsSettings debris = Make<InitialPhysicsSettings>("Debris");
		debris.gameObject.AddComponent<Rigidbody>();
		// The debris gets 2 solver iterations and a random start velocity capped at 3, with x and
		// y never negative.
		debris.SolverIterations = 2; debris.HasInitialVelocity = true; debris.InitialVelocityMaximum = 3f;
		CoinFreeze coin = Make<CoinFreeze>("Coin");
		GameObject coinObject = coin.gameObject;
		coinObject.AddComponent<SpriteRenderer>().sortingOrder = 4;
		coin.gameObject.AddComponent<Rigidbody2D>();
		coin.gameObject.AddComponent<BoxCollider2D>();
		CannonballSmokeDie smoke = Make<CannonballSmokeDie>("Smoke");
		smoke.MySmoke = Child(smoke.gameObject, "Puff");
		smoke.MySmoke.AddComponent<ParticleEmitter>().maxSize = 0.3f;
		smoke.DeathEffect = Prefab("SmokeEnd");
		smoke.DeathTime = 1f;
		Cape cape = Make<Cape>("Cape");
		InteractiveCloth cloth = cape.gameObject.AddComponent<InteractiveCloth>();

		Host.Step(0.05f);
		Assert.NotEqual(Vector3.zero, prop.rigidbody.velocity);
		Assert.Equal(2, debris.rigidbody.solverIterationCount);
		Assert.True(debris.rigidbody.velocity.x >= 0f && debris.rigidbody.velocity.y >= 0f);
		// The coin's sorting order of 4 becomes -4 on the first step.
		Assert.Equal(-4, coin.GetComponent<SpriteRenderer>().sortingOrder);
		Assert.Single(cloth.forces);
		Host.Run(0.6f, 0.05f);
		// By 0.65 s the coin is kinematic and its script disabled. The smoke has stopped emitting,
		// with its particle size shrunk to 0.01 or less.
		Assert.True(coin.rigidbody2D.isKinematic);
		Assert.False(coin.enabled);
		Assert.False(smoke.MySmoke.particleEmitter.emit);
		Assert.True(smoke.MySmoke.particleEmitter.maxSize <= 0.01f);
		// Putting the pot's body to sleep lets it settle. Within 3 s its Rigidbody and the
		// component are gone, and the smoke has been replaced by a SmokeEnd copy.
		prop.rigidbody.Sleep();
		Host.Run(3f, 0.05f);
		Assert.Null(prop.GetComponent<Rigidbody>());
		Assert.True(prop == null);
		Assert.Null(GameObject.Find("Smoke"));
		Assert.NotNull(GameObject.Find("SmokeEnd(Clone)"));
		// After 7 s more, the coin's Rigidbody2D, its BoxCollider2D and the CoinFreeze itself are
		// removed too.
		Host.Run(7f, 0.1f);
		Assert.Null(coinObject.GetComponent<Rigidbody2D>());
		Assert.Null(coinObject.GetComponent<BoxCollider2D>());
		Assert.True(coin == null);
		NoScriptErrors();
	}

	[Fact]
	public void MagicShieldDrainsWhileHeldAndRegainsAfter()
	{
		CannonFire cannon = Make<CannonFire>("Cannon");
		// The cannon is disabled so it runs no logic of its own. Its Frozen flag is still used
		// later to stop the shield.
		cannon.enabled = false;
		GameObject fg = new GameObject("ShieldbarFG"), bg = new GameObject("ShieldbarBG");
		MagicShield shield = Make<MagicShield>("Shield");
		shield.gameObject.AddComponent<MeshRenderer>();
		SphereCollider sphere = shield.gameObject.AddComponent<SphereCollider>();
		AudioSource hum = shield.gameObject.AddComponent<AudioSource>();

		Host.Step(0.05f);
		// Holding Tab for 0.5 s shows the shield and its collider, plays the hum at volume 1 and
		// leaves the bar at 42–48 wide. Releasing hides both, the bar regrows to 57–63 within 1 s,
		// and after 8 s more both bar objects are switched off.
		Host.Press(KeyCode.Tab);
		Host.Run(0.5f, 0.05f);
		Assert.True(shield.renderer.enabled && sphere.enabled);
		Assert.Equal(1f, hum.volume);
		Assert.InRange(fg.transform.localScale.x, 42f, 48f);
		Host.Release(KeyCode.Tab);
		Host.Run(1f, 0.05f);
		Assert.False(shield.renderer.enabled || sphere.enabled);
		Assert.InRange(fg.transform.localScale.x, 57f, 63f);
		Host.Run(8f, 0.05f);
		Assert.False(fg.activeSelf || bg.activeSelf);
		Host.Press(KeyCode.Tab);
		Host.Run(0.2f, 0.05f);
		// Freezing the cannon while Tab is still held drops the shield.
		cannon.Frozen = true;
		Host.Run(0.5f, 0.05f);
		Assert.False(shield.renderer.enabled);
		NoScriptErrors();
	}

	[Fact]
	public void AnimationEventsWebcamAndTestButton()
	{
		var swing = new AnimationClip { name = "Swing", length = 1f };
		AnimationSounds sounds = Make<AnimationSounds>("Hammer");
		sounds.gameObject.AddComponent<AudioSource>();
		Animation anim = sounds.gameObject.AddComponent<Animation>();
		anim.AddClip(swing, "Swing");
		// The sound is due 0.5 s into the 1 s swing, so it is silent at 0.4 s and playing by 0.6
		// s.
		sounds.AnimationToUse = swing; sounds.SoundToPlay = new AudioClip(); sounds.TimeToPlaySound = 0.5f;
		CameraCube cube = Make<CameraCube>("Cube");
		cube.gameObject.AddComponent<MeshRenderer>();
		Make<TestGUI>("Debug");

		Host.Step();
		anim.Play("Swing");
		Host.Run(0.4f, 0.1f);
		Assert.False(sounds.audio.isPlaying);
		Host.Run(0.2f, 0.1f);
		Assert.True(sounds.audio.isPlaying);
		// The cube's material now holds a playing webcam texture, and the test GUI has drawn a
		// Click element.
		var cam = (WebCamTexture)cube.renderer.material.mainTexture;
		Assert.True(cam.isPlaying);
		Assert.Contains("Click", GUI.drawn);
		NoScriptErrors();
	}
}
