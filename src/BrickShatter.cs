/*
 * Runs one destructible block in a physics scene: it takes damage from collisions, fire, acid,
 * rockets and nearby special blocks, shows floating damage or heal numbers, and destroys itself
 * when health reaches zero. Start staggers setup with timed invokes: neighbours are found at 0.2
 * s, breaking and backwall filling start at 0.75 s, and blocks above y 0.5 then check their
 * support every 0.2 s. Blocks stay kinematic until a hard enough hit or a failed support check
 * makes them dynamic, and each support check reads the neighbours' LastSurroundedSides. The
 * RocketBlock, VanishBlock and Necroblock flags change how damage is handled, and the static
 * ProfileData supplies season, modifiers, score and the CombatBricks list.
 */
using UnityEngine;
using System.Collections;

public class BrickShatter : MonoBehaviour {
	
	public GameObject BackWall;
	public LayerMask BackwallMask;
	public LayerMask NecroMask;
	public GameObject ShatteredReplacement;
	/// <summary>
	/// Collision damage must exceed this to cost health, twice this shakes the camera while
	/// kinematic, and a scaled copy decides when a hit knocks the block loose.
	/// </summary>
	public float DamageThreshold;
	/// <summary>
	/// Weighted support score rebuilt by each CheckForFloating pass.
	/// </summary>
	public float SurroundedSides;
	/// <summary>
	/// Weight this block adds to each neighbour's support score; it also multiplies its own
	/// knock-loose threshold.
	/// </summary>
	public float StrengthOfConnectionsToMe;
	public int BrickHealth;
	public int MaxHealth;
	public GameObject DustEffect;
	public GameObject IceCrystal;
	public float LastSurroundedSides;
	/// <summary>
	/// "Wood", "Stone", "Steel" or "Plague" picks the DamageTypes multiplier; with any other value,
	/// hits from DamageTypes objects do no damage.
	/// </summary>
	public string MyDefenseType;
	public bool RocketBlock;
	public Sprite RocketUpFacing;
	public Sprite RocketDownFacing;
	public Sprite RocketLeftFacing;
	public Sprite RocketRightFacing;
	bool CantBlastOff;
	public GameObject RocketExplosion;
	/// <summary>
	/// 0 left, 1 up, 2 right, 3 down; drives both the sprite and the direction of Launch.
	/// </summary>
	int RocketDir;
	/// <summary>
	/// Makes debris and the plague burst spawn once even if Die runs again before Destroy takes
	/// effect.
	/// </summary>
	bool AlreadyShattered;
	public bool VanishBlock;
	public bool Necroblock;
	public GameObject NecroblockFX;
	public GameObject VanishBlockPrefab;
	public GameObject PlagueBurst;
	Collider[] Collateral = new Collider[5];
	/// <summary>
	/// False for the first 0.75 s, so settling contacts at spawn neither damage nor loosen the
	/// block.
	/// </summary>
	bool CanBreak;
	float hdistance;
	float vdistance;
	Rigidbody2D MyRigidbody;
	/// <summary>
	/// Adjacent bricks set by CheckForFriends; CheckForFloating clears each one for good once it
	/// turns dynamic.
	/// </summary>
	GameObject AboveFriend;
	GameObject BelowFriend;
	GameObject LeftFriend;
	GameObject RightFriend;
	/// <summary>
	/// KillStability can only fire from the third support check on.
	/// </summary>
	int CheckAmount;
	Transform MyTransform;
	int DefaultHealth;
	/// <summary>
	/// Limits collision handling to one hit per 0.1 s.
	/// </summary>
	bool CanTakeHits;
	bool CanBlastOff;
	int IceCrystals;
	bool CantSpreadPlague;
	public GameObject FloatingNumber;
	public GameObject HealingNumber;
	public bool OnFire;
	bool OnAcid;
	public GameObject FireFX;
	public GameObject AcidFX;
	public GameObject HealFX;
	public AudioClip FireHitSound;
	public GameObject AcidExplosionFX;
	/// <summary>
	/// Percent, compared against an integer roll of 0 to 99 in ApplyDamage.
	/// </summary>
	float CritChance;
	/// <summary>
	/// Base chance that Acid restores when its boost ends.
	/// </summary>
	float OriginalCritChance;
	bool ShotWasCrit;
	string MyName;
	GameObject mynecrofx;
	
