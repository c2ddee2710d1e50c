/*
 * A breakable crate. On start it picks which resource kinds it holds and randomly shifts its
 * amount. Each fast enough 2D collision takes one of three health points, pulses the crate's scale
 * and swaps the health bar sprite. At zero health, Squeeze waits half a second and then calls
 * GiveResources, which spawns pickups, adds to the static ProfileData battle totals and lowers the
 * count of crates left. If the last crate breaks while a win is still possible, it ends the
 * battle: it stops the timers, freezes the cannon, shows the wrap-up panel and removes the power
 * panels.
 */
using UnityEngine;
using System.Collections;

public class ResourceBlock : MonoBehaviour {
	
	public int ResourceAmount;
	public int AmountStagger;
	
	public bool ResourcesAreRandom;
	public bool ContainsMeat;
	public bool ContainsStone;
	public bool ContainsOre;
	public bool ContainsCoins;
	
	private int TotalResourceTypes;
	
	public GameObject MeatItem;
	public GameObject StoneItem;
	public GameObject OreItem;
	public GameObject CoinsItem;
	
	public AudioClip BreakRewardSound;
	public AudioClip StrikeSound;
	
	public GameObject BreakEffect;
	
	private int Randomizer;
	private bool RandomizedValue;
	
	public GameObject ExplosionFX;
	
	private bool CantBreak;
	
	private int Health;
	
	public GameObject MyHealthBar;
	private bool CanBeHit;
	
	public Sprite Damaged1;
	public Sprite Damaged2;
	
	Vector3 DefaultSize;
	
	GameObject WrapupWindow;
	
	
	void Start () {
		// GameObject.Find only finds active objects, so the wrap-up panel is looked up before
		// HideWrapWindow deactivates it; GiveResources reactivates it later through this
		// reference.
		WrapupWindow = GameObject.Find("Panel_BattleWrapUp");
		Invoke("HideWrapWindow", 0.1f);
		CanBeHit = true;
		DefaultSize = transform.localScale;
		// Three points: a hit leaving 2 shows Damaged1, leaving 1 shows Damaged2, and reaching 0
		// starts Squeeze.
		Health = 3;
		//Generate which resources it will contain...
		if(ResourcesAreRandom)
		{
			ContainsMeat = GenerateRandomBool ();
			ContainsOre = GenerateRandomBool ();
			ContainsStone = GenerateRandomBool();
			ContainsCoins = GenerateRandomBool();
		}
		// TotalResourceTypes counts the enabled kinds and is the divisor that splits
		// ResourceAmount among them in GiveResources.
		if (ContainsMeat)
		{
			TotalResourceTypes += 1;
		}
		if (ContainsOre)
		{
			TotalResourceTypes += 1;
		}
		if (ContainsStone)
		{
			TotalResourceTypes += 1;
		}
		if (ContainsCoins)
		{
			TotalResourceTypes += 1;
		}
		
		// The integer Random.Range excludes its maximum, so with ResourceAmount 10 and
		// AmountStagger 3 the result lies between 7 and 12.
		ResourceAmount += Random.Range(-AmountStagger, AmountStagger);
	}
	
	void HideWrapWindow()
	{
		if (WrapupWindow)
		{
			WrapupWindow.SetActive(false);
		}
	}
	
	public bool GenerateRandomBool()
	{
		// The float roll in [0, 2.9) is truncated to 0, 1 or 2, and only 0 gives false, so each
		// flag is true about 1.9/2.9, roughly two times in three.
		Randomizer = (int)Random.Range(0, 2.9f);
		if (Randomizer >= 1)
		{
			RandomizedValue = true;
		}
		else
		{
			RandomizedValue = false;
		}
		
		return RandomizedValue;
	}
	
	void OnCollisionEnter2D(Collision2D col)
	{
		// Only impacts above 4 units per second count, and CanBeHit stays false during HitEffect
		// so one strike is not counted several times.
		if (col.relativeVelocity.magnitude > 4f  && CanBeHit)
		{
			Health -= 1;
			if (Health <= 0)
			{
				StartCoroutine("Squeeze");
			}
			else
			{
				StartCoroutine("HitEffect");
			}
			
			if (Health == 2)
			{
				MyHealthBar.GetComponent<SpriteRenderer>().sprite = Damaged1;
			}
			if (Health == 1)
			{
				MyHealthBar.GetComponent<SpriteRenderer>().sprite = Damaged2;
			}
		}
	}
	
	/// <summary>
	/// Grows the scale by 0.1 in two steps, then shrinks it back over about 0.15 seconds, so the
	/// net change is zero; hits are re-enabled only if the crate still has health.
	/// </summary>
	IEnumerator HitEffect()
	{
		Vector3 fxvector = new Vector3(0.05f, 0.05f, 0.05f);
		CanBeHit = false;
		GetComponent<ImpactSounds>().MakeCustomNoise(StrikeSound, 1.5f);
		transform.localScale += fxvector;
		yield return new WaitForSeconds(0.05f);
		transform.localScale += fxvector;
		yield return new WaitForSeconds(0.05f);
		transform.localScale -= fxvector;
		yield return new WaitForSeconds(0.05f);
		transform.localScale -= fxvector;
		if (Health > 0)
		{
			CanBeHit = true;
		}
	}
	
