/*
 * Runs one beast battle. Start dresses the scene, recolors the shared beast texture, starts the
 * music and rolls traits, and then the beast cycles through Roar, Think, FindRock and ThrowRock on
 * timed Invoke calls. Health runs from 0 to 100 and is shared by Burn, Regenerate, ApplyDamage and
 * HurtEffect, each of which redraws the bar. The first drop to zero starts Death, which freezes
 * the cannon, stops the BattleTimer, shows the victory panel and pays out unlocks or coins.
 * StartEscape instead hides the beast and shows the failure panel.
 */
using UnityEngine;
using System.Collections;

public class Beast_Behavior : MonoBehaviour {

	public AudioClip MyMusic;

	public GameObject Boulder;

	public AudioClip Roar1;
	public AudioClip Rummaging1;
	public AudioClip HurlRock1;
	public AudioClip Hurt1;

	public Texture2D NormalSprite;
	public Texture2D FireSprite;
	public Texture2D ExplosionSprite;
	public Texture2D AcidSprite;
	public Texture2D MagnetSprite;

	public GameObject[] Garbage;

	private ImpactSounds myimpactsfx;

	/// <summary>
	/// True only from FindRock until ThrowRock, Roar or death, and collisions count only inside
	/// that window.
	/// </summary>
	private bool Vulnerable;
	private bool Dying;
	/// <summary>
	/// Clamped to 0..100 in most paths; 100 draws a bar 130 wide.
	/// </summary>
	private int Health;
	private float RummageSpeed;
	private GameObject HealthReadout;
	private Animator myAnimator;
	private int TimesRoared;
	private int Timekeeper;
	public bool MagnetGod; public bool FireGod; public bool AcidGod; public bool ExplosiveGod;

	private bool MoreHealth;
	private bool LessHealth;
	private bool Vampiric;
	private bool Fast;
	private bool Slow;
	private bool Regenerating;

	private float SpeedMult;
	/// <summary>
	/// Scales incoming damage: 0.75 for Tough, 1.25 for Frail, otherwise 1.
	/// </summary>
	private float DamageMult;

	public GameObject MagnetSphere;
	public GameObject MoltenBoulder;
	public GameObject Bomb;
	public GameObject MyFire;
	public GameObject RoarFX;

