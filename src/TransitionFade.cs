/*
 * Fades a full-screen tinted renderer between clear and black while ramping the audio volume and
 * an interface panel's alpha, and can load a level once the screen is black. FadeOut sets a flag
 * that Update follows until the tint is opaque, then optionally loads LevelToLoad and calls
 * FadeIn. FadeIn zeroes the volume, and Update then clears the tint and raises the volume toward
 * the saved master volume. OnLevelWasLoaded hides the new scene's UI Root so the fade-in can
 * reveal it.
 */
using UnityEngine;

public class TransitionFade : MonoBehaviour {
	
	public float FadeSpeed;
	
	public bool AutoFadeOut;
	public bool AutoFadeIn;
	public float AutoFadeDelay;
	
	public bool FadeInNow;
	bool FadeOutNow;
	
	Color MyColor;
	
	public bool LoadLevelAfterFadeout;
	public string LevelToLoad;
	
	public Texture2D Cursory;
	
	private GameObject UIRoot;
	
	
	
	
	void Start ()
	{
		DontDestroyOnLoad(gameObject);
		DontDestroyOnLoad(transform.parent);
		
		if(AutoFadeOut)
		{
			renderer.material.SetColor("_TintColor", new Color(0,0,0,0));
			Invoke("FadeOut", AutoFadeDelay);
		}
		if(AutoFadeIn)
		{
			renderer.material.SetColor("_TintColor", new Color(0,0,0,1));
			Invoke("FadeIn", 0);
		}
		
		// MyColor holds the running tint, which each fade step changes and writes back, so it
		// starts from whichever preset Start just applied.
		MyColor = renderer.material.GetColor("_TintColor");
		
		
		Cursor.SetCursor(Cursory, new Vector2(0,0), CursorMode.ForceSoftware);
	}
	
	
	void OnLevelWasLoaded (){
		if(GameObject.Find("UI Root"))
		{
			this.UIRoot = GameObject.Find("UI Root");
			this.UIRoot.GetComponent<UIPanel>().alpha = 0;
		}
	}
	
	
	void Update () 
	{
		
		
		if(FadeInNow)
		{
			if(AudioListener.volume < GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume)
			{
				AudioListener.volume += (0.1f) * Time.deltaTime;
			}
			
			Color CurrentTint = renderer.material.GetColor("_TintColor");
			if(CurrentTint.a > 0)
			{
				// With FadeSpeed 0.5, the alpha drops from 1 to 0 in about two seconds.
				renderer.material.SetColor("_TintColor", MyColor -= new Color(0,0,0, FadeSpeed * Time.deltaTime));
			}
			// The fade-in ends once the tint is clear, the volume is back and the interface shows.
			else if(AudioListener.volume >= GameObject.Find ("SettingsManager").GetComponent<SaveLoadSettings>().MasterVolume && (!this.UIRoot || this.UIRoot.GetComponent<UIPanel>().alpha >= 1))
			{
				FadeInNow = false;
			}
			
			if(this.UIRoot)
			{
				if(this.UIRoot.GetComponent<UIPanel>().alpha < 1)
				{
					this.UIRoot.GetComponent<UIPanel>().alpha += 1 * Time.deltaTime;
				}
			}
			
		}
		
		
		
		
		if(FadeOutNow)
		{
			if(AudioListener.volume > 0)
			{
				AudioListener.volume -= (0.25f) * Time.deltaTime;
			}
			
			Color CurrentTint = renderer.material.GetColor("_TintColor");
			if(CurrentTint.a < 1)
			{
				renderer.material.SetColor("_TintColor", MyColor += new Color(0,0,0, FadeSpeed * Time.deltaTime));
			}
			else
			{
				FadeOutNow = false;
				
				if(LoadLevelAfterFadeout)
				{
					Application.LoadLevel(LevelToLoad);
					Invoke("FadeIn", 0);
				}
			}
			
			if(this.UIRoot)
			{
				if(this.UIRoot.GetComponent<UIPanel>().alpha > 0)
				{
					this.UIRoot.GetComponent<UIPanel>().alpha -= 1 * Time.deltaTime;
				}
			}
		}
		
		
		
		
		
	}
	
	
	void FadeIn (){
		FadeInNow = true;
		AudioListener.volume = 0;
	}
	
	
	public void FadeOut (){
		FadeInNow = false;
		FadeOutNow = true;
	}
}
