/*
 * Runs one destructible brick in a networked wall, and only the owning peer runs its physics,
 * damage and scoring. Start schedules a neighbour scan, a 0.75 s grace period before collisions
 * can break the brick, and, for raised bricks, a repeating floating check that frees the brick
 * once its support weakens. Collisions, heat and acid all lead to ApplyDamage. ApplyDamage adds to
 * the client or server tally according to the brick's network group, rolls a crit, shows a
 * floating number and then calls Die. Die awards a destruction bonus, spawns fragments here and on
 * other peers by RPC, and network-destroys the brick.
 */
using System;
using System.Collections;
using UnityEngine;

public class NetworkBrick : MonoBehaviour
{
    public GameObject ShatteredReplacement;

    /// <summary>
    /// Impact magnitude a collision must exceed to deal damage; it is also the base of the higher
    /// threshold that knocks the brick loose.
    /// </summary>
    public float DamageThreshold;

    /// <summary>
    /// Support score rebuilt on every floating check from kinematic neighbours; a score of three or
    /// less, with weak neighbours, frees the brick.
    /// </summary>
    public float SurroundedSides;

    /// <summary>
    /// Multiplier neighbours use when crediting support from this brick, and a factor in how hard a
    /// hit must be to dislodge it.
    /// </summary>
    public float StrengthOfConnectionsToMe;

    public int BrickHealth;

    public int MaxHealth;

    public GameObject DustEffect;

    /// <summary>
    /// Copy of the last computed SurroundedSides, read by neighbours in CountFriendStability and
    /// zeroed whenever the brick comes loose.
    /// </summary>
    public float LastSurroundedSides;

    /// <summary>
    /// Chooses which DamageTypes multiplier collisions use: "Wood", "Stone", "Steel" or "Plague";
    /// any other value takes no damage from objects that carry DamageTypes.
    /// </summary>
    public string MyDefenseType;

    /// <summary>
    /// Makes the destruction bonus and fragments happen once, even if Die runs again before the
    /// object is gone.
    /// </summary>
    private bool AlreadyShattered;

    private bool AlreadyExploded;

    public GameObject PlagueBurst;

    /// <summary>
    /// False for the first 0.75 s after Start, so collisions in that time neither damage nor
    /// dislodge the brick.
    /// </summary>
    private bool CanBreak;

    /// <summary>
    /// Half the renderer's width plus 0.1, so the sideways neighbour rays reach just past this
    /// brick's edge; vdistance does the same vertically.
    /// </summary>
    private float hdistance;

    private float vdistance;

    private Rigidbody MyRigidbody;

    /// <summary>
    /// Neighbour bricks are found once by CheckForFriends and dropped by CheckForFloating when they
    /// stop being kinematic.
    /// </summary>
    private GameObject AboveFriend;

    private GameObject BelowFriend;

    private GameObject LeftFriend;

    private GameObject RightFriend;

    /// <summary>
    /// Counts floating checks; that check never frees the brick before its third run.
    /// </summary>
    private int CheckAmount;

    private Transform MyTransform;

    /// <summary>
    /// Health captured at Start, the base for the cracked-material thresholds.
    /// </summary>
    private int DefaultHealth;

    private Collider[] Collateral = new Collider[5];

    /// <summary>
    /// Drops further collisions for 0.1 s after a counted hit.
    /// </summary>
    private bool CanTakeHits;

    private Material DefaultMaterial;

    public Material CrackedMaterial1;

    public Material CrackedMaterial2;

    public GameObject FloatingNumber;

    public bool OnFire;

    private bool OnAcid;

    public GameObject FireFX;

    public GameObject AcidFX;

    public GameObject HealFX;

    public AudioClip FireHitSound;

    /// <summary>
    /// Crit chance in percent: 5 normally, 25 while acid is active; OriginalCritChance holds the
    /// value to restore.
    /// </summary>
    private float CritChance;

    private float OriginalCritChance;

    /// <summary>
    /// Set by the latest roll in ApplyDamage and read when styling the floating number.
    /// </summary>
    private bool ShotWasCrit;

    /// <summary>
    /// Cached object name: a name containing "Steel" blocks ignition, and one containing "Stone"
    /// weakens burning.
    /// </summary>
    private string MyName;

