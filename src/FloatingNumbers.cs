using UnityEngine;

/// <summary>
/// The damage number that floats up from a hit brick; NetworkBrick marks the critical ones.
/// </summary>
public class FloatingNumbers : MonoBehaviour {
	public bool HitWasCrit;
}
