using UnityEngine;

/// <summary>
/// Damage multipliers a projectile deals to each block defence type, read by BrickShatter and NetworkBrick.
/// </summary>
public class DamageTypes : MonoBehaviour {
	public float DamageToWood;
	public float DamageToStone;
	public float DamageToSteel;
	public float DamageToPlague;
}