    private GameObject mynecrofx;

    private void Start()
    {
        // Only the owner runs this setup; on other peers these fields stay unset, and the
        // owner-checked methods return early.
        if (!base.networkView.isMine)
        {
            return;
        }
        DefaultMaterial = base.renderer.sharedMaterial;
        CanTakeHits = true;
        MyName = base.gameObject.name;
        CritChance = 5f;
        OriginalCritChance = 5f;
        DefaultHealth = BrickHealth;
        MyTransform = base.transform;
        // The neighbour scan at 0.2 s runs before the first floating check at 0.75–0.8 s, so
        // friend references exist by then.
        base.Invoke("CheckForFriends", 0.2f);
        MyRigidbody = base.rigidbody;
        base.Invoke("CanBreakNow", 0.75f);
        // Bricks at or below y 0.2 never run the floating check and are freed only by impacts.
        if (base.transform.position.y > 0.2f)
        {
            // The random start staggers the bricks' checks; each brick then repeats its check
            // every 0.2 s.
            base.InvokeRepeating("CheckForFloating", UnityEngine.Random.Range(0.75f, 0.8f), 0.2f);
        }
        hdistance = base.renderer.bounds.extents.x + 0.1f;
        vdistance = base.renderer.bounds.extents.y + 0.1f;
    }

    private void CooldownHits()
    {
        CanTakeHits = true;
    }

    private void OnCollisionEnter(Collision col)
    {
        if (!base.networkView.isMine || !CanTakeHits)
        {
            return;
        }
        // Touches of 0.25 or less are ignored entirely and do not start the hit cooldown.
        if (col.impactForceSum.magnitude > 0.25)
        {
            CanTakeHits = false;
            base.Invoke("CooldownHits", 0.1f);
            if (base.networkView.isMine)
            {
                MyTransform = base.transform;
                if (CanBreak && MyRigidbody)
                {
                    // OnFire stops a second burn from stacking while one runs; 5 is the count
                    // handed to Ignite.
                    if (col.collider.gameObject.name.Contains("Heat") && !OnFire && !MyName.Contains("Steel") && base.networkView.isMine)
                    {
                        StartCoroutine("Ignite", 5);
                    }
                    if (col.collider.gameObject.name.Contains("Acid") && !OnAcid && base.networkView.isMine)
                    {
                        StartCoroutine("Acid");
                    }
                    // Damage is the magnitude times the attacker's per-material multiplier,
                    // truncated: magnitude 12 with DamageToStone 1.5 gives 18 to a stone brick.
                    if (col.impactForceSum.magnitude > DamageThreshold)
                    {
                        if (col.gameObject.GetComponent("DamageTypes"))
                        {
                            if (MyDefenseType == "Wood")
                            {
                                ApplyDamage((int)(col.impactForceSum.magnitude * col.gameObject.GetComponent<DamageTypes>().DamageToWood));
                            }
                            if (MyDefenseType == "Stone")
                            {
                                ApplyDamage((int)(col.impactForceSum.magnitude * col.gameObject.GetComponent<DamageTypes>().DamageToStone));
                            }
                            if (MyDefenseType == "Steel")
                            {
                                ApplyDamage((int)(col.impactForceSum.magnitude * col.gameObject.GetComponent<DamageTypes>().DamageToSteel));
                            }
                            if (MyDefenseType == "Plague")
                            {
                                ApplyDamage((int)(col.impactForceSum.magnitude * col.gameObject.GetComponent<DamageTypes>().DamageToPlague));
                            }
                        }
                        else
                        {
                            ApplyDamage((int)col.impactForceSum.magnitude);
                        }
                    }
                    // BrickHealth here already includes the damage just applied. Example:
                    // threshold 5, strength 1, health 25 (25/10 = 2 in integer division) and mass
                    // 8 give 5 × 2 × 2 = 20. Below 10 health the product is 0, so any counted hit
                    // from a rigidbody frees a still-kinematic brick.
                    if (col.rigidbody && col.impactForceSum.magnitude > DamageThreshold * (StrengthOfConnectionsToMe * (BrickHealth / 10) * (col.rigidbody.mass / 4f)) && MyRigidbody.isKinematic)
                    {
                        MyRigidbody.isKinematic = false;
                        MyRigidbody.solverIterationCount = 3;
                        MyRigidbody.WakeUp();
                        // The brick is pushed by the collision's own impulse, and the zeroed
                        // scores tell neighbours it no longer supports them.
                        MyRigidbody.AddForce(col.impactForceSum, ForceMode.Impulse);
                        base.CancelInvoke("CheckForFloating");
                        SurroundedSides = 0f;
                        LastSurroundedSides = 0f;
                    }
                    // This runs after the dislodge step, so the camera shakes only when a hit
                    // above twice the threshold left the brick in place.
                    if (col.impactForceSum.magnitude > DamageThreshold * 2f && MyRigidbody.isKinematic)
                    {
                        GameObject.Find("Main Camera").GetComponent<CameraShake>().StartCoroutine("Shake");
                    }
                }
            }
        }
    }

