using UnityEngine;

/// <summary>
/// Very simple script that can be used to activate or deactivate objects when this button gets clicked.
/// </summary>

[AddComponentMenu("NGUI/Interaction/Button Activate")]
public class UIButtonActivate : MonoBehaviour
{
	public GameObject target;
	public bool state = true;

	void OnClick ()
	{
		// The same state is set on every click. With no target, a click does nothing.
		if (target != null) NGUITools.SetActive(target, state);
	}
}
