/*
 * Lets the owning player aim a cannon with A/W and D/S and fire with F or Space, charging power
 * while the key is held. Releasing fires at the charge reached, and reaching MaxPower fires at
 * once; the cannon then cools down for TimeBetweenFires. The server spawns cannonballs with
 * Network.Instantiate, while clients send the power to the server through SpawnNetShot. A Frozen
 * flag, set by RPC, blocks input and silences the cannon.
 */
using System;
using UnityEngine;

public class NetworkCannon : MonoBehaviour
{
	private UILabel AngleText;

	public float MaxPower;

	public GameObject NetworkCannonball;

	private float ShotPower;

	private float ShotAngle;

	private bool CanFire;

	public GameObject FiringSmoke;

	public GameObject FiringFire;

	private Color StandardColor;

	/// <summary>
	/// Seconds before the cannon can charge again after a shot.
	/// </summary>
	public float TimeBetweenFires;

	public float ChargeSpeed;

	private float CurrentCharge;

	private bool CooledDown;

	public Material PowerBarMat;

	private Material MyMaterial;

	private Transform MyTransform;

	private GameObject CannonStand;

	public AudioClip FuseNoise;

	private AudioClip FireNoise;

	/// <summary>
	/// Power used for FireMultiBall's impulse.
	/// </summary>
	private float MultiFirePower;

	private Rotator BigGear;

	private Rotator LittleGear;

	/// <summary>
	/// Cleared by a shot and set again only on key release, so after a full-charge shot the key
	/// must be released before charging anew.
	/// </summary>
	private bool ReadyToFire;

	private GameObject MySparks;

	public bool Frozen;

	private void Start()
	{
		MySparks = GameObject.Find("Sparks");
		MySparks.SetActive(false);
		ReadyToFire = true;
		BigGear = GameObject.Find("BigGear").GetComponent<Rotator>();
		LittleGear = GameObject.Find("LittleGear").GetComponent<Rotator>();
		AngleText = GameObject.Find("AngleText").GetComponent<UILabel>();
		// Start shows 360 minus the z angle; the repeating update 0.1 s later switches to 90 minus
		// that, so z 300 gives 30.
		AngleText.text = string.Empty + Mathf.RoundToInt(360f - base.transform.rotation.eulerAngles.z);
		FireNoise = base.audio.clip;
		CannonStand = GameObject.Find("CannonStand");
		MyTransform = base.transform;
		// Cutoff 1 shows an empty power bar.
		PowerBarMat.SetFloat("_Cutoff", 1f);
		MyMaterial = base.renderer.material;
		CooledDown = true;
		StandardColor = base.renderer.material.color;
		// The angle label refreshes every 0.075 s instead of every frame.
		base.InvokeRepeating("UpdateUnimportantStuff", 0.1f, 0.075f);
	}

	[RPC]
	private void SetFrozen(bool frozen)
	{
		Frozen = frozen;
	}

	private void UpdateUnimportantStuff()
	{
		if (base.networkView.isMine)
		{
			AngleText.text = string.Empty + (90 - Mathf.RoundToInt(360f - base.transform.rotation.eulerAngles.z));
		}
	}

