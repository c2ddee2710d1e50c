/*
 * Turns stone into coins while the mouse button is held over this object. Holding starts a
 * repeating 0.05-second tick that spends one stone and, with a chance set by GrinderChance, spawns
 * a coin and adds one to TotalCoins. Update ramps the particles and sound up while grinding and
 * down otherwise. Moving the mouse off the object stops everything immediately.
 */
using UnityEngine;

public class HornGrinder : MonoBehaviour {

	public GameObject Coins;
	public GameObject CoinParticle;
	public GameObject Particles;
	public GameObject GrinderWheel;
	public GameObject GrinderPiston1;
	public GameObject GrinderPiston2;
	public GameObject GrinderPiston3;
	public GameObject GrinderPiston4;
	public GameObject GrinderBox;
	public Material LitButton;
	private Material UnlitButton;
	private bool Grinding;
	private bool Hovering;

	// Use this for initialization
	void Start () {
		// The starting material is kept so hover-out can restore it after LitButton has been
		// shown.
		UnlitButton = renderer.material;
		Particles.GetComponent<ParticleSystem>().emissionRate = 0;
	}
	
	void OnHover(bool isHovering)
	{
		if(isHovering)
		{
			renderer.material = LitButton;
			GetComponent<TooltipShower>().SecondaryText = "Efficiency: " + ProfileData.GrinderChance + "%";
			Hovering = true;
		}
		else
		{
			renderer.material = UnlitButton;
			Hovering = false;
			audio.volume = 0;
			Grinding = false;
			// Hover-out stops grinding right away instead of waiting for Update's release branch.
			CancelInvoke("GenerateResources");
			GrinderBox.animation.Stop();
		}
	}
	
	// Update is called once per frame
	void Update () {
		if(Input.GetMouseButton(0) && Hovering)
		{
			if(!Grinding)
			{
				Grinding = true;
				// One tick every 0.05 seconds spends up to 20 stone per second.
				InvokeRepeating("GenerateResources", 0.05f, 0.05f);
				GrinderBox.animation.Play();
			}
		// Rises by 2 per frame while below 35, so from 0 it takes 18 frames and settles at 36.
		if(Particles.GetComponent<ParticleSystem>().emissionRate < 35)
		Particles.GetComponent<ParticleSystem>().emissionRate += 2;
		}
		else
		{
		if(Particles.GetComponent<ParticleSystem>().emissionRate > 0)
		Particles.GetComponent<ParticleSystem>().emissionRate -= 2;
		if(Grinding)
			{
			Grinding = false;
			CancelInvoke("GenerateResources");
				GrinderBox.animation.Stop();
			}
		}
		
		if(Input.GetMouseButton(0) && Hovering)
		audio.volume += 2 * Time.deltaTime;
		else
		audio.volume -= 2 * Time.deltaTime;
		
	}
	
	void GenerateResources()
	{
		if(ProfileData.TotalStone > 0 && Grinding)
		{
			ProfileData.TotalStone--;
			
			
			// Integer Range yields 0 to 100, which is 101 values. With GrinderChance 30, the 30
			// values 0 to 29 succeed.
			if(Random.Range(0, 101) < ProfileData.GrinderChance)
			{
			GameObject newCoin = (GameObject)Instantiate(Coins, Particles.transform.position, Quaternion.Euler(new Vector3(0, -90, 0)));
			newCoin.rigidbody.AddForce(new Vector3(Random.Range(-0.5f, 0.5f), 2, Random.Range(-0.5f, 0.5f)), ForceMode.Impulse);
			
			CoinParticle.GetComponent<ParticleSystem>().Play();
			CoinParticle.audio.pitch = Random.Range(1.5f, 2.0f);
			CoinParticle.audio.Play();
			ProfileData.TotalCoins++;
			}
		}
	}
}
