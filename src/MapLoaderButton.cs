/*
 * One button per map file: OrganizeButton shows the file name without folder or extension, and
 * LoadMap reads the file and passes its text and name to the EditorManager on GridStart.
 */
using UnityEngine;
using System.IO;

public class MapLoaderButton : MonoBehaviour
{
	public GameObject MyLabel;
	public string MyMapFile;
	private string LabelString;
	private string MapFolder;
	private string MapName;
	
	// Use this for initialization
	void Start ()
	{
		MapFolder = System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/Builds/";
		// Both replacements remove every match, not only the end: a path ending in
		// Builds/castle.map gives castle.
		MapName = MyMapFile.Replace(".map", string.Empty );
		MapName = MapName.Replace (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/Builds/", string.Empty );
	}
	
	public void LoadMap()
	{
		if(File.Exists (MyMapFile) == true)
		{
			StreamReader MyStreamReader = new StreamReader( MyMapFile );
			string MapString = MyStreamReader.ReadToEnd();
			// Line breaks are removed only as CRLF pairs. If the file is gone, the map list is
			// rebuilt instead.
			MapString = MapString.Replace ( "\r\n", string.Empty );
			GameObject.Find("GridStart").GetComponent<EditorManager>().LoadMap( MapString, MapName );
			MyStreamReader.Close();
		} else {
			Debug.Log ("Map file doesn't exist. Refreshing the map list.");
			GameObject.Find("Button_FindMaps").GetComponent<MapEditor>().RefreshMaps();
		}
	}
	
	public void OrganizeButton()
	{
		LabelString = MyMapFile;
		LabelString = LabelString.Replace (System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/Builds/", string.Empty );
		LabelString = LabelString.Replace ( ".map", string.Empty );
		this.MyLabel.GetComponent<UILabel>().text = LabelString;
	}
}
