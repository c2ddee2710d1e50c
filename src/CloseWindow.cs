/*
 * Deactivates the GameObject this component is on when Close is called.
 */
using UnityEngine;

public class CloseWindow : MonoBehaviour {

	public void Close()
    {
        gameObject.SetActive(false);

    }   
}