    public void ApplyDamage(int Amount)
    {
        if (!base.networkView.isMine)
        {
            return;
        }
        // A group-25 brick feeds ClientPoints and a group-26 brick feeds ServerPoints, at a
        // quarter of the pre-crit damage in integer division (10 gives 2, and anything under 4
        // gives 0). Reaching 1500 locks points and tells all peers to finish the round with that
        // side's colour.
        NetworkBattleSpawner spawner = GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>();
        if (!spawner.LockPoints)
        {
            if (base.networkView.group == 25)
            {
                GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>().ClientPoints += Amount / 4;
                if (spawner.ClientPoints >= 1500)
                {
                    spawner.LockPoints = true;
                    spawner.networkView.RPC("FinishRound", RPCMode.All, "green");
                }
            }
            if (base.networkView.group == 26)
            {
                GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>().ServerPoints += Amount / 4;
                if (spawner.ServerPoints >= 1500)
                {
                    spawner.LockPoints = true;
                    spawner.networkView.RPC("FinishRound", RPCMode.All, "orange");
                }
            }
        }
        // Score text is pushed to other peers and refreshed locally on every hit, even when points
        // are locked.
        GameObject.Find("1NetworkGodObject").networkView.RPC("UpdateScoreText", RPCMode.Others, GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>().ServerPoints, GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>().ClientPoints);
        GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>().UpdateScoreTextServer();
        // Other peers receive the amount from before the crit roll below.
        base.networkView.RPC("ShowDamageForClient", RPCMode.Others, Amount);
        // The integer Random.Range excludes 100, so values 0–5 pass at the base chance of 5, a
        // 6-in-100 crit. A crit multiplies by 1.5 and truncates: 7 becomes 10.
        if (UnityEngine.Random.Range(0, 100) <= CritChance)
        {
            Amount = (int)(Amount * 1.5f);
            ShotWasCrit = true;
        }
        else
        {
            ShotWasCrit = false;
        }
        StartCoroutine("DamageFlash");
        GameObject floatingNumber = (GameObject)UnityEngine.Object.Instantiate(FloatingNumber, base.transform.position, Quaternion.Euler(Vector3.zero));
        if (ShotWasCrit)
        {
            floatingNumber.GetComponent<TextMesh>().fontSize += 30;
            floatingNumber.GetComponent<FloatingNumbers>().HitWasCrit = true;
        }
        if (ShotWasCrit)
        {
            floatingNumber.GetComponent<TextMesh>().text = "-" + Amount + "!";
        }
        else
        {
            floatingNumber.GetComponent<TextMesh>().text = "-" + Amount;
        }
        // Bigger hits get bigger text: 20 damage adds 10 to the font size, on top of 30 for a
        // crit.
        floatingNumber.GetComponent<TextMesh>().fontSize += Amount / 2;
        // Dust appears only while the brick still sits kinematic in the wall.
        if (DustEffect && MyRigidbody.isKinematic)
        {
            UnityEngine.Object.Instantiate(DustEffect, MyTransform.position, Quaternion.Euler(Vector3.zero));
        }
        // Health drops by the post-crit amount, and Die then checks whether it reached zero.
        BrickHealth -= Amount;
        SetCrackedMaterial();
        Die();
    }

