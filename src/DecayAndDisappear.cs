using UnityEngine;

/// <summary>
/// Removes its own object TimeBeforeDie seconds after it starts running, for one-off sounds and effects.
/// </summary>
public class DecayAndDisappear : MonoBehaviour {
	public float TimeBeforeDie;

	void Start () {
		Destroy(gameObject, TimeBeforeDie);
	}
}
