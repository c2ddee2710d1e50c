using UnityEngine;

/// <summary>
/// The damage number that floats up from a hit brick and is gone after a second; NetworkBrick marks the critical ones.
/// </summary>
public class FloatingNumbers : MonoBehaviour {
	public bool HitWasCrit;

	void Start () {
		Destroy(gameObject, 1.0f);
	}

	void Update () {
		transform.position += new Vector3(0.0f, 1.0f, 0.0f) * Time.deltaTime;
	}
}
