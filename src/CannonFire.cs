/*
 * Drives the player's cannon. Each frame, Update reads the keys to aim the barrel between about 1
 * and 90 degrees, pick inventory slots, raise the shield, and build up charge while fire is held.
 * Releasing fire, or reaching MaxPower, calls FireProjectile. It spawns the selected ball, or
 * three delayed cluster shots through FireMultiBall, then clears the charge and takes one from the
 * matching ProfileData count. CooledDown and ReadyToFire together gate firing: Cooldown restores
 * the first after TimeBetweenFires, and only a key release restores the second. Impacts cost
 * battle time, BecomeSlowed cuts the charge rate, and Frozen blocks aiming, shielding and firing.
 */
using UnityEngine;

public class CannonFire : MonoBehaviour {
	
	public GameObject PrefabTimeText;
	public GameObject TribePointer;
	public GameObject Langridge;
	private UILabel AngleText;
	
	public float MaxPower;
	public GameObject NextCannonball;
	public GameObject SelectedBallPane;
	
	private float ShotPower;
	private float ShotAngle;
	
	private bool CanFire = false;
	
	public GameObject FiringSmoke;
	public GameObject FiringFire;
	
	private Color StandardColor;
	
	public float TimeBetweenFires;
	public float ChargeSpeed;
	
	/// <summary>
	/// Grows while fire is held and is set back to 0 by FireProjectile; Update hides the power bar
	/// whenever it is exactly 0.
	/// </summary>
	private float CurrentCharge = 0;
	
	/// <summary>
	/// Set false by each shot and true again when Cooldown runs TimeBetweenFires seconds later.
	/// </summary>
	private bool CooledDown = true;
	
	
	public UISprite PowerBarMat;
	private Material MyMaterial;
	
	private Transform MyTransform;
	
	private GameObject CannonStand;
	
	/// <summary>
	/// Cleared when the shield goes up and set true again about 4 seconds later: 2 seconds to
	/// CountdownShieldRegen, then 2 more to ResetShield.
	/// </summary>
	private bool CanShield = true;
	
	public AudioSource FuseNoise;
	public AudioSource CrankNoise;
	private AudioClip FireNoise;
	
	/// <summary>
	/// Keeps the shot power for the FireMultiBall calls, because Invoke passes no arguments.
	/// </summary>
	private float MultiFirePower;
	
	/// <summary>
	/// Set false by a shot and true only on fire-key release, so holding the key at full charge
	/// gives one shot, not a stream.
	/// </summary>
	private bool ReadyToFire;
	
	public bool Frozen;
	
	public bool TutorialBehavior;
	
	//Multiplied with ChargeSpeed
	private float ChargeSpeedMultiplier = 1;
	private GameObject MyAcidFX;
	
	private Animator Cranker;
	/// <summary>
	/// Per-frame change in the quaternion z component of the local rotation, not in degrees.
	/// </summary>
	private float RotateSpeed;
	private float LastZRot;
	
	
	
	// Use this for initialization
	void Start () {
		
		Cranker = GameObject.Find ("Tribe_Cranker").GetComponent<Animator>();
		Cranker.SetBool("Crank", true);
		
		MyAcidFX = GameObject.Find ("Cannon_AcidFX");
		ChargeSpeedMultiplier = 1;
		ReadyToFire = true;
		FireNoise = audio.clip;
		CannonStand = GameObject.Find ("CannonStand");
		MyTransform = transform;
		PowerBarMat.width = 0;
		
		// Reading renderer.material gives this renderer its own material instance, so the charge
		// tint changes only this cannon.
		MyMaterial = renderer.material;
		
		CooledDown = true;
		
		// Restored by FireProjectile after the red charge tint.
		StandardColor = renderer.material.color;
		
		// Falls back to the first slot when nothing was assigned in the inspector.
		if (!SelectedBallPane)
		{
			SelectedBallPane = GameObject.Find ("ItemSlot1");
		}
		
		InvokeRepeating("UpdateUnimportantStuff", 0.1f, 0.075f);
	}
	
	/// <summary>
	/// Cuts charging to 75% for 5 seconds; for example a ChargeSpeed of 4 gives 3 per second.
	/// Cancelling first makes a second hit restart the full 5-second window rather than end on the
	/// first hit's timer.
	/// </summary>
	public void BecomeSlowed()
	{
		MyAcidFX.GetComponent<ParticleSystem>().Play();
		MyAcidFX.audio.Play ();
		
		ChargeSpeedMultiplier = 0.75f;
		
		CancelInvoke ("SlowRecovery");
		Invoke ("SlowRecovery", 5);
	}
	