	private void Update()
	{
		if (Frozen && base.audio.isPlaying)
		{
			base.audio.Stop();
		}
		if (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.W))
		{
			if (!Frozen && base.networkView.isMine)
			{
				// Raising z stops at 350 and lowering stops at 270, limiting the barrel to that
				// 80° arc. Shift turns it at 10°/s instead of 35°/s, with the gears at half speed.
				if (MyTransform.rotation.eulerAngles.z < 350f)
				{
					if (Input.GetKey(KeyCode.LeftShift))
					{
						BigGear.RotateSpeedMultiplier = 1f;
						LittleGear.RotateSpeedMultiplier = 1f;
						MyTransform.Rotate(new Vector3(0f, 0f, 10f * Time.deltaTime));
					}
					else
					{
						BigGear.RotateSpeedMultiplier = 2f;
						LittleGear.RotateSpeedMultiplier = 2f;
						MyTransform.Rotate(new Vector3(0f, 0f, 35f * Time.deltaTime));
					}
					// The stand's motor sound rises while turning and falls once a limit is
					// reached.
					CannonStand.audio.volume += 5f * Time.deltaTime;
				}
				else
				{
					BigGear.RotateSpeedMultiplier = 0f;
					LittleGear.RotateSpeedMultiplier = 0f;
					CannonStand.audio.volume -= 5f * Time.deltaTime;
				}
			}
		}
		if (Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S))
		{
			if (!Frozen && base.networkView.isMine)
			{
				if (MyTransform.rotation.eulerAngles.z > 270f)
				{
					if (Input.GetKey(KeyCode.LeftShift))
					{
						BigGear.RotateSpeedMultiplier = -1f;
						LittleGear.RotateSpeedMultiplier = -1f;
						MyTransform.Rotate(new Vector3(0f, 0f, -10f * Time.deltaTime));
					}
					else
					{
						BigGear.RotateSpeedMultiplier = -2f;
						LittleGear.RotateSpeedMultiplier = -2f;
						MyTransform.Rotate(new Vector3(0f, 0f, -35f * Time.deltaTime));
					}
					CannonStand.audio.volume += 5f * Time.deltaTime;
				}
				else
				{
					BigGear.RotateSpeedMultiplier = 0f;
					LittleGear.RotateSpeedMultiplier = 0f;
					CannonStand.audio.volume -= 5f * Time.deltaTime;
				}
			}
		}
		// With both directions held, the two turns cancel and this extra decrease offsets part of
		// the volume rise.
		if ((Input.GetKey(KeyCode.D) || Input.GetKey(KeyCode.S)) && (Input.GetKey(KeyCode.A) || Input.GetKey(KeyCode.W)) && !Frozen && base.networkView.isMine)
		{
			CannonStand.audio.volume -= 5f * Time.deltaTime;
		}
		if (!Input.GetKey(KeyCode.D) && !Input.GetKey(KeyCode.S) && !Input.GetKey(KeyCode.A) && !Input.GetKey(KeyCode.W) && base.networkView.isMine && CannonStand != null)
		{
			CannonStand.audio.volume -= 5f * Time.deltaTime;
			BigGear.RotateSpeedMultiplier = 0f;
			LittleGear.RotateSpeedMultiplier = 0f;
		}
		if (Input.GetKey(KeyCode.F) || Input.GetKey(KeyCode.Space))
		{
			if (!Frozen && base.networkView.isMine && CooledDown && ReadyToFire)
			{
				if (CurrentCharge < MaxPower)
				{
					if (base.audio.clip != FuseNoise)
					{
						base.audio.clip = FuseNoise;
						base.audio.pitch = 1f;
						base.audio.volume = 0.5f;
						base.audio.Play();
					}
					if (!MySparks.activeSelf)
					{
						MySparks.SetActive(true);
					}
					// Charge grows by ChargeSpeed per second and the bar follows: charge 5 of
					// MaxPower 10 sets cutoff 0.5, half the bar. The barrel also reddens a little
					// each frame.
					CurrentCharge += ChargeSpeed * Time.deltaTime;
					PowerBarMat.SetFloat("_Cutoff", 1f - CurrentCharge / MaxPower);
					MyMaterial.color = new Color(base.renderer.material.color.r + ChargeSpeed * 0.1f * Time.deltaTime, base.renderer.material.color.g - ChargeSpeed * 0.1f * Time.deltaTime, base.renderer.material.color.b - ChargeSpeed * 0.1f * Time.deltaTime);
				}
				else
				{
					// Full charge fires immediately and clears both flags.
					CooledDown = false;
					ReadyToFire = false;
					FireProjectile(MaxPower);
					MySparks.SetActive(false);
				}
			}
		}
		// This release check runs before ReadyToFire is restored below, so releasing after a
		// full-charge shot does not fire a second time.
		if ((Input.GetKeyUp(KeyCode.F) || Input.GetKeyUp(KeyCode.Space)) && !Frozen && base.networkView.isMine && CooledDown && ReadyToFire)
		{
			MySparks.SetActive(false);
			CooledDown = false;
			ReadyToFire = false;
			FireProjectile(CurrentCharge);
		}
		if ((Input.GetKeyUp(KeyCode.F) || Input.GetKeyUp(KeyCode.Space)) && base.networkView.isMine)
		{
			ReadyToFire = true;
		}
	}

	private void FireProjectile(float Power)
	{
		// Quick taps still fire at power 0.5.
		if (Power < 0.5f)
		{
			Power = 0.5f;
		}
		base.audio.clip = FireNoise;
		base.audio.Stop();
		base.audio.volume = 1f;
		PowerBarMat.SetFloat("_Cutoff", 1f);
		MyMaterial.color = StandardColor;
		base.animation.Play();
		UnityEngine.Object.Instantiate(FiringSmoke, MyTransform.position + MyTransform.up * 1.2f, MyTransform.rotation);
		UnityEngine.Object.Instantiate(FiringFire, MyTransform.position + MyTransform.up / 1.5f, MyTransform.rotation);
		// Clients only request the shot and the server creates the networked ball; the smoke, fire
		// and sound play locally either way.
		if (!Network.isServer)
		{
			base.networkView.RPC("SpawnNetShot", RPCMode.Server, Power);
		}
		else
		{
			GameObject cannonball = (GameObject)Network.Instantiate(NetworkCannonball, MyTransform.position + MyTransform.up * 0.75f, MyTransform.rotation, 0);
			// The impulse is 20 × power along the barrel, so power 2 gives 40.
			cannonball.rigidbody.AddForce(MyTransform.up * (20f * Power), ForceMode.Impulse);
			cannonball.rigidbody.solverIterationCount = 7;
		}
		base.audio.pitch = UnityEngine.Random.Range(0.9f, 1.2f);
		base.audio.Play();
		CurrentCharge = 0f;
		GameObject.Find("Main Camera").BroadcastMessage("StartShake");
		base.Invoke("Cooldown", TimeBetweenFires);
	}

	[RPC]
	private void SpawnNetShot(float Power)
	{
		// NaN becomes 0.5, and power is held between 0.5 and MaxPower, so 100 with MaxPower 10
		// becomes 10. Mathf.Max keeps the range valid if MaxPower is below 0.5.
		if (float.IsNaN(Power))
		{
			Power = 0.5f;
		}
		Power = Mathf.Clamp(Power, 0.5f, Mathf.Max(0.5f, MaxPower));
		GameObject cannonball = (GameObject)Network.Instantiate(NetworkCannonball, MyTransform.position + MyTransform.up * 0.75f, MyTransform.rotation, 0);
		cannonball.rigidbody.AddForce(MyTransform.up * (20f * Power), ForceMode.Impulse);
		cannonball.rigidbody.solverIterationCount = 7;
	}

	private void FireMultiBall()
	{
		UnityEngine.Object.Instantiate(FiringSmoke, MyTransform.position + MyTransform.up * 1.3f, MyTransform.rotation);
		UnityEngine.Object.Instantiate(FiringFire, MyTransform.position + MyTransform.up / 1.5f, MyTransform.rotation);
		base.audio.pitch = UnityEngine.Random.Range(0.9f, 1.2f);
		base.audio.Play();
		// Plain Instantiate, so this ball exists only on this peer; it is pushed at 7 ×
		// MultiFirePower.
		GameObject cannonball = (GameObject)UnityEngine.Object.Instantiate(NetworkCannonball, MyTransform.position + MyTransform.up * 0.75f, MyTransform.rotation);
		cannonball.rigidbody.AddForce(MyTransform.up * (7f * MultiFirePower), ForceMode.Impulse);
		cannonball.rigidbody.solverIterationCount = 7;
	}

	private void Cooldown()
	{
		CooledDown = true;
	}
}
