/*
 * Makes the tint of the renderer's shared material drift slowly. Every two seconds it picks one of
 * six modes, and each mode raises or lowers one RGB channel at 0.2 per second, between about 0.1
 * and 0.8. Because sharedMaterial is changed, every renderer using that material changes with it.
 */
using UnityEngine;

public class SilhouetteColors : MonoBehaviour {

	Material mymat;
	
	int ColorMode;
	
	void Start () {
		mymat = renderer.sharedMaterial;
		InvokeRepeating ("ChangeMode", 2, 2);
	}
	
	void ChangeMode()
	{
		// The integer range excludes 7, giving modes 1 to 6. Until the first call after two
		// seconds the mode is 0, and Update changes nothing.
		ColorMode = UnityEngine.Random.Range(1, 7);
	}
	
	void Update () {
		
		if (ColorMode == 1)
		{
			// The bound is checked before the step, so a channel can pass it by one frame's
			// amount: 0.79 + 0.2 × 0.1 = 0.81.
			if (mymat.GetColor ("_Color").r < 0.8f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") + new Color(0.2f * Time.deltaTime, 0, 0, 0));
			}
		}
		if (ColorMode == 2)
		{
			if (mymat.GetColor ("_Color").r > 0.1f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") - new Color(0.2f * Time.deltaTime, 0, 0, 0));
			}
		}
		if (ColorMode == 3)
		{
			if (mymat.GetColor ("_Color").g < 0.8f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") + new Color(0, 0.2f * Time.deltaTime, 0, 0));
			}
		}
		if (ColorMode == 4)
		{
			if (mymat.GetColor ("_Color").g > 0.1f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") - new Color(0, 0.2f * Time.deltaTime, 0, 0));
			}
		}
		if (ColorMode == 5)
		{
			if (mymat.GetColor ("_Color").b < 0.8f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") + new Color(0, 0, 0.2f * Time.deltaTime, 0));
			}
		}
		if (ColorMode == 6)
		{
			if (mymat.GetColor ("_Color").b > 0.1f)
			{
				mymat.SetColor ("_Color", mymat.GetColor ("_Color") - new Color(0, 0, 0.2f * Time.deltaTime, 0));
			}
		}
		
	}
}