	void SlowRecovery()
	{
		MyAcidFX.GetComponent<ParticleSystem>().Stop();
		MyAcidFX.audio.Stop();
		
		ChargeSpeedMultiplier = 1;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Only impacts with relative speed above 2 count. An arrow is marked Dead on its first
		// counted hit, so it cannot cost time twice.
		if (col.relativeVelocity.magnitude > 2)
		{
			if (col.gameObject.GetComponent<ArrowGuidance>())
			{
				if (col.gameObject.GetComponent<ArrowGuidance>().Dead)
				{
					return;
				}
				col.gameObject.GetComponent<ArrowGuidance>().Dead = true;
			}
			GameObject.Find ("ClockNumbers").GetComponent<BattleTimer>().AddTime(-2);
			
			GameObject Poppy = (GameObject)Instantiate(PrefabTimeText, transform.position, Quaternion.identity);
			Poppy.transform.parent = GameObject.Find ("Camera").transform;
			Poppy.transform.localScale = new Vector3(1.5f, 1.5f, 1.5f);
			// Maps the cannon's world position to the screen through Main Camera, then back to
			// world space through the UI camera, so the popup sits over the cannon.
			Poppy.transform.position = GameObject.Find ("Camera").camera.ScreenToWorldPoint(GameObject.Find ("Main Camera").camera.WorldToScreenPoint(transform.position));
			
			transform.parent.GetComponent<Animator>().SetBool("Hit", true);
			// Clears the Hit flag 0.1 s later so the hit animation plays once.
			Invoke ("TurnItOff", 0.1f);
		}	
	}
	
	void TurnItOff()
	{
		transform.parent.GetComponent<Animator>().SetBool("Hit", false);
	}
	
	void UpdateUnimportantStuff()
	{
		
	}
	
	/// <summary>
	/// Drops the shield 2 seconds after it went up, then waits 2 more seconds before it can be
	/// raised again.
	/// </summary>
	void CountdownShieldRegen()
	{
		GameObject.Find ("Cannon_Shield").GetComponent<Animator>().SetBool("Enable", false);
		Invoke ("ResetShield", 2);
	}
	
	void ResetShield()
	{
		CanShield = true;
	}
	
	Color defaultwhite = new Color(1, 1, 1, 1);
	Color invisible = new Color(1, 1, 1, 0);
	