    /// <summary>
    /// Builds the floating number on a non-owning peer from the amount ApplyDamage sent, styled by
    /// this copy's ShotWasCrit.
    /// </summary>
    [RPC]
    private void ShowDamageForClient(int Amount)
    {
        GameObject floatingNumber = (GameObject)UnityEngine.Object.Instantiate(FloatingNumber, base.transform.position, Quaternion.Euler(Vector3.zero));
        if (ShotWasCrit)
        {
            floatingNumber.GetComponent<TextMesh>().fontSize += 30;
            floatingNumber.GetComponent<FloatingNumbers>().HitWasCrit = true;
        }
        if (ShotWasCrit)
        {
            floatingNumber.GetComponent<TextMesh>().text = "-" + Amount + "!";
        }
        else
        {
            floatingNumber.GetComponent<TextMesh>().text = "-" + Amount;
        }
        floatingNumber.GetComponent<TextMesh>().fontSize += Amount / 2;
    }

    public void Die()
    {
        // Every hit can call this; only a hit that takes health to zero or below goes further.
        if (!base.networkView.isMine || BrickHealth > 0)
        {
            return;
        }
        // Without a ShatteredReplacement the brick is still destroyed, but it awards no bonus and
        // leaves no fragments.
        if (ShatteredReplacement && !AlreadyShattered)
        {
            AlreadyShattered = true;
            NetworkBattleSpawner spawner = GameObject.Find("1NetworkGodObject").GetComponent<NetworkBattleSpawner>();
            if (!spawner.LockPoints)
            {
                // A destruction bonus of 50 goes to the same tally ApplyDamage uses, with the same
                // round end at 1500.
                if (base.networkView.group == 25)
                {
                    spawner.ClientPoints += 50;
                    if (spawner.ClientPoints >= 1500)
                    {
                        spawner.LockPoints = true;
                        spawner.networkView.RPC("FinishRound", RPCMode.All, "green");
                    }
                }
                if (base.networkView.group == 26)
                {
                    spawner.ServerPoints += 50;
                    if (spawner.ServerPoints >= 1500)
                    {
                        spawner.LockPoints = true;
                        spawner.networkView.RPC("FinishRound", RPCMode.All, "orange");
                    }
                }
            }
            GameObject.Find("1NetworkGodObject").networkView.RPC("UpdateScoreText", RPCMode.Others, spawner.ServerPoints, spawner.ClientPoints);
            spawner.UpdateScoreTextServer();
            // Remote peers build fragments at this position with identity rotation; the owner uses
            // the brick's own rotation.
            base.networkView.RPC("MakeFragmentsForClient", RPCMode.Others, base.transform.position);
            GameObject fragments = (GameObject)UnityEngine.Object.Instantiate(ShatteredReplacement, MyTransform.position, MyTransform.rotation);
            foreach (Rigidbody fragment in fragments.GetComponentsInChildren<Rigidbody>())
            {
                fragment.solverIterationCount = 1;
                // Each fragment gets an impulse of up to 4.5 either way along the back axis plus 2
                // upward, scattering the pieces.
                fragment.AddForce(Vector3.back * UnityEngine.Random.Range(-4.5f, 4.5f) + Vector3.up * 2f, ForceMode.Impulse);
            }
        }
        if (base.gameObject)
        {
            // Network.Destroy removes the brick on every peer.
            Network.Destroy(base.gameObject);
        }
    }

    [RPC]
    private void MakeFragmentsForClient(Vector3 point)
    {
        GameObject fragments = (GameObject)UnityEngine.Object.Instantiate(ShatteredReplacement, point, Quaternion.identity);
        foreach (Rigidbody fragment in fragments.GetComponentsInChildren<Rigidbody>())
        {
            fragment.solverIterationCount = 1;
            fragment.AddForce(Vector3.back * UnityEngine.Random.Range(-4.5f, 4.5f) + Vector3.up * 2f, ForceMode.Impulse);
        }
    }

    private void SetCrackedMaterial()
    {
        // With DefaultHealth 30, health under 20 shows CrackedMaterial1 and under 10 shows
        // CrackedMaterial2; the second test runs last, so it wins when both hold.
        if (BrickHealth < DefaultHealth / 1.5f && CrackedMaterial1)
        {
            base.renderer.material = CrackedMaterial1;
        }
        if (BrickHealth < DefaultHealth / 3f && CrackedMaterial2)
        {
            base.renderer.material = CrackedMaterial2;
        }
    }

