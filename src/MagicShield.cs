/*
 * A shield held up with Tab while time isn't paused and the cannon isn't frozen, spending an
 * energy level of 0 to 100 that starts at 50. Update decides ShieldUp each frame, and three
 * repeating timers act on it: CheckShield shows or hides the mesh, collider and sound, while
 * ShieldRegen and ShieldDrain change the level and rescale the foreground bar. Both bars are
 * hidden while the level is full.
 */
using UnityEngine;

public class MagicShield : MonoBehaviour
{

	private bool ShieldUp;
	private MeshRenderer mymeshrenderer;
	private ParticleSystem myparticlesystem;
	private SphereCollider mycollision;
	private int ShieldLevel;
	private int ShieldMax = 100;
	private GameObject FGBar;
	private GameObject BGBar;
	private CannonFire cannon;
	
	// Use this for initialization
	void Start ()
	{
		cannon = GameObject.Find ("Cannon").GetComponent<CannonFire>();
		ShieldLevel = 50;
		FGBar = GameObject.Find ("ShieldbarFG");
		BGBar = GameObject.Find ("ShieldbarBG");
		mymeshrenderer = this.GetComponent<MeshRenderer>();
		mycollision = this.GetComponent<SphereCollider>();
		InvokeRepeating ( "CheckShield", 0.1f, 0.1f );
		InvokeRepeating ( "ShieldRegen", 0.1f, 0.1f );
		InvokeRepeating ( "ShieldDrain", 0.05f, 0.05f );
	}
	
	void Update()
	{
		// The shield drops at once when the level reaches 0, even with Tab held.
		if(Input.GetKey (KeyCode.Tab) && ShieldLevel > 0 && Time.timeScale != 0 )
		{
			if(cannon.Frozen == false)
			{
				this.ShieldUp = true;
			}
			else
			{
				this.ShieldUp = false;
			}
		} else {
			this.ShieldUp = false;
		}
		
		
		if(this.ShieldLevel >= this.ShieldMax)
		{
			if(this.BGBar.activeSelf == true && this.FGBar.activeSelf == true )
			{
				this.BGBar.SetActive (false);
				this.FGBar.SetActive (false);
			}
		} else {
			if(this.BGBar.activeSelf == false && this.FGBar.activeSelf == false )
			{
				this.BGBar.SetActive (true);
				this.FGBar.SetActive (true);
			}
		}
	}
	
	private void ShieldRegen()
	{
		if(this.ShieldUp == false)
		{
			if(this.ShieldLevel < this.ShieldMax)
			{
				this.ShieldLevel ++;
				// Bar width is 1.5 per point, so 50 gives 75; regen adds 10 points a second, so
				// empty to full takes 10 seconds.
				this.FGBar.transform.localScale = new Vector3 ( ShieldLevel * 1.5f, 15f, 1f);
			}
		}
	}
	
	private void ShieldDrain()
	{
		if(this.ShieldUp)
		{
			if(this.ShieldLevel > 0)
			{
				// Two points every 0.05 seconds drains 40 a second, so a full shield lasts 2.5
				// seconds; the clamp stops an odd level from ending at -1.
				this.ShieldLevel -= 2;
				
				if(this.ShieldLevel < 0)
				{
					this.ShieldLevel =0;
				}
				this.FGBar.transform.localScale = new Vector3 ( ShieldLevel * 1.5f, 15f, 1f);
			}
		}
	}
	
	private void CheckShield()
	{
		if(this.ShieldUp == true)
		{
			this.audio.volume = 1f;
			mymeshrenderer.enabled = true;
			mycollision.enabled = true;
		}
		if(this.ShieldUp == false)
		{
			this.audio.volume = 0f;
			mycollision.enabled = false;
			mymeshrenderer.enabled = false;
		}
	}
}
