/*
 * Fades a projectile's smoke and then removes the projectile. Every 0.1 s the smoke emitter's
 * maximum particle size drops by 0.05 while above 0, emission stops at 0.5 s, and after DeathTime
 * the DeathEffect spawns and the object is destroyed.
 */
using UnityEngine;

public class CannonballSmokeDie : MonoBehaviour {

	public GameObject MySmoke;
	public GameObject DeathEffect;
	
	public float DeathTime;
	
	// Use this for initialization
	void Start () {
		InvokeRepeating ("ReduceParticleSize", 0, .1f);
		Invoke ("StopSmoke", 0.5f);
		Invoke ("Die", DeathTime);
	}
	
	void ReduceParticleSize()
	{
		if (MySmoke)
		{
			if (MySmoke.particleEmitter)
			{
				if (MySmoke.particleEmitter.maxSize > 0)
				{
					MySmoke.particleEmitter.maxSize -= 0.05f;
				}
			}
		}
	}
	
	void StopSmoke()
	{
		if (MySmoke)
		{
			if (MySmoke.particleEmitter)
			{
				MySmoke.particleEmitter.emit = false;
			}
		}
	}
	
	void Die()
	{
		Instantiate (DeathEffect, transform.position, Quaternion.Euler (new Vector3 (0, 0, 0)));
		
		Destroy (gameObject);
	}
}
