/*
 * Lists map files from a Builds folder under the user's application-data folder as buttons.
 * RefreshMaps destroys the buttons from any earlier refresh and reads every file in the folder.
 * For each file it spawns ButtonPrefab under Panel_MapButtons, hands it the file path and lets the
 * button set its own label. The new buttons are kept in LoadingButtons for the next refresh.
 */
using UnityEngine;
using System.IO;

public class MapEditor : MonoBehaviour
{
	public GameObject ButtonPrefab;
	private GameObject[] LoadingButtons;
	private string MapFolder;
	public string[] AllMapFiles;
	private float ButtonSpawnY;
	private int ButtonSlot;
	private bool FirstRefreshDone;
	
	// Use this for initialization
	void Start ()
	{
		LoadingButtons = new GameObject[0];
		ButtonSpawnY = 4f;
		MapFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/Builds/";
	}
	
	public void RefreshMaps()
	{
		if(FirstRefreshDone == true)
		{
			for(int i = 0; i < LoadingButtons.Length; i ++)
			{
				Destroy (LoadingButtons[i]);
				Debug.Log ("Destroying 1 map button.");
			}
		}
		
		FirstRefreshDone = true;
		ButtonSlot=0;
		// Buttons go at local y 30, 14, -2 and so on, 16 apart, in the order the files are
		// returned.
		ButtonSpawnY = 30f;
		
		AllMapFiles.Initialize();
		AllMapFiles = Directory.GetFiles(MapFolder);
		LoadingButtons = new GameObject[AllMapFiles.Length];
		Debug.Log ("Creating LoadingButtons array with length of " + AllMapFiles.Length );
		
		foreach(string MyMap in AllMapFiles)
		{
			GameObject MyMapButton = (GameObject)Instantiate( ButtonPrefab, new Vector3( 0f, ButtonSpawnY, 0f ), Quaternion.identity  );
			MyMapButton.transform.parent = GameObject.Find ("Panel_MapButtons").transform;
			MyMapButton.transform.localPosition = new Vector3( 0f, ButtonSpawnY, 0f  );
			MyMapButton.transform.localScale = new Vector3(1f, 1f, 1f);
			MyMapButton.GetComponent<MapLoaderButton>().MyMapFile = MyMap;
			MyMapButton.GetComponent<MapLoaderButton>().OrganizeButton();
			LoadingButtons[ButtonSlot] = MyMapButton;
			
			ButtonSpawnY -= 16;
			ButtonSlot ++;
		}
	}
}
