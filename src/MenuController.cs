/*
 * Drives the main menu by showing or hiding the menu, credits, settings and multiplayer panels,
 * and it hosts or joins a network game on port 35000. Start picks the play label by whether a
 * profile file exists in the application-data folder. Hosting and a successful join both fade to
 * the multiplayer battlefield scene through the Transition object. CantHost blocks further host or
 * join attempts from the moment a join starts until CheckandJoin runs.
 */
using UnityEngine;
using System.IO;

public class MenuController : MonoBehaviour
{
	public GameObject Menu;
	public GameObject Credits;
	public GameObject Settings;
	public GameObject SettingsResolution;
	public GameObject MP;
	private bool CantHost;
	
	// Use this for initialization
	void Start()
	{
		string MyDocs = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
		if (File.Exists (MyDocs + "/Blasted Fortress/Profile.bfp") == true)
		{
			GameObject.Find ("Label_Play").GetComponent<UILabel>().text = "Continue";
		} else {
			GameObject.Find ("Label_Play").GetComponent<UILabel>().text = "New Game";
			// A missing profile sends the play button to the Tutorial scene; otherwise its scene
			// is left as set.
			GameObject.Find ("Button_Play").GetComponent<GUIFunctions>().SceneToLoad = "Tutorial";
		}
	}
	
	public void CloseSettings()
	{
		Settings.SetActive(false);
		SettingsResolution.SetActive(false);
		Menu.SetActive(true);
	}
	public void OpenSettings()
	{
		Settings.SetActive(true);
		SettingsResolution.SetActive(true);
		Menu.SetActive(false);
	}
	
	public void OpenCredits()
	{
		Credits.SetActive(true);
		Menu.SetActive(false);
	}
	
	public void CloseCredits()
	{
		Credits.SetActive(false);
		Menu.SetActive(true);
	}
	
	public void OpenMP()
	{
		Menu.SetActive(false);
		MP.SetActive(true);
	}
	
	public void CloseMP()
	{
		MP.SetActive(false);
		Menu.SetActive(true);
	}
	
	public void HostMP()
	{
		if(CantHost == false)
		{
			// Hosts on port 35000 for up to 2 connections. NAT is used only when no public address
			// is available. If the server can't start, the menu stays.
			if(Network.InitializeServer( 2, 35000, !Network.HavePublicAddress() ) != NetworkConnectionError.NoError)
			{
				return;
			}
			GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "BattlefieldMultiplayer";
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
			GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
		}
	}
	
	public void JoinMP()
	{
		if(CantHost == false)
		{
			// The address comes from the UIInput on the Input object.
			Network.Connect(GameObject.Find ("Input").GetComponent<UIInput>().text, 35000);
			Invoke ( "CheckandJoin", 5f );
		}
		// Set even when a join is already pending, so repeated clicks do nothing until
		// CheckandJoin clears the flag.
		CantHost = true;
	}
	
	private void CheckandJoin()
	{
		// Runs five seconds after a join attempt and allows hosting and joining again.
		Debug.Log ("Connection failed. Make sure the IP is correct and that a game has already been hosted.");
		CantHost = false;
	}
	
	/// <summary>
	/// Unity calls this on the client once the connection is made.
	/// </summary>
	void OnConnectedToServer()
	{
		Debug.Log ("Connection succeeded! Sending you to the battlefield.");
		GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = "BattlefieldMultiplayer";
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
		GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	public void OpenGreenlightPage()
	{
		// Opens an external web page in the default browser.
		Application.OpenURL ("http://steamcommunity.com/sharedfiles/filedetails/?id=127343677");
	}
}