	// Use this for initialization
	void Start () {

		MyFire.particleSystem.Stop();

		SpeedMult = 1.0f;
		DamageMult = 1.0f;

		// Sets the battle mood: lightning on, a dim bluish sunlight, sky factors swapped, and the
		// cosmos stopped at 225 degrees.
		GameObject.Find("Zeus").GetComponent<LightningCreator>().ThrowBolts = true;
		GameObject.Find("SunLight").light.color = new Color(0.3f, 0.3f, 0.5f);
		GameObject.Find("SkyPlane").renderer.material.SetFloat("_Factor1", 0.0f);
		GameObject.Find("SkyPlane").renderer.material.SetFloat("_Factor2", 1.0f);
		GameObject.Find("Cosmos").GetComponent<Rotator>().enabled = false;
		GameObject.Find("Cosmos").transform.rotation = Quaternion.Euler(new Vector3(0.0f, 0.0f, 225.0f));

		// BeastName reads the god flags, so they must be set before Start runs for the label to
		// match the variant.
		GameObject.Find("BEAST_HEALTH").GetComponent<UILabel>().text = BeastName();

		// Each variant copies its pixels into the one shared Sprites/Beast texture, and Apply
		// uploads them. The checks are separate, so if several god flags were set, the last branch
		// to run (Magnet) would decide the colors.
		if(!AcidGod && !ExplosiveGod && !MagnetGod && !FireGod)
		{
			Color[] ColorMap = Resources.Load<Texture2D>("Sprites/Beast_Normal").GetPixels();
			Resources.Load<Texture2D>("Sprites/Beast").SetPixels(ColorMap);
			Resources.Load<Texture2D>("Sprites/Beast").Apply();

		}

		if(AcidGod)
		{
			Color[] ColorMap = Resources.Load<Texture2D>("Sprites/Beast_Acid").GetPixels();
			Resources.Load<Texture2D>("Sprites/Beast").SetPixels(ColorMap);
			Resources.Load<Texture2D>("Sprites/Beast").Apply();
		}

		if(ExplosiveGod)
		{
			Color[] ColorMap = Resources.Load<Texture2D>("Sprites/Beast_Explosion").GetPixels();
			Resources.Load<Texture2D>("Sprites/Beast").SetPixels(ColorMap);
			Resources.Load<Texture2D>("Sprites/Beast").Apply();
		}
		if(FireGod)
		{
			Color[] ColorMap = Resources.Load<Texture2D>("Sprites/Beast_Fire").GetPixels();
			Resources.Load<Texture2D>("Sprites/Beast").SetPixels(ColorMap);
			Resources.Load<Texture2D>("Sprites/Beast").Apply();
		}

		if(MagnetGod)
		{
			Color[] ColorMap = Resources.Load<Texture2D>("Sprites/Beast_Magnet").GetPixels();
			Resources.Load<Texture2D>("Sprites/Beast").SetPixels(ColorMap);
			Resources.Load<Texture2D>("Sprites/Beast").Apply();
		}



		GameObject.Find("Main Camera").audio.clip = MyMusic;
		GameObject.Find("Main Camera").audio.volume = 0.45f;
		GameObject.Find("Main Camera").audio.Play();
		

		ProfileData.JujuBowl = 0;

		Destroy(GameObject.Find("Panel_Powers"));
		Destroy(GameObject.Find("Panel_PowerLabels"));
		Destroy(GameObject.Find("Panel_PowersDisabled"));

		myAnimator = GetComponent<Animator>();
		HealthReadout = GameObject.Find("BeastHealthFG");
		// Health must be set before RedrawHealth, which sizes the HealthReadout found just above.
		Health = 100;
		RedrawHealth();
		RummageSpeed = 1.0f;
		myimpactsfx = GetComponent<ImpactSounds>();

		// This first Roar, one second in, starts the Roar and Think cycle.
		Invoke("Roar", 1.0f);

		GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text = string.Empty;

		if(!AcidGod && !ExplosiveGod && !MagnetGod && !FireGod) //If not vs a godlike beast...
		{

			// Integer Random.Range excludes its upper bound, so each roll is 0 or 1 and each trait
			// gets half a chance. Frail and Slow are only possible when Tough and Fast failed, so
			// each ends up at a quarter and never appears with its opposite.
			int Roll = Random.Range(0, 2);
			if(Roll == 0)
			{
				MoreHealth = true;
			}

			Roll = Random.Range(0, 2);
			if(Roll == 0 && !MoreHealth)
			{
				LessHealth = true;
			}

			Roll = Random.Range(0, 2);
			if(Roll == 0)
			{
				Vampiric = true;
			}

			Roll = Random.Range(0, 2);
			if(Roll == 0)
			{
				Fast = true;
			}

			Roll = Random.Range(0, 2);
			if(Roll == 0 && !Fast)
			{
				Slow = true;
			}

			Roll = Random.Range(0, 2);

			if(Roll == 0)
			{
				Regenerating = true;
			}

			if(MoreHealth){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Tough ";}
			if(LessHealth){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Frail ";}	
			if(Vampiric){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Leeches ";}
			if(Regenerating){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Regenerates ";}
			if(Fast){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Fast ";}
			if(Slow){GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text += "Slow";}

			// Fast gives 1.1 and Slow 0.9. Tough takes a quarter off each hit, and Frail adds a
			// quarter.
			if(Fast){SpeedMult = 1.1f;}
			if(Slow){SpeedMult = 0.9f;}
			if(MoreHealth){DamageMult = 0.75f;}
			if(LessHealth){DamageMult = 1.25f;}

			if(Regenerating){InvokeRepeating("Regenerate", 2.0f, 2.0f);}
		}

		else
		{
			GameObject.Find("BEAST_BUFFS").GetComponent<UILabel>().text = "Godlike Powers";
		}

		// Burn runs every second for the whole fight, but it only drains health while MyFire is
		// active.
		InvokeRepeating("Burn", 1.0f, 1.0f);
	}

	/// <summary>
	/// Sets the bool for one frame and then clears it, so the Animator sees a one-shot pulse rather
	/// than a held state.
	/// </summary>
	IEnumerator PlayAnim (string anim)
	{
		myAnimator.SetBool(anim, true);
		yield return new WaitForEndOfFrame();
		myAnimator.SetBool(anim, false);
	}

	void Burn()
	{
		// Stops at 1, so fire alone can bring the beast low but never kill it.
		if(Health > 1 && MyFire.activeSelf)
		{
			Health -= 1;
			RedrawHealth();
		}
	}

	/// <summary>
	/// Heals only a living beast and caps at 100; for example, 97 plus Roar's 5 gives 100.
	/// </summary>
	void Regenerate(int amount = 1)
	{
		if(Health > 0)
		{
			Health += amount;
			if(Health > 100)
			{
				Health = 100;
			}
			RedrawHealth();
		}
	}

	/// <summary>
	/// This parameterless overload exists because InvokeRepeating can only call a method that takes
	/// no arguments.
	/// </summary>
	void Regenerate(){ Regenerate(1); }

	void RedrawHealth()
	{
		// The cast truncates: 37 health gives 48.1, drawn 48 wide.
		HealthReadout.GetComponent<UISprite>().width = (int)(Health * 1.3f); 
	}

	public void ApplyDamage(int amount)
	{
		// The cast truncates after scaling: 10 damage takes 7 from a Tough beast and 12 from a
		// Frail one.
		Health -= (int)(amount * DamageMult);

		if(Health < 0)
		{
			Health = 0;
		}

		// Death starts once; damage landing after that finds the beast already dying.
		if(Health <= 0 && !Dying)
		{
			StartCoroutine("Death");
		}
		RedrawHealth();
	}

	void Think()
	{
		// Integer Range(1, 100) yields 1 to 99, so 21 to 99 (79 of 99) fetch a rock and the rest
		// roar. A dying beast fetches instead of roaring.
		if(Random.Range(1, 100) > 20)
		{
			if(!Dying)
			{
				Invoke("FindRock", 1.0f);
			}
		}
		else
		{
			if(!Dying)
			{
				Invoke("Roar", 1.0f);
			}
			else
			{
				Invoke("FindRock", 1.0f);
			}
		}
	}

	void Roar()
	{
		// Clears all action flags and pending steps so a roar interrupts whatever the beast was
		// doing, and closes the fetch window until the next FindRock.
		Vulnerable = false;
		GetComponent<Animator>().SetBool("Rummage", false);
		GetComponent<Animator>().SetBool("BendOver", false);
		GetComponent<Animator>().SetBool("Throw", false);

		CancelInvoke("Think");
		CancelInvoke("FindRock");
		CancelInvoke("ThrowRock");

		RoarFX.particleSystem.Play();

		// Every roar heals 5 and puts out the fire, so Burn stops draining until MyFire is active
		// again.
		Regenerate(5);

		MyFire.SetActive(false);

		// God variants add effects here: Nemmel slows the cannon, and Lumamon drops four molten
		// boulders at random x between -7 and 7, twelve units up.
		if(AcidGod)
		{
			GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().BecomeSlowed();
		}

		if(FireGod)
		{
			Instantiate(MoltenBoulder, new Vector3(Random.Range(-7.0f, 7.0f), 12.0f, 0.0f), Quaternion.identity);
			Instantiate(MoltenBoulder, new Vector3(Random.Range(-7.0f, 7.0f), 12.0f, 0.0f), Quaternion.identity);
			Instantiate(MoltenBoulder, new Vector3(Random.Range(-7.0f, 7.0f), 12.0f, 0.0f), Quaternion.identity);
			Instantiate(MoltenBoulder, new Vector3(Random.Range(-7.0f, 7.0f), 12.0f, 0.0f), Quaternion.identity);
		}

		GameObject.Find("Main Camera").GetComponent<CameraShake>().StartShake();
		myimpactsfx.MakeCustomNoise(Roar1, 4.0f);

		// Think is rescheduled only for a living beast, which keeps the cycle going.
		if(!Dying)
		{
			Invoke("Think", 1.0f);
		}
	}

	void FindRock()
	{
		StartCoroutine("PlayAnim", "BendOver");
		StartCoroutine("PlayAnim", "Rummage");
		myimpactsfx.MakeCustomNoise(Rummaging1, 4.0f);

		// Opens the damage window, which ThrowRock closes two seconds later.
		Vulnerable = true;

		Invoke("ThrowRock", 2.0f);
	}

	/// <summary>
	/// Spawns two random Garbage pieces at the same spot and flings them in mirrored directions
	/// with opposite spin.
	/// </summary>
	public void MakeGarbage()
	{
		int i;
		i = Random.Range(0, Garbage.Length);
		GameObject bro = (GameObject)Instantiate(Garbage[i], transform.position + new Vector3(-0.5f, 0.5f, 0.0f), transform.rotation);

		bro.rigidbody2D.AddForce(new Vector2(175.0f, 150.0f));
		bro.rigidbody2D.AddTorque(25);

		i = Random.Range(0, Garbage.Length);
		bro = (GameObject)Instantiate(Garbage[i], transform.position + new Vector3(-0.5f, 0.5f, 0.0f), transform.rotation);

		bro.rigidbody2D.AddForce(new Vector2(-175.0f, 150.0f));
		bro.rigidbody2D.AddTorque(-25);
	}

	/// <summary>
	/// Only closes the window and plays the throw sound and animation; the rock itself comes from
	/// ThrowBoulder.
	/// </summary>
	void ThrowRock()
	{

		Vulnerable = false;

		myimpactsfx.MakeCustomNoise(HurlRock1, 5.0f);
		
		StartCoroutine("PlayAnim", "Throw");

	}

	/// <summary>
	/// Spawns a dynamic boulder thrown left with random upward force and spin, then schedules the
	/// next Think so the cycle continues.
	/// </summary>
	public void ThrowBoulder()
	{
		GameObject THEROCK;

		THEROCK = (GameObject)Instantiate(Boulder, transform.position + new Vector3(-0.5f, 0.6f, 0.0f), Quaternion.identity);

		THEROCK.rigidbody2D.isKinematic = false;
		THEROCK.rigidbody2D.AddTorque(Random.Range(100, 200));
		THEROCK.rigidbody2D.AddForce(new Vector3(-700.0f, Random.Range(500.0f, 900.0f), 0.0f));

		Invoke("Think", 1.0f);
	}

	void OnCollisionEnter2D(Collision2D col)
	{
		// Boulders are ignored by name. Other hits must exceed a relative speed of 2 while the
		// beast is vulnerable, and here they only play the Hurt and Block animations without
		// touching Health.
		if(!col.gameObject.name.Contains("Boulder"))
		{

			if(col.relativeVelocity.magnitude > 2.0f && Vulnerable)
			{
				StartCoroutine("PlayAnim", "Hurt");
				StartCoroutine("PlayAnim", "Block");
			}
		}
	}

	/// <summary>
	/// Resets the cycle: every pending action is dropped, and Think returns after 1.5 seconds.
	/// </summary>
	public void HurtEffect()
	{
		CancelInvoke("Think");
		CancelInvoke("ThrowRock");
		CancelInvoke("FindRock");
		CancelInvoke("Roar");
		Invoke("Think", 1.5f);

		if(Health > 0)
		{
			// A hit costs 5 scaled by DamageMult and truncated, which is 3 for Tough and 6 for
			// Frail.
			Health -= (int)(5 * DamageMult);
			RedrawHealth();
			GetComponent<ImpactSounds>().MakeCustomNoise(Hurt1, 4.0f);
		}
	
		if(Health <= 0 && !Dying)
		{
			// Think was just rescheduled above, so it is cancelled again before dying.
			CancelInvoke("Think");
			StartCoroutine("Death");
		}
	}

	IEnumerator Death()
	{
		CancelInvoke("RedrawHealth");

		GameObject.Find("BEAST_BUFFS").SetActive(false);
		GameObject.Find("BEAST_HEALTH").SetActive(false);
		GameObject.Find("Panel_BeastHealthBar").SetActive(false);
		GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().CancelInvoke("CountDown");
		GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().CancelInvoke("AddTime");
		GameObject.Find("Main Camera").audio.Stop();
		GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
		GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().BeastWinScreen.SetActive(true);

		// Each god's message reads its unlock flag before that flag is set further down. A first
		// win therefore announces the new shot, and any later win pays 500 coins instead.
		if(ExplosiveGod)
		{
			if(ProfileData.Unlock1 != 1)
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Genix has fallen! The secrets of his explosive boulders are yours. You can now make Explosive Shot at the Workshop.";
			}
			else
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Genix has fallen! You've already unlocked his secrets, but you hock one of his teeth for 500 gold.";
				ProfileData.TotalCoins += 500;
			}
		}
		
		if(FireGod)
		{
			if(ProfileData.Unlock2 != 1)
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Lumamon has fallen! The secrets of his magical flames are yours. You can make Magma Shot at the Workshop.";
			}
			else
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Lumamon has fallen! You've already unlocked his secrets, but you hock one of his teeth for 500 gold.";
				ProfileData.TotalCoins += 500;
			}
		}
		
		if(AcidGod)
		{
			if(ProfileData.Unlock3 != 1)
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Nemmel has fallen! The secrets of his corrosive nature are yours. You can make Acid Shot at the Workshop.";
			}
			else
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Nemmel has fallen! You've already unlocked his secrets, but you hock one of his teeth for 500 gold.";
				ProfileData.TotalCoins += 500;
			}
		}
		