	// Update is called once per frame
	void Update () 
	{
		if (Frozen)
		{
			FuseNoise.volume = 0;
		}
		
		if (CurrentCharge == 0)
		{
			PowerBarMat.color = invisible;
		}
		else
		{
			PowerBarMat.color = defaultwhite;
		}
		
		// A positive value means z dropped this frame; Update uses the sign as the crank
		// direction.
		RotateSpeed = LastZRot - transform.localRotation.z;
		LastZRot = transform.localRotation.z;
		
		// Any nonzero rotation is snapped to speed 1, so the crank animates at a fixed rate only
		// while the barrel turns and stops otherwise.
		Cranker.speed = Mathf.Abs(RotateSpeed * (100000 * Time.deltaTime));
		
		if (Cranker.speed != 0)
		{
			Cranker.speed = 1;
		}
		

		Cranker.SetFloat("CrankSpeed", RotateSpeed);
		
		if (Input.GetKeyDown(KeyCode.Alpha1))
		{
			GameObject.Find ("ItemSlot1").GetComponent<InventorySlot>().RemotelySelectMe();
		}
		if (Input.GetKeyDown(KeyCode.Alpha2))
		{
			GameObject.Find ("ItemSlot2").GetComponent<InventorySlot>().RemotelySelectMe();
		}
		// Keys 1 and 2 always work; keys 3 to 6 need their ProfileData unlock flag to equal 1.
		if (Input.GetKeyDown(KeyCode.Alpha3) && ProfileData.Unlock1 == 1)
		{
			GameObject.Find ("ItemSlot3").GetComponent<InventorySlot>().RemotelySelectMe();
		}
		if (Input.GetKeyDown(KeyCode.Alpha4) && ProfileData.Unlock2 == 1)
		{
			GameObject.Find ("ItemSlot4").GetComponent<InventorySlot>().RemotelySelectMe();
		}
		if (Input.GetKeyDown(KeyCode.Alpha5) && ProfileData.Unlock3 == 1)
		{
			GameObject.Find ("ItemSlot5").GetComponent<InventorySlot>().RemotelySelectMe();
		}
		if (Input.GetKeyDown(KeyCode.Alpha6) && ProfileData.Unlock4 == 1)
		{
			GameObject.Find ("ItemSlot6").GetComponent<InventorySlot>().RemotelySelectMe();
		}
	
		
		if (Frozen && audio.isPlaying)
		{
			audio.Stop ();
		}
		
		// Frozen also drops any red charge tint back to white.
		if (Frozen)
		{
			MyMaterial.color = new Color(1, 1, 1);
		}
		
		if (!Frozen && Input.GetKeyDown (KeyCode.Tab) && CanShield)
		{
			GameObject.Find ("Cannon_Shield").GetComponent<Animator>().SetBool("Enable", true);
			CanShield = false;
			Invoke ("CountdownShieldRegen", 2);
		}
		
		
		if (Input.GetKey ("a") || Input.GetKey ("w"))
		{
			if (!Frozen)
			{
				
				// Raising stops once the euler z reaches 90. LeftShift gives fine aim at 10
				// degrees a second instead of 35, and the crank sound grows only while the barrel
				// actually moves.
				if (MyTransform.rotation.eulerAngles.z < 90)
				{
					if (Input.GetKey (KeyCode.LeftShift))
					{
						MyTransform.Rotate (new Vector3(0, 0, 10 * Time.deltaTime));
					}
					else
					{
						MyTransform.Rotate (new Vector3(0, 0, 35 * Time.deltaTime));
					}
					CrankNoise.volume += 5 * Time.deltaTime;
				}
				else
				{
					CrankNoise.volume-=5*Time.deltaTime;
				}
			}
		}
		
		if (Input.GetKey ("d") || Input.GetKey("s"))
		{
			if (!Frozen)
			{
				// The lower limit is 1 rather than 0 because euler z wraps to about 359 below
				// zero, which would slip past a check against 0.
				if (MyTransform.rotation.eulerAngles.z > 1)
				{
					if (Input.GetKey (KeyCode.LeftShift))
					{
						MyTransform.Rotate (new Vector3(0, 0, -10 * Time.deltaTime));
					}
					else
					{
						MyTransform.Rotate (new Vector3(0, 0, -35 * Time.deltaTime));
					}
					CrankNoise.volume+=5*Time.deltaTime;
				}
				else
				{
					CrankNoise.volume-=5*Time.deltaTime;
				}
			}
		}
		
		
		// Pressing both directions at once fades the crank sound: this takes back what both turns
		// added and fades it by 5 a second.
		if (Input.GetKey ("d") || Input.GetKey("s"))
		{
			
			if (Input.GetKey ("a") || Input.GetKey ("w"))
			{
				if (!Frozen)
				{
					CrankNoise.volume-=15*Time.deltaTime;
				}
			}
		}
		
		// With no aim key held, the crank sound fades out.
		if (!Input.GetKey ("d") && !Input.GetKey("s") && !Input.GetKey ("a") && !Input.GetKey ("w"))
		{
			CrankNoise.volume-=5*Time.deltaTime;
		}
		
		
		if (Input.GetKey ("f") || Input.GetKey(KeyCode.Space))
		{
			if (!Frozen && CooledDown && ReadyToFire)
			{
				// Charging needs ammo in the selected slot unless in tutorial mode.
				if (SelectedBallPane.GetComponent<InventorySlot>().ObjectAmount > 0 || TutorialBehavior)
				{
					if (CurrentCharge < MaxPower)
					{
						if (FuseNoise.volume < 1)
						{
							FuseNoise.volume+=2*Time.deltaTime;
						}
						// Example: ChargeSpeed 2, multiplier 1, held 0.5 s gives charge 1, so the
						// bar is 21 wide.
						CurrentCharge += ChargeSpeed * ChargeSpeedMultiplier * Time.deltaTime;
						PowerBarMat.width = (int)(CurrentCharge * 21);
						
						// Shifts the tint toward red a little each frame, in step with the charge.
						MyMaterial.color = new Color(renderer.material.color.r + ChargeSpeed * .1f * Time.deltaTime, renderer.material.color.g - ChargeSpeed * .1f * Time.deltaTime, renderer.material.color.b - ChargeSpeed * .1f * Time.deltaTime);
					}
					else
					{
						// At MaxPower the shot goes off by itself, without waiting for release.
						CooledDown = false;
						ReadyToFire = false;
						FireProjectile(MaxPower);
					}
				}
			}
		}
		
		if (Input.GetKeyUp ("f") || Input.GetKeyUp (KeyCode.Space))
		{
			if (!Frozen && CooledDown && ReadyToFire)
			{
				CooledDown = false;
				ReadyToFire = false;
				
				// With the slot empty outside the tutorial, the release fires Langridge instead.
				if (!TutorialBehavior && SelectedBallPane.GetComponent<InventorySlot>().ObjectAmount <= 0 && !TutorialBehavior)
				{
					NextCannonball = Langridge;
				}
				
				// A tap with almost no charge still fires, because FireProjectile raises low power
				// to 0.5.
				FireProjectile(CurrentCharge);
			}
		}
		// Runs after the release check above, so a release in the same frame cannot fire a second
		// shot after an automatic full-charge shot.
		if (Input.GetKeyUp("f") || Input.GetKeyUp (KeyCode.Space))
		{
			ReadyToFire = true;
		}
		
		if (Input.GetKeyDown (KeyCode.LeftAlt))
		{
			// LeftAlt toggles the aiming guide's visibility.
			if (GameObject.Find ("GuideArrow").renderer.enabled == true)
			{
				GameObject.Find ("GuideArrow").renderer.enabled = false;
			}
			else
			{
				GameObject.Find ("GuideArrow").renderer.enabled = true;
			}
		}
	}
	