	/// <summary>
	/// Blocks further hits, plays this object's AudioSource and removes the health bar, then delays
	/// the reward by half a second.
	/// </summary>
	IEnumerator Squeeze()
	{
		CanBeHit = false;
		audio.Play();
		Destroy(MyHealthBar);
		yield return new WaitForSeconds(0.5f);
		GiveResources();
	}
	
	void GiveResources()
	{
		// CantBreak makes the reward and the destruction run only once, even if this method is
		// reached again.
		if (CantBreak == false)
		{
			CantBreak = true;
			Instantiate(BreakEffect, transform.position, Quaternion.Euler(new Vector3(0, 0, 0)));
			
			if (ContainsMeat)
			{
				// Integer division happens before the multiplier, and the result is truncated: 10
				// split over 3 types gives 3, and 3 × 1.5 = 4.5 becomes 4. The loop runs while i
				// <= MeatAmount, so 4 spawns five pickups while the battle total gains 4.
				int MeatAmount = (int)(((ResourceAmount/TotalResourceTypes))*ProfileData.DifficultyMultiplier);
				int i = 0;
				while(i <= MeatAmount)
				{
					Instantiate(MeatItem, transform.position, Quaternion.identity);
					i++;
				}
				ProfileData.MeatDuringBattle += MeatAmount;
			}
			
			if (ContainsOre)
			{
				int OreAmount = (int)(((ResourceAmount/TotalResourceTypes))*ProfileData.DifficultyMultiplier);
				int i = 0;
				while(i <= OreAmount)
				{
					Instantiate(OreItem, transform.position, Quaternion.identity);
					i++;
				}
				ProfileData.OreDuringBattle += OreAmount;
			}
			
			if (ContainsCoins)
			{
				int CoinsAmount = (int)(((ResourceAmount/TotalResourceTypes))*ProfileData.DifficultyMultiplier);
				int i = 0;
				while(i <= CoinsAmount)
				{
					Instantiate(CoinsItem, transform.position, Quaternion.identity);
					i++;
				}
				ProfileData.GoldDuringBattle += CoinsAmount;
			}
			
			if (ContainsStone)
			{
				int StoneAmount = (int)(((ResourceAmount/TotalResourceTypes))*ProfileData.DifficultyMultiplier);
				int i = 0;
				while(i <= StoneAmount)
				{
					Instantiate(StoneItem, transform.position, Quaternion.identity);
					i++;
				}
				ProfileData.StoneDuringBattle += StoneAmount;
			}
			
			
			ProfileData.CratesLeft -= 1;
			
			// Reaching zero crates ends the battle only while ProfileData.CanStillWin holds.
			if (ProfileData.CratesLeft == 0 && ProfileData.CanStillWin)
			{
				GameObject.Find("ProfileData").GetComponent<TaskHandler>().Event_WinStreak();
				// A large combat at multiplier 1 sets Unlock1 and Unlock2; at 1.5 it sets Unlock3
				// and Unlock4.
				if (ProfileData.NextCombatSize == "Large" && ProfileData.DifficultyMultiplier == 1)
				{
					ProfileData.Unlock1 = 1;
					ProfileData.Unlock2 = 1;
				}
				if (ProfileData.NextCombatSize == "Large" && ProfileData.DifficultyMultiplier == 1.5f)
				{
					ProfileData.Unlock3 = 1;
					ProfileData.Unlock4 = 1;
				}
				foreach (GameObject Brick in ProfileData.CombatBricks)
				{
					// Destroyed bricks compare as false, so they are skipped before GetComponent
					// is called.
					if (Brick)
					{
						if (Brick.GetComponent<BrickShatter>().Necroblock)
						{
							Brick.GetComponent<BrickShatter>().CancelInvoke("ShutOffNecroblock");
						}
					}
				}
				
				// Cancelling these repeating invokes stops the battle clock.
				GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().CancelInvoke("CountDown");
				GameObject.Find("ClockNumbers").GetComponent<BattleTimer>().CancelInvoke("AddTime");
				WrapupWindow.SetActive(true);
				GameObject.Find("Main Camera").audio.Stop();
				WrapupWindow.GetComponent<BattleEndStats>().InitializeIt();
				
				GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
				
				Destroy(GameObject.Find("Panel_Powers"));
				Destroy(GameObject.Find("Panel_PowerLabels"));
				Destroy(GameObject.Find("Panel_PowersDisabled"));
				
			}
			// The tutorial advance happens on every crate break, not only the last one.
			if (GameObject.Find("Panel_Tutorial"))
			{
				GameObject.Find("Panel_Tutorial").GetComponent<TutorialText>().StartCoroutine("TutorialRoutine3");
			}
			Instantiate(ExplosionFX, transform.position, transform.rotation);
			Destroy(gameObject);
		}
	}
}