	// Use this for initialization
	void Start () {
		if(Necroblock){
			// Parented so the effect follows the block; damage pulses start after 1 s and stop at
			// 20 s.
			mynecrofx = (GameObject)Instantiate(NecroblockFX,transform.position,transform.rotation);
			mynecrofx.transform.parent = transform;
			InvokeRepeating("Necrodamage",1,1);
			Invoke("ShutOffNecroblock",20);
		}
		
		CanBlastOff=true;
		CanTakeHits = true;
		MyName = name;
		CritChance = 5;
		OriginalCritChance = 5;
		DefaultHealth = BrickHealth;
		MyTransform = transform;
		// Friends are found before CanBreakNow (0.75 s) and the first support check (0.75 to 0.8
		// s), both of which use them.
		Invoke("CheckForFriends",0.2f);
		MyRigidbody = rigidbody2D;
		Invoke("CanBreakNow",0.75f);
		// Blocks at or below y 0.5 never run support checks, so they fall only when knocked loose;
		// the random delay spreads checks across frames.
		if(transform.position.y>0.5f){
			InvokeRepeating("CheckForFloating",Random.Range(0.75f,0.8f),0.2f);
		}
		hdistance = renderer.bounds.extents.x+0.1f;
		vdistance = renderer.bounds.extents.y+0.1f;
		
		if(RocketBlock){
			InvokeRepeating("RocketBlockRotate",0,2);
		}
	}
	
	/// <summary>
	/// Start schedules this only for necroblocks, the only blocks whose mynecrofx is set.
	/// </summary>
	public void ShutOffNecroblock(){
		mynecrofx.particleSystem.Stop();
		mynecrofx.audio.Stop();
		CancelInvoke("Necrodamage");
	}
	
	/// <summary>
	/// Winter only, up to 5 crystals; each adds 5 to both the crit chance and its saved base, so
	/// five crits raise the chance from 5 to 30.
	/// </summary>
	public void FormIce(){
		if(ProfileData.CurrentSeason==(int)ProfileData.Season.Winter && IceCrystals<5){
			IceCrystals++;
			OriginalCritChance+=5;
			CritChance+=5;
			Quaternion rotation = Quaternion.Euler(new Vector3(0,0,Random.Range(0,360)));
			GameObject newcrystal = (GameObject)Instantiate(IceCrystal,transform.position,rotation);
			newcrystal.transform.parent=gameObject.transform;
		}
	}
	