    private void CanBreakNow()
    {
        CanBreak = true;
    }

    private void CheckForFriends()
    {
        if (!base.networkView.isMine)
        {
            return;
        }
        MyTransform = base.transform;
        // Rays start at the centre and reach just past the edge, and hits on the brick itself are
        // excluded; only the downward ray also requires a rigidbody.
        if (Physics.Raycast(MyTransform.position, Vector3.down, out var hitInfo, vdistance) && hitInfo.collider.rigidbody && hitInfo.collider.gameObject != base.gameObject && hitInfo.collider.gameObject.GetComponent<NetworkBrick>())
        {
            BelowFriend = hitInfo.collider.gameObject;
        }
        if (Physics.Raycast(MyTransform.position, Vector3.right, out hitInfo, hdistance) && hitInfo.collider.gameObject != base.gameObject && hitInfo.collider.gameObject.GetComponent<NetworkBrick>())
        {
            RightFriend = hitInfo.collider.gameObject;
        }
        if (Physics.Raycast(MyTransform.position, -Vector3.right, out hitInfo, hdistance) && hitInfo.collider.gameObject != base.gameObject && hitInfo.collider.gameObject.GetComponent<NetworkBrick>())
        {
            LeftFriend = hitInfo.collider.gameObject;
        }
        if (Physics.Raycast(MyTransform.position, Vector3.up, out hitInfo, vdistance) && hitInfo.collider.gameObject != base.gameObject && hitInfo.collider.gameObject.GetComponent<NetworkBrick>())
        {
            AboveFriend = hitInfo.collider.gameObject;
        }
    }

    public float CountFriendStability()
    {
        // Sums the neighbours' last support scores; loosened neighbours have zeroed scores, and
        // Unity's null check skips destroyed ones.
        float stability = 0f;
        if (LeftFriend != null)
        {
            stability += LeftFriend.GetComponent<NetworkBrick>().LastSurroundedSides;
        }
        if (RightFriend != null)
        {
            stability += RightFriend.GetComponent<NetworkBrick>().LastSurroundedSides;
        }
        if (AboveFriend != null)
        {
            stability += AboveFriend.GetComponent<NetworkBrick>().LastSurroundedSides;
        }
        if (BelowFriend != null)
        {
            stability += BelowFriend.GetComponent<NetworkBrick>().LastSurroundedSides;
        }
        return stability;
    }

    private void CheckForFloating()
    {
        if (!base.networkView.isMine)
        {
            return;
        }
        MyTransform = base.transform;
        // Each kinematic neighbour above, left or right adds its strength, and the one below adds
        // three times its strength. A missing or loose brick below subtracts 1, and health under
        // 10 subtracts another 1.
        SurroundedSides = 0f;
        if (AboveFriend)
        {
            if (AboveFriend.rigidbody.isKinematic)
            {
                SurroundedSides += 1f * AboveFriend.GetComponent<NetworkBrick>().StrengthOfConnectionsToMe;
            }
            else
            {
                AboveFriend = null;
            }
        }
        if (LeftFriend)
        {
            if (LeftFriend.rigidbody.isKinematic)
            {
                SurroundedSides += 1f * LeftFriend.GetComponent<NetworkBrick>().StrengthOfConnectionsToMe;
            }
            else
            {
                LeftFriend = null;
            }
        }
        if (RightFriend)
        {
            if (RightFriend.rigidbody.isKinematic)
            {
                SurroundedSides += 1f * RightFriend.GetComponent<NetworkBrick>().StrengthOfConnectionsToMe;
            }
            else
            {
                RightFriend = null;
            }
        }
        if (BelowFriend)
        {
            if (BelowFriend.rigidbody.isKinematic)
            {
                SurroundedSides += 3f * BelowFriend.GetComponent<NetworkBrick>().StrengthOfConnectionsToMe;
            }
            else
            {
                SurroundedSides -= 1f;
                BelowFriend = null;
            }
        }
        else
        {
            SurroundedSides -= 1f;
        }
        if (BrickHealth < 10)
        {
            SurroundedSides -= 1f;
        }
        LastSurroundedSides = SurroundedSides;
        CheckAmount++;
        // With all strengths 1, a brick resting only on a kinematic brick below scores 3. It is
        // freed from the third check on once its neighbours' scores sum to 6 or less. Left and
        // right neighbours raise the score to 5 and keep it fixed.
        if (CheckAmount > 2 && SurroundedSides <= 3f && CountFriendStability() <= 6f)
        {
            KillStability();
        }
    }