		if(MagnetGod)
		{
			if(ProfileData.Unlock4 != 1)
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Szalec has fallen! The secrets of his destructive magnetism are yours. You can make Magnet Shot at the Workshop.";
			}
			else
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "Szalec has fallen! You've already unlocked his secrets, but you hock one of his teeth for 500 gold.";
				ProfileData.TotalCoins += 500;
			}
		}
		
		if(!ExplosiveGod && !FireGod && !AcidGod && !MagnetGod)
		{
			// An ordinary beast raises GrinderChance by 5 up to 75, so 70 becomes 75; from 75 on,
			// the reward is 500 coins.
			if(ProfileData.GrinderChance < 75)
			{
				ProfileData.GrinderChance += 5;
			}
			else
			{
				GameObject.Find("BeastSuccessLabel").GetComponent<UILabel>().text = "You've defeated the beast, but the stone grinder is already at maximum efficiency. A pristine tooth has been traded for 500 gold.";
				ProfileData.TotalCoins += 500;
			}
		}
		
		// Clamps values already above 75, such as 78, back to 75.
		if(ProfileData.GrinderChance > 75)
		{
			ProfileData.GrinderChance = 75;
		}

		// Death runs synchronously up to its first yield, so Dying is already true when
		// StartCoroutine returns and a later hit cannot start Death again.
		Dying = true;
		Vulnerable = false;
		CancelInvoke("Think");
		CancelInvoke("FindRock");
		CancelInvoke("Roar");
		CancelInvoke("ThrowRock");
		CancelInvoke("ThrowBoulder");
		CancelInvoke("ToggleVulnerability");
		CancelInvoke("AttachRock");
		GetComponent<Animator>().SetBool("Idle", false);
		GetComponent<Animator>().SetBool("Die", true);

		if(ExplosiveGod){ProfileData.Unlock1 = 1;}
		if(FireGod){ProfileData.Unlock2 = 1;}
		if(AcidGod){ProfileData.Unlock3 = 1;}
		if(MagnetGod){ProfileData.Unlock4 = 1;}

		// Die is held for half a second and then cleared so it does not retrigger; the fire is put
		// out four seconds after that.
		yield return new WaitForSeconds(0.5f);
		GetComponent<Animator>().SetBool("Die", false);

		yield return new WaitForSeconds(4.0f);
		MyFire.SetActive(false);
	}

	public void StartEscape()
	{
		StartCoroutine("Escape");
	}

	IEnumerator Escape()
	{
		// Stops lightning, music and the cannon and drops every pending action, then strikes and
		// flashes before hiding the sprite.
		GameObject.Find("Zeus").GetComponent<LightningCreator>().ThrowBolts = false;
		GameObject.Find("Main Camera").audio.Stop();
		GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
		Vulnerable = false;
		CancelInvoke("Think");
		CancelInvoke("FindRock");
		CancelInvoke("Roar");
		CancelInvoke("ThrowRock");
		CancelInvoke("ThrowBoulder");
		CancelInvoke("ToggleVulnerability");
		CancelInvoke("AttachRock");
		GameObject.Find("Zeus").GetComponent<LightningCreator>().Strike();
		GameObject.Find("BeastEscapeFlash").GetComponent<Animator>().SetTrigger("Flash");
		yield return new WaitForSeconds(0.2f);
		GetComponent<SpriteRenderer>().enabled = false;
		yield return new WaitForSeconds(3.0f);
		// The failure panel appears about 3.2 seconds after the escape starts.
		GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().BeastFailScreen.SetActive(true);
	}

	/// <summary>
	/// The four gods have fixed names. An ordinary beast gets a syllable and a suffix (15 of each),
	/// plus an epithet when Range(0, 100) lands on 51 to 99, for example "Snarlfang the Foul".
	/// </summary>
	string BeastName()
	{
		if(AcidGod)
		{
			return "Nemmel";
		}
		else if(FireGod)
		{
			return "Lumamon";
		}
		else if(ExplosiveGod)
		{
			return "Genix";
		}
		else if(MagnetGod)
		{
			return "Szalec";
		}
		else
		{
			if(!AcidGod && !FireGod && !ExplosiveGod && !MagnetGod)
			{
				string[] Syllables = {"Snarl", "Puke", "Rip", "Fur", "Gurgle", "Fester", "Big", "Snap", "Fierce", "Red", "Black", "Blister", "Fat", "Jiggle", "Flesh"};
				string[] Suffixes = {"fist", "punch", "thrower", "belch", "tosser", "tearer", "fang", "tooth", "vortex", "slicer", "crusher", "biter", "spitter", "burner", "chunk"};
				string[] Epithets = {" the Foul", " the Maniac", " the Monster", " the Greedy", " the Flatulent", " the Strong", " the Swift", " the Sneaky", " the Stupid", " the Rotund", " the Loud", " the Terror", " the Dream Eater", " the Kneecapper", " the Musty"};
				
				string NewName = Syllables[Random.Range(0, Syllables.Length)];
				NewName += Suffixes[Random.Range(0, Suffixes.Length)];
				
				if(Random.Range(0, 100) > 50)
				{
					NewName += Epithets[Random.Range(0, Epithets.Length)];
				}
				
				return NewName;
			}
			else
			{
				return "The Beast";
			}
		}
	}
}