	/// <summary>
	/// The number is drawn on the "Camera" UI at the screen point of this block as seen by "Main
	/// Camera". The clamp runs after the number is set, so healing 5 at health 8 of max 10 shows +5
	/// but gains 2.
	/// </summary>
	public void Heal(int Amount){
		Instantiate(HealFX,transform.position,transform.rotation);
		BrickHealth += Amount;
		StartCoroutine("HealFlash");
		GameObject newNumber = (GameObject)Instantiate(HealingNumber,transform.position,Quaternion.identity);
		newNumber.transform.parent = GameObject.Find ("Camera").transform;
		newNumber.transform.localScale = new Vector3 (1,1,1);
		newNumber.transform.position = GameObject.Find("Camera").camera.ScreenToWorldPoint(GameObject.Find("Main Camera").camera.WorldToScreenPoint(transform.position));
		newNumber.transform.GetChild(0).GetComponent<UILabel>().text="+"+Amount;
        if (BrickHealth > MaxHealth)
        {
            BrickHealth = MaxHealth;
        }
	}
	

	
	/// <summary>
	/// Advances every 2 s; the sprite changes only while kinematic, and ApplyDamage cancels this
	/// invoke so the direction freezes at launch.
	/// </summary>
	void RocketBlockRotate(){
		if(RocketDir<3){
			RocketDir++;
		} else {
			RocketDir=0;
		}
		
		if(rigidbody2D.isKinematic){
			if(RocketDir==0){
				GetComponent<SpriteRenderer>().sprite = RocketLeftFacing;
			}
			if(RocketDir==1){
				GetComponent<SpriteRenderer>().sprite = RocketUpFacing;
			}
			if(RocketDir==2){
				GetComponent<SpriteRenderer>().sprite = RocketRightFacing;
			}
			if(RocketDir==3){
				GetComponent<SpriteRenderer>().sprite = RocketDownFacing;
			}
		}
	}
	/// <summary>
	/// Fourteen Launch steps 0.05 s apart move the rocket about 2.1 units over roughly 0.7 s, then
	/// it is removed. CanBlastOff stops later hits from starting a second run.
	/// </summary>
	IEnumerator BlastOff(){

		CanBlastOff=false;
		
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);		
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);		
		Launch();
		yield return new WaitForSeconds(0.05f);
		Launch();
		yield return new WaitForSeconds(0.05f);
		Destroy(gameObject);
	}
	
	/// <summary>
	/// With CritAddition 100 the roll in ApplyDamage runs from -100 to -1 and is always a crit, so
	/// each pulse deals at least int(2*1.5)=3 to every brick within 1.25 units on NecroMask.
	/// </summary>
	void Necrodamage(){
		Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position, 1.25f,NecroMask);
		foreach(Collider2D B in BrickHits){
			if(B.rigidbody2D && B.gameObject != gameObject){
				if(B.gameObject.name.Contains("Brick")&& B.gameObject.GetComponent<BrickShatter>()){
				B.gameObject.GetComponent<BrickShatter>().ApplyDamage(2,false,100);
				}
				if(B.gameObject.name.Contains("Archer")){
				B.GetComponent<Archer>().Die();
				}
			}
		}
	}
	
	/// <summary>
	/// Runs once per block and only while this block is kinematic; each kinematic, non-rocket,
	/// non-vanish brick within 0.5 units is swapped for a vanish block with the same health and
	/// dropped from CombatBricks.
	/// </summary>
	void SpreadPlague(){
		if(!CantSpreadPlague){
		CantSpreadPlague=true;
		Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position, 0.5f);
		foreach(Collider2D B in BrickHits){
			if(B.rigidbody2D && rigidbody2D.isKinematic && B.gameObject.GetComponent<BrickShatter>() && B.gameObject != gameObject && !B.gameObject.GetComponent<BrickShatter>().VanishBlock && B.gameObject.rigidbody2D.isKinematic && !B.gameObject.GetComponent<BrickShatter>().RocketBlock){
				ProfileData.CombatBricks.Remove(B.gameObject);
				Vector3 Pos = B.gameObject.transform.position;
				Quaternion Rot = B.gameObject.transform.rotation;
				int Health = B.gameObject.GetComponent<BrickShatter>().BrickHealth;
				Destroy(B.gameObject);
				GameObject newVanishBlock = (GameObject)Instantiate(VanishBlockPrefab,Pos,Rot);
				newVanishBlock.GetComponent<BrickShatter>().BrickHealth = Health;
				
			}
		}
		}
	}
	
	/// <summary>
	/// Each step deals 100 to every brick within a 0.3-unit circle 0.3 units ahead, then moves 0.15
	/// units. Another rocket caught in the circle starts its own BlastOff. Below y 0.29 the rocket
	/// is destroyed.
	/// </summary>
	void Launch(){
		MyTransform=transform;
		if(MyTransform.position.y<0.29f){
			Destroy(gameObject);
		}
		if(RocketDir==0){

			Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position + new Vector3(-0.3f,0,0), 0.3f);
			foreach(Collider2D B in BrickHits){
				if(B.rigidbody2D && B.gameObject.GetComponent<BrickShatter>() && B.gameObject != gameObject){
				B.gameObject.GetComponent<BrickShatter>().ApplyDamage(100,false,0);
				}
			}
			
			MyTransform.Translate(Vector3.left*0.15f,Space.World);
			Instantiate(RocketExplosion,transform.position+ new Vector3(-0.3f,0,0),transform.rotation);
		}
		if(RocketDir==1){

			Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position + new Vector3(0,0.3f,0), 0.3f);
			foreach(Collider2D B in BrickHits){
				if(B.rigidbody2D && B.gameObject.GetComponent<BrickShatter>() && B.gameObject != gameObject){
				B.gameObject.GetComponent<BrickShatter>().ApplyDamage(100,false,0);
				}
			}
			
			MyTransform.Translate(Vector3.up*0.15f,Space.World);
			Instantiate(RocketExplosion,transform.position+ new Vector3(0,0.3f,0),transform.rotation);
		}
		if(RocketDir==2){

			Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position + new Vector3(0.3f,0,0), 0.3f);
			foreach(Collider2D B in BrickHits){
				if(B.rigidbody2D && B.gameObject.GetComponent<BrickShatter>() && B.gameObject != gameObject){
				B.gameObject.GetComponent<BrickShatter>().ApplyDamage(100,false,0);
				}
			}
			
			MyTransform.Translate(Vector3.right*0.15f,Space.World);
			Instantiate(RocketExplosion,transform.position+ new Vector3(0.3f,0,0),transform.rotation);
		}
		if(RocketDir==3){

			Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position + new Vector3(0,-0.3f,0), 0.3f);
			foreach(Collider2D B in BrickHits){
				if(B.rigidbody2D  && B.gameObject.GetComponent<BrickShatter>() && B.gameObject != gameObject){
				B.gameObject.GetComponent<BrickShatter>().ApplyDamage(100,false,0);
				}
			}
			
			MyTransform.Translate(Vector3.down*0.15f,Space.World);
			Instantiate(RocketExplosion,transform.position+new Vector3(0,-0.3f,0),transform.rotation);
		}
	}
	void CooldownHits(){
		CanTakeHits=true;
	}
	
	void OnCollisionEnter2D(Collision2D col){
		// Squared speed times 0.1: a relative speed of 5 gives 2.5, so only impacts faster than
		// about 2.24 pass the 0.5 gate.
		float DamageInflicted = col.relativeVelocity.sqrMagnitude*0.1f;
		
		if(CanTakeHits && DamageInflicted > 0.5f){
		CanTakeHits=false;
		Invoke("CooldownHits",0.1f);
			// Over 2 needs an impact speed above about 4.47.
			if(VanishBlock && DamageInflicted>2){
			SpreadPlague();
			}
		
		// Rocket blocks skip everything here; their only collision response is the Cannon check
		// below.
		if(!RocketBlock){
		
		MyTransform=transform;
		if(CanBreak && MyRigidbody){
			// Ignites this block and unburnt bricks within 0.75 units; the Steel, rocket and
			// vanish exclusions apply only to this block, not the neighbours.
			if(col.collider.gameObject.name.Contains("Heat")&&!OnFire && !MyName.Contains("Steel") && !RocketBlock && !VanishBlock){
				StartCoroutine("Ignite",5);
				Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position,0.75f);
				foreach(Collider2D B in BrickHits){
					if(B.rigidbody2D && B.gameObject.name.Contains("Brick") && !B.GetComponent<BrickShatter>().OnFire){
						B.GetComponent<BrickShatter>().StartCoroutine("Ignite",5);
					}
				}
			} 
			if(col.collider.gameObject.name.Contains("Acid")&&!OnAcid){
				if(!RocketBlock && !VanishBlock){
				StartCoroutine("Acid");
				}
				// Acid burst needs the size of the product of the velocity components above 1, so a
				// purely horizontal or vertical impact never explodes, whatever the signs.
				if(Mathf.Abs(col.relativeVelocity.x*col.relativeVelocity.y)>1f){
					ExplodeAcid(col.contacts[0].point);
				}
			} 
			
			// With DamageTypes the damage is int(impact*0.5*multiplier): speed 6 gives 3.6, and a
			// stone multiplier of 2 gives 3. Without it the plain speed is used, so speed 6 gives
			// 3.
			if(DamageInflicted>DamageThreshold){
				if(col.gameObject.GetComponent("DamageTypes")){
					if(MyDefenseType=="Wood"){
						ApplyDamage((int)(DamageInflicted*0.5f*col.gameObject.GetComponent<DamageTypes>().DamageToWood),col.gameObject.name.Contains("Langridge"));
					}
					if(MyDefenseType=="Stone"){
						ApplyDamage((int)(DamageInflicted*0.5f*col.gameObject.GetComponent<DamageTypes>().DamageToStone),col.gameObject.name.Contains("Langridge"));
					}
					if(MyDefenseType=="Steel"){
						ApplyDamage((int)(DamageInflicted*0.5f*col.gameObject.GetComponent<DamageTypes>().DamageToSteel),col.gameObject.name.Contains("Langridge"));
					}
					if(MyDefenseType=="Plague"){
						ApplyDamage((int)(DamageInflicted*0.5f*col.gameObject.GetComponent<DamageTypes>().DamageToPlague),col.gameObject.name.Contains("Langridge"));
					}
				} else {
					ApplyDamage((int)(col.relativeVelocity.magnitude*0.5f),col.gameObject.name.Contains("Langridge"));
				}
			}
			
				
			// BrickHealth/10 is integer division, so health 25 counts as 2 and any health under 10
			// makes the threshold 0. With threshold 3, strength 1 and mass 4 the block comes loose
			// above 6. The push is opposite the relative velocity, and support is zeroed so
			// neighbours stop counting on it.
			if(col.rigidbody && DamageInflicted > DamageThreshold*(StrengthOfConnectionsToMe*(BrickHealth/10)*(col.rigidbody.mass/4)) && MyRigidbody.isKinematic){
				MyRigidbody.isKinematic=false;
				MyRigidbody.WakeUp();
				MyRigidbody.AddForce(new Vector2(-col.relativeVelocity.x,-col.relativeVelocity.y)*100);
				CancelInvoke("CheckForFloating");
				SurroundedSides=0;
				LastSurroundedSides=0;
			}
			
			// A hit that just made the block dynamic above no longer shakes the camera.
			if(DamageInflicted>DamageThreshold*2 && MyRigidbody.isKinematic){
			GameObject.Find("Main Camera").GetComponent<CameraShake>().StartCoroutine("Shake");
			}
			}
		}
		
		
		// Only a non-brick object named "Cannon" triggers it, once; ApplyDamage turns it into
		// BlastOff.
		if(RocketBlock && !CantBlastOff && !col.gameObject.GetComponent<BrickShatter>() && col.gameObject.name.Contains("Cannon")){
			CantBlastOff = true;
			ApplyDamage(1);

		}
		}
		
	}
	
	/// <summary>
	/// Spreads acid to bricks within 0.75 units of the contact point that are not already on acid.
	/// </summary>
	void ExplodeAcid(Vector3 point){
		
		Instantiate(AcidExplosionFX,point,transform.rotation);
		Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(point,0.75f);
		foreach(Collider2D B in BrickHits){
			if(B.rigidbody2D && B.gameObject.name.Contains("Brick") && !B.GetComponent<BrickShatter>().OnAcid){
				B.GetComponent<BrickShatter>().StartCoroutine("Acid");
			}
		}
	}
	
	/// <summary>
	/// The boost is 20 + int((modifier/4)^exponent) for 8 + modifier^exponent seconds: modifier 4
	/// with exponent 2 gives +21 for 24 s. The base is saved first, so ice formed meanwhile raises
	/// both values and survives the restore.
	/// </summary>
	IEnumerator Acid(){
		OnAcid=true;
		GameObject newacidFX = (GameObject)Instantiate(AcidFX,transform.position,transform.rotation);
		newacidFX.transform.parent = gameObject.transform;
		OriginalCritChance = CritChance;
		CritChance += 20+(int)Mathf.Pow((ProfileData.CannonAcidModifier/4f),ProfileData.AcidExponent);
		yield return new WaitForSeconds(8+Mathf.Pow(ProfileData.CannonAcidModifier,ProfileData.AcidExponent));
		CritChance = OriginalCritChance;
		newacidFX.GetComponent<ParticleSystem>().Stop();
		yield return new WaitForSeconds(1);
		Destroy(newacidFX); 
		OnAcid=false;
	}
	
	IEnumerator Ignite(int times){
		// With a fire modifier of 2 and exponent 2, 5 becomes 9; the loop below then ticks 8
		// times.
		times = (int)(times+Mathf.Pow(ProfileData.CannonFireModifier,ProfileData.FlameExponent));
		if(GameObject.Find("ProfileData")){GameObject.Find("ProfileData").GetComponent<TaskHandler>().Event_IgniteBlocks();}
		int DamageToApply;
		// Stone blocks halve the count and take 1 per tick, so 9 ticks becomes int(4.5)=4, or 3
		// ticks of 1; other blocks take 2 per tick. Each tick is a separate ApplyDamage and can
		// crit.
		if(MyName.Contains("Stone")){
		DamageToApply=1;
		times = (int)(times/2f);
		} else {
		DamageToApply=2;
		}
		// An ImpactSounds component on the block is required here.
		ImpactSounds myImpactSounds = GetComponent<ImpactSounds>();
		myImpactSounds.MakeCustomNoise(FireHitSound,1f);
		OnFire=true;
		GameObject newfirefx = (GameObject)Instantiate(FireFX,transform.position,transform.rotation);
		newfirefx.transform.parent = gameObject.transform;
		for(int i=1;i<times;i++){
			yield return new WaitForSeconds(0.5f);
			if(GameObject.Find("ProfileData")){GameObject.Find("ProfileData").GetComponent<TaskHandler>().Event_FireTicks();}
			ApplyDamage(DamageToApply);
			myImpactSounds.MakeCustomNoise(FireHitSound,1f);
		}

		Destroy(newfirefx); 
		OnFire=false;
	}
	
	/// <summary>
	/// CritAddition lowers the roll, so higher values crit more often. Rocket blocks lose no
	/// health; they freeze their direction and launch.
	/// </summary>
	public void ApplyDamage(int Amount,bool IsLangridge=false,int CritAddition=0){
		
		if(!RocketBlock){
		
		// The roll is an integer from 0 to 99, so a chance of 5 crits on 6 of 100 rolls.
		if(Random.Range(0,100)-CritAddition <= CritChance){
			// A crit gives int(Amount*1.5 + Amount*0.02*acid power): 10 with an acid power of 4
			// gives int(15.8)=15.
			Amount = (int)(Amount*1.5f+Amount*0.01f*Mathf.Pow(ProfileData.CannonAcidModifier,ProfileData.AcidExponent)*2);
			ShotWasCrit=true;
		}else {
			ShotWasCrit=false;
		}
		
			StartCoroutine("DamageFlash");
			GameObject newNumber = (GameObject)Instantiate(FloatingNumber,transform.position,Quaternion.identity);
			newNumber.transform.parent = GameObject.Find ("Camera").transform;
			newNumber.transform.localScale = new Vector3 (1,1,1);
			newNumber.transform.position = GameObject.Find("Camera").camera.ScreenToWorldPoint(GameObject.Find("Main Camera").camera.WorldToScreenPoint(transform.position));
			if(ShotWasCrit && !RocketBlock && !VanishBlock && !Necroblock){
				FormIce();
			}
			if(ShotWasCrit){
				newNumber.transform.localScale = new Vector3 (1.25f,1.25f,1.25f);
				newNumber.transform.GetChild(0).GetComponent<UILabel>().text="-"+Amount+"!";
			} else {
				newNumber.transform.GetChild(0).GetComponent<UILabel>().text="-"+Amount;
			}
			// Dust appears only on kinematic normal blocks taking more than 2, on 7 of 10 rolls.
			if(DustEffect && MyRigidbody.isKinematic && !Necroblock && !VanishBlock && Amount>2 && Random.Range(0,10)>2){
			Instantiate(DustEffect,MyTransform.position,DustEffect.transform.rotation);
			}
			BrickHealth-=Amount;
			if(!VanishBlock && !RocketBlock){
			SetCrackedMaterial();
			}
			
			// Die does nothing unless health has reached zero.
			Die(IsLangridge);
		} else {
			CancelInvoke("RocketBlockRotate");
			if(CanBlastOff){
				StartCoroutine("BlastOff");
			}
		}
	}
	
	/// <summary>
	/// The IsLangridge flag withholds the 10 destruction points; the block is still removed and
	/// reported.
	/// </summary>
	public void Die(bool IsLangridge=false){
		if(BrickHealth<=0){
					
			if(ShatteredReplacement && !AlreadyShattered){
				AlreadyShattered=true;
				GameObject newDebris = (GameObject)Instantiate(ShatteredReplacement,MyTransform.position,MyTransform.rotation);
				Rigidbody2D[] PieceRigidbody = newDebris.GetComponentsInChildren<Rigidbody2D>();
				foreach(Rigidbody2D PR in PieceRigidbody){
					// Integer Random.Range, so each piece gets a sideways push from -300 to 299
					// and 150 up.
					PR.AddForce(new Vector2(Random.Range(-300,300),150));
				}
			}
			if(VanishBlock && !AlreadyShattered){
				AlreadyShattered=true;
				// The plague burst damages the blocks around this one; it skips this block itself,
				// whose collider is inside the circle, so it dies and scores once.
				Collider2D[] BrickHits =  Physics2D.OverlapCircleAll(transform.position,0.5f);
				foreach(Collider2D B in BrickHits){
					if(B.gameObject!=gameObject && B.gameObject.GetComponent<BrickShatter>()){
						B.gameObject.GetComponent<BrickShatter>().ApplyDamage(3);
						B.rigidbody2D.AddForceAtPosition(new Vector3(0,5,0),gameObject.transform.position);
					}
				}
				Instantiate(PlagueBurst,transform.position,transform.rotation);
			}
			if(Necroblock){
				// The effect stops looping and starts its own decay instead of being cut off.
				mynecrofx.GetComponent<ParticleSystem>().loop=false;
				mynecrofx.GetComponent<DecayAndDisappear>().enabled=true;
			}
		
			// Removed from the combat list before the object is destroyed.
			ProfileData.CombatBricks.Remove(gameObject);
			
			if(GameObject.Find("ProfileData")){
			GameObject.Find("ProfileData").GetComponent<TaskHandler>().Event_BlockDestroyed(name);
			if(!IsLangridge){
			ProfileData.DestructionDuringBattle+=10;
			}
			}
			Destroy(gameObject);
		}
	}
	
	void SetCrackedMaterial(){

	}

	
	/// <summary>
	/// Each ray starts 0.6 units outside one side and searches 25 units on BackwallMask. A hit on a
	/// brick other than the adjacent friend fills the gap with BackWall pieces every 0.5 units,
	/// int(distance*2) of them: a hit 2.3 units below gives 4 pieces.
	/// </summary>
	void CanBreakNow(){
	 CanBreak=true;
	 MyTransform=transform;
	 RaycastHit2D DownChecker = Physics2D.Raycast(MyTransform.position + new Vector3(0,-0.6f,0),Vector3.down,25,BackwallMask.value);
	 RaycastHit2D RightChecker;
	 RaycastHit2D LeftChecker;
	 
	 if(DownChecker.collider && DownChecker.collider.rigidbody2D && DownChecker.collider.gameObject!=gameObject && DownChecker.collider.gameObject!= BelowFriend && DownChecker.collider.gameObject.GetComponent<BrickShatter>()){
	 int x = (int)(Mathf.Abs(DownChecker.point.y-transform.position.y)*2);
	 for(int i=0;i<x;i++){
	 Instantiate(BackWall,MyTransform.position + new Vector3(0,-0.5f,0)*(i+1),Quaternion.identity);
	 }
	 }

	 
	 RightChecker = Physics2D.Raycast(MyTransform.position + new Vector3(0.6f,0,0),Vector3.right,25,BackwallMask.value);
	 if(RightChecker.collider && RightChecker.collider.rigidbody2D && RightChecker.collider.gameObject!=gameObject && RightChecker.collider.gameObject!= RightFriend && RightChecker.collider.gameObject.GetComponent<BrickShatter>()){
	 int x = (int)(Mathf.Abs(RightChecker.point.x-transform.position.x)*2);
	 for(int i=0;i<x;i++){
	 Instantiate(BackWall,MyTransform.position + new Vector3(0.5f,0,0)*(i+1),Quaternion.identity);
	 }
	 }
	 
	 LeftChecker = Physics2D.Raycast(MyTransform.position + new Vector3(-0.6f,0,0),Vector3.left,25,BackwallMask.value); 
	 if(LeftChecker.collider && LeftChecker.collider.rigidbody2D && LeftChecker.collider.gameObject!=gameObject && LeftChecker.collider.gameObject!=LeftFriend && LeftChecker.collider.gameObject.GetComponent<BrickShatter>()){
	 int x = (int)(Mathf.Abs(LeftChecker.point.x-transform.position.x)*2);
	 for(int i=0;i<x;i++){
	 Instantiate(BackWall,MyTransform.position + new Vector3(-0.5f,0,0)*(i+1),Quaternion.identity);
	 }
	 }
	 
	 // LeftChecker is reused here for the upward ray.
	 LeftChecker = Physics2D.Raycast(MyTransform.position + new Vector3(0,0.6f,0),Vector3.up,25,BackwallMask.value); 
	 if(LeftChecker.collider && LeftChecker.collider.rigidbody2D && LeftChecker.collider.gameObject!=gameObject && LeftChecker.collider.gameObject!=AboveFriend && LeftChecker.collider.gameObject.GetComponent<BrickShatter>()){
	 int x = (int)(Mathf.Abs(LeftChecker.point.y-transform.position.y)*2);
	 for(int i=0;i<x;i++){
	 Instantiate(BackWall,MyTransform.position + new Vector3(0,0.5f,0)*(i+1),Quaternion.identity);
	 }
	 }
	}
	
	/// <summary>
	/// Each ray starts inside this block, so the first hit is taken as its own collider and the
	/// second as the neighbour within 1 unit.
	/// </summary>
	void CheckForFriends(){
	if(!RocketBlock){
		MyTransform=transform;
		RaycastHit2D[] CheckHit = Physics2D.RaycastAll(MyTransform.position,-Vector2.up,1f);
		if(CheckHit.Length>1 && CheckHit[1].collider.gameObject!=gameObject && CheckHit[1].collider.gameObject.GetComponent<BrickShatter>()){
			BelowFriend=CheckHit[1].collider.gameObject;
		}
		CheckHit = Physics2D.RaycastAll(MyTransform.position,Vector2.up,1f);
		if(CheckHit.Length>1 && CheckHit[1].collider.gameObject!=gameObject && CheckHit[1].collider.gameObject.GetComponent<BrickShatter>()){
			AboveFriend=CheckHit[1].collider.gameObject;
		}
		
		CheckHit = Physics2D.RaycastAll(MyTransform.position,-Vector2.right,1f);
		if(CheckHit.Length>1 && CheckHit[1].collider.gameObject!=gameObject && CheckHit[1].collider.gameObject.GetComponent<BrickShatter>()){
			LeftFriend=CheckHit[1].collider.gameObject;
		}
		
		CheckHit = Physics2D.RaycastAll(MyTransform.position,Vector2.right,1f);
		if(CheckHit.Length>1 && CheckHit[1].collider.gameObject!=gameObject && CheckHit[1].collider.gameObject.GetComponent<BrickShatter>()){
			RightFriend=CheckHit[1].collider.gameObject;
		}
	}
	}
	
	/// <summary>
	/// Sums the neighbours' scores from their latest checks, which may be up to one interval old.
	/// </summary>
	public float CountFriendStability(){
	float FriendAmount =0;
	if(LeftFriend!=null){
	FriendAmount+=LeftFriend.GetComponent<BrickShatter>().LastSurroundedSides;
	}
	if(RightFriend!=null){
	FriendAmount+=RightFriend.GetComponent<BrickShatter>().LastSurroundedSides;
	}
	if(AboveFriend!=null){
	FriendAmount+=AboveFriend.GetComponent<BrickShatter>().LastSurroundedSides;
	}
	if(BelowFriend!=null){
	FriendAmount+=BelowFriend.GetComponent<BrickShatter>().LastSurroundedSides;
	}
	return FriendAmount;
	}
	
	/// <summary>
	/// Above, left and right each add their strength and below adds three times its own; a missing
	/// or fallen support below and health under 10 each subtract 1. With strength 1, all four
	/// kinematic neighbours give 6 and a block resting only on one below gives 3.
	/// </summary>
	void CheckForFloating(){
	if(!RocketBlock){
		MyTransform=transform;
		SurroundedSides =0;
		if(AboveFriend){
			if(AboveFriend.rigidbody2D.isKinematic){
				SurroundedSides+=1*AboveFriend.GetComponent<BrickShatter>().StrengthOfConnectionsToMe;
			} else {
			AboveFriend=null;
			}
		}
		
		if(LeftFriend){
			if(LeftFriend.rigidbody2D.isKinematic){
				SurroundedSides+=1*LeftFriend.GetComponent<BrickShatter>().StrengthOfConnectionsToMe;
			} else {
			LeftFriend=null;
			}
		}
		
		if(RightFriend){
			if(RightFriend.rigidbody2D.isKinematic){
				SurroundedSides+=1*RightFriend.GetComponent<BrickShatter>().StrengthOfConnectionsToMe;
			} else {
			RightFriend=null;
			}
		}
		
		if(BelowFriend){
			if(BelowFriend.rigidbody2D.isKinematic){
				SurroundedSides+=3*BelowFriend.GetComponent<BrickShatter>().StrengthOfConnectionsToMe;
			} else {
			BelowFriend=null;
			SurroundedSides-=1;
			}
			
		
		} else {
		SurroundedSides-=1;
		}
		
		if(BrickHealth<10){
		SurroundedSides-=1;
		}
		
		
		
		LastSurroundedSides=SurroundedSides;
		CheckAmount++;
		// A block scoring 3 or less falls once its neighbours' scores total 6 or less.
		if(CheckAmount>2 && SurroundedSides<=3 && CountFriendStability()<=6){
			KillStability();
		}
	}
	}
	
	/// <summary>
	/// The score is zeroed before the block falls, so neighbours no longer count it as support.
	/// </summary>
	void KillStability(){
		
		SurroundedSides=0;
		LastSurroundedSides=0;
		CancelInvoke("CheckForFloating");
		
		MyRigidbody.isKinematic=false;
		MyRigidbody.WakeUp();
	}
	
	
	

	 
	/// <summary>
	/// Sets the Flash flag for one frame so the animator sees a single trigger.
	/// </summary>
	IEnumerator DamageFlash(){
	GetComponent<Animator>().SetBool("Flash",true);
	yield return new WaitForEndOfFrame();
	GetComponent<Animator>().SetBool("Flash",false);
	}
	
	IEnumerator HealFlash(){
	// Stops a pending DamageFlash so it cannot clear its flag during the heal.
	StopCoroutine("DamageFlash");
	GetComponent<Animator>().SetBool("Heal",true);
	yield return new WaitForEndOfFrame();
	GetComponent<Animator>().SetBool("Heal",false);
	}
}