	private void FireProjectile(float Power)
	{
		
		
		FuseNoise.volume = 0;
		
		TribePointer.GetComponent<Animator>().SetBool("Point", true);
		Invoke ("DisablePointer", 0.1f);
		

		
		// Sets the minimum shot strength, so any shot is pushed with at least 500.
		if (Power < 0.5f)
		{
			Power = 0.5f;
		}
		
		
		PowerBarMat.width = 0;
		MyMaterial.color = StandardColor;
		
		// Only a ball named exactly "CannonballCluster" takes the three-shot path.
		if (NextCannonball.name != "CannonballCluster")
		{
			
			GameObject Smoke = (GameObject)(Instantiate (FiringSmoke, MyTransform.position + MyTransform.right * 1.5f, MyTransform.rotation));
			Smoke.transform.parent = transform;
			
			Instantiate (FiringFire, MyTransform.position + MyTransform.right * 1.5f, MyTransform.rotation);
			
			GameObject CurrentBall = (GameObject)(Instantiate (NextCannonball, MyTransform.position + MyTransform.right * .75f, MyTransform.rotation));
			
			// Other balls scale with power, for example 3 gives a force of 3000; Langridge always
			// gets a fixed 4000.
			if (NextCannonball != Langridge)
			{
				CurrentBall.rigidbody2D.AddForce (MyTransform.right * Power * 1000);
			}
			else
			{
				CurrentBall.rigidbody2D.AddForce (MyTransform.right * 4000);
			}
			
			audio.pitch = Random.Range (0.9f, 1.2f);
			audio.Play ();
		}
		else
		{
			// Three volleys at 0, 0.05 and 0.1 seconds share the same power.
			MultiFirePower = Power;
			Invoke ("FireMultiBall", 0);
			Invoke ("FireMultiBall", 0.05f);
			Invoke ("FireMultiBall", 0.1f);
		}
		
		CurrentCharge = 0;
		
		GameObject.Find ("Main Camera").BroadcastMessage("StartShake");
		
		
		Invoke ("Cooldown", TimeBetweenFires);
		
		
		// Takes one from the ProfileData count picked by ObjectHeldID 0 to 5, only when the slot
		// holds ammo and this is not the tutorial; other IDs change nothing.
		if (SelectedBallPane.GetComponent<InventorySlot>().ObjectAmount > 0 && !TutorialBehavior)
		{
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 0)
			{
				ProfileData.CannonBalls--;
			}
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 1)
			{
				ProfileData.ClusterBalls--;
			}
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 2)
			{
				ProfileData.SpikeBalls--;
			}
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 3)
			{
				ProfileData.MagmaBalls--;
			}
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 4)
			{
				ProfileData.AcidSludgeBalls--;
			}
			if (SelectedBallPane.GetComponent<InventorySlot>().ObjectHeldID == 5)
			{
				ProfileData.MagnetBalls--;
			}
		}
	}
	
	void DisablePointer()
	{
		TribePointer.GetComponent<Animator>().SetBool("Point", false);
	}
	
	/// <summary>
	/// Each call fires one cluster volley with its own smoke, fire and randomly pitched sound. It
	/// spawns nothing if the next ball was changed to a non-cluster type before the Invoke ran.
	/// </summary>
	private void FireMultiBall()
	{
		if (NextCannonball.name.Contains ("Cluster"))
		{
			Instantiate (FiringSmoke, MyTransform.position + MyTransform.right * 1.3f, MyTransform.rotation);
			
			Instantiate (FiringFire, MyTransform.position + MyTransform.right /1.5f, MyTransform.rotation);
			
			audio.pitch = Random.Range (0.9f, 1.2f);
			audio.Play ();
			
			
			float Sway = Random.Range (-0.15f, 0.15f);
			
			GameObject CurrentBall = (GameObject)(Instantiate (NextCannonball, MyTransform.position + MyTransform.right * .75f, MyTransform.rotation));
			CurrentBall.rigidbody2D.AddForce (MyTransform.right * MultiFirePower * 1000);
			
		}
	}
	
	/// <summary>
	/// Brings back only the cooldown half of the gate; a shot still needs ReadyToFire, which only a
	/// key release restores.
	/// </summary>
	private void Cooldown()
	{
		CooledDown = true;
	}
}