    private void KillStability()
    {
        // Frees the brick to fall and stops further checks; zeroed scores keep it out of
        // neighbours' stability sums.
        SurroundedSides = 0f;
        LastSurroundedSides = 0f;
        base.CancelInvoke("CheckForFloating");
        MyRigidbody.isKinematic = false;
        MyRigidbody.solverIterationCount = 2;
        MyRigidbody.WakeUp();
    }

    private IEnumerator DamageFlash()
    {
        // Tints the material red and fades it back to white over 0.25 s.
        base.renderer.material.color = new Color(1f, 0.5f, 0.5f);
        yield return new WaitForSeconds(0.1f);
        base.renderer.material.color = new Color(1f, 0.65f, 0.65f);
        yield return new WaitForSeconds(0.075f);
        base.renderer.material.color = new Color(1f, 0.85f, 0.85f);
        yield return new WaitForSeconds(0.075f);
        base.renderer.material.color = new Color(1f, 1f, 1f);
    }

    private IEnumerator HealFlash()
    {
        // Stops a running DamageFlash so the two do not fight over the colour.
        StopCoroutine("DamageFlash");
        base.renderer.material.color = new Color(0.25f, 1f, 0.25f);
        yield return new WaitForSeconds(0.1f);
        base.renderer.material.color = new Color(0.5f, 1f, 0.5f);
        yield return new WaitForSeconds(0.075f);
        base.renderer.material.color = new Color(0.85f, 1f, 0.85f);
        yield return new WaitForSeconds(0.075f);
        base.renderer.material.color = new Color(1f, 1f, 1f);
    }

    // Heat shots set the brick burning: a tick every 0.5 s after the first, 2 damage each, while
    // stone burns half as many ticks at 1 damage, as BrickShatter's blocks do.
    private IEnumerator Ignite(int times)
    {
        int DamageToApply = 2;
        if (MyName.Contains("Stone"))
        {
            DamageToApply = 1;
            times = (int)(times / 2f);
        }
        ImpactSounds myImpactSounds = GetComponent<ImpactSounds>();
        myImpactSounds.MakeCustomNoise(FireHitSound, 1f);
        OnFire = true;
        GameObject newfirefx = (GameObject)UnityEngine.Object.Instantiate(FireFX, base.transform.position, base.transform.rotation);
        newfirefx.transform.parent = base.transform;
        // The loop starts at 1, so 5 gives four ticks of 2, and stone (5 halved to 2) gets one
        // tick of 1.
        for (int i = 1; i < times; i++)
        {
            yield return new WaitForSeconds(0.5f);
            // Burn ticks go through ApplyDamage, so they score points, can crit and can destroy
            // the brick.
            ApplyDamage(DamageToApply);
            myImpactSounds.MakeCustomNoise(FireHitSound, 1f);
        }
        UnityEngine.Object.Destroy(newfirefx);
        OnFire = false;
    }

    // Acid shots raise the crit chance by 20 for 8 s; the effect then lingers 1 s.
    private IEnumerator Acid()
    {
        // OnAcid blocks a second acid run until this one finishes.
        OnAcid = true;
        GameObject newacidFX = (GameObject)UnityEngine.Object.Instantiate(AcidFX, base.transform.position, base.transform.rotation);
        newacidFX.transform.parent = base.transform;
        // The value saved here is put back after 8 s, overwriting any change made in the meantime.
        OriginalCritChance = CritChance;
        CritChance += 20f;
        yield return new WaitForSeconds(8f);
        CritChance = OriginalCritChance;
        newacidFX.GetComponent<ParticleSystem>().Stop();
        yield return new WaitForSeconds(1f);
        UnityEngine.Object.Destroy(newacidFX);
        OnAcid = false;
    }
}
