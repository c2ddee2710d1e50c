/*
 * Swaps the object's material and plays a hover sound while the pointer is over it. While the left
 * button is held during a hover, it snaps the Main Camera to the position and rotation of Cam_Farm
 * or Cam_Home.
 */
using UnityEngine;

public class VisitFarm : MonoBehaviour
{

	public bool ToTheFarm;
	public bool ToHome;

	bool Hovering;

	public Material Surf, HoverSurf;
	public AudioClip HoverSound;
	void OnHover(bool isHovering)
	{
		if (isHovering)
		{
			Hovering = true;		
			renderer.material = HoverSurf;
			GetComponent<ImpactSounds>().MakeCustomNoise(HoverSound, 1);
		}
		else
		{
			Hovering = false;
			renderer.material = Surf;

		}
	}

	// Update is called once per frame
	void Update()
	{
		//if hovering and mousedown, then
		if (Input.GetMouseButton(0) && Hovering)
		{
			// ToTheFarm wins if both flags are set, and with neither set a click does nothing.
			if (ToTheFarm)
			{
				GameObject.Find("Main Camera").transform.position = GameObject.Find("Cam_Farm").transform.position;
				GameObject.Find("Main Camera").transform.rotation = GameObject.Find("Cam_Farm").transform.rotation;
			}
			else if (ToHome)
			{
				GameObject.Find("Main Camera").transform.position = GameObject.Find("Cam_Home").transform.position;
				GameObject.Find("Main Camera").transform.rotation = GameObject.Find("Cam_Home").transform.rotation;
			}
		}

	}
}
