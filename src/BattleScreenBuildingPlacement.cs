/*
 * Sets up the next battle. Start gathers maps from .map files in the user's application-data
 * Builds folder and from the InternalMaps text assets, sorting each by block count into small,
 * medium or large lists. It then reads ProfileData.NextCombatSize: a siege size sets the
 * BattleTimer, picks a random map of that size, hands its name and text to the BuilderAgent,
 * labels the UI, hides the beast panels and calls BeginConstruction; a boss name sets the timer
 * and spawns that boss prefab instead.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;

public class BattleScreenBuildingPlacement : MonoBehaviour {

	/// <summary>
	/// Each asset's name becomes the map name and its full text the map data.
	/// </summary>
	public TextAsset[] InternalMaps;
	public AudioClip EpicMusic;
	private BuilderAgent buildagent;
	/// <summary>
	/// Full file paths returned by Directory.GetFiles.
	/// </summary>
	private string[] AllMaps;
	/// <summary>
	/// Running tallies kept beside the lists; selection below uses the list counts instead.
	/// </summary>
	private int SmallCount;
	private int MediumCount;
	private int LargeCount;
	private string mapname;

   private IList<string> SmallMapsList = new List<string>();
   private IList<string> MediumMapsList = new List<string>();
   private IList<string> LargeMapsList = new List<string>();
   /// <summary>
   /// Names and datas lists of the same size are filled together, so index i in both refers to the
   /// same map.
   /// </summary>
   private IList<string> SmallMapNames = new List<string>();
   private IList<string> MediumMapNames = new List<string>();
   private IList<string> LargeMapNames = new List<string>();
   private IList<string> SmallMapDatas = new List<string>();
   private IList<string> MediumMapDatas = new List<string>();
   private IList<string> LargeMapDatas = new List<string>();
   
   /// <summary>
   /// Boss prefabs, each spawned at (7.5, 0, 0) when NextCombatSize names it.
   /// </summary>
   public GameObject TheBeast;
   public GameObject FireGod;
   public GameObject AcidGod;
   public GameObject ExplosionGod;
   public GameObject MagnetGod;

   
	void Start () {
			
			//Old School load. Load maps from file.
			string appdatapath=System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData);
			
			print("Getting files.");
			// Directory.GetFiles throws if the Builds folder does not exist.
			AllMaps = Directory.GetFiles(appdatapath+"/Blasted Fortress/Builds");
			print("Got files. Number of maps found: "+AllMaps.Length);
			
			foreach(string s in AllMaps)
			{
				// Reduces the full path to a bare name, e.g. "<appdata>/Blasted
				// Fortress/Builds\Keep.map" loses the appdata path, then the folder, then the
				// leftover slashes and backslashes, then ".map", leaving "Keep".
				mapname = s;
				mapname = mapname.Replace(appdatapath, string.Empty);
				mapname = mapname.Replace("/Blasted Fortress/Builds",string.Empty);
				mapname = mapname.Replace("/",string.Empty);
				mapname = mapname.Replace("\\",string.Empty);					
				mapname = mapname.Replace(".map",string.Empty);	
				print("File attempt: "+s);
				// The file is read twice: one copy is stripped for counting, the other is stored
				// untouched as the map data.
				StreamReader BlockCountFile = new StreamReader(s);
				string FileDatas = BlockCountFile.ReadToEnd();
				StreamReader FileRead = new StreamReader(s);
				string map = FileRead.ReadToEnd();
				BlockCountFile.Close();
				FileRead.Close();
				// Removing spaces, underscores, carriage returns and line feeds leaves only the
				// characters counted as blocks.
				FileDatas = FileDatas.Replace(" ",string.Empty);
				FileDatas = FileDatas.Replace("_",string.Empty);
				FileDatas = FileDatas.Replace("\r", string.Empty);
				FileDatas = FileDatas.Replace("\n", string.Empty);
				FileDatas = FileDatas.Replace("\r\n", string.Empty);
				// The three ranges do not overlap, so each map lands in exactly one list: up to 75
				// is small, 76 to 150 medium, above 150 large; e.g. 80 blocks makes a medium map.
				if(FileDatas.Length <= 75)
				{ 
					SmallMapNames.Add(mapname);
					SmallMapDatas.Add(map);
					print("Added Small Map. "+FileDatas.Length+" blocks.");
					SmallCount++;
				}
				if(FileDatas.Length > 75 && FileDatas.Length <= 150)
				{
					MediumMapNames.Add(mapname);
					MediumMapDatas.Add(map);
					print("Added Medium Map. "+FileDatas.Length+" blocks.");
					MediumCount++;
				}
				if(FileDatas.Length > 150)
				{
					LargeMapNames.Add(mapname);
					LargeMapDatas.Add(map);
					print("Added Large Map. "+FileDatas.Length+" blocks.");
					LargeCount++;
				}
			}
			
			//New current-file ONLY asset-bundle load. Load maps from internal assets.
			foreach(TextAsset MapFile in InternalMaps)
			{
				print("Loading Internal map file: "+MapFile.name);
				string BlockLetters = MapFile.text;
				string map = MapFile.text;
				BlockLetters = BlockLetters.Replace(" ",string.Empty);
				BlockLetters = BlockLetters.Replace("_",string.Empty);
				BlockLetters = BlockLetters.Replace("\r", string.Empty);
				BlockLetters = BlockLetters.Replace("\n", string.Empty);
				BlockLetters = BlockLetters.Replace("\r\n", string.Empty);
				if(BlockLetters.Length <= 75)
				{ 
					SmallMapNames.Add(MapFile.name);
					SmallMapDatas.Add(map);
					print("Added Small Map (Internal). "+BlockLetters.Length+" blocks.");
					SmallCount++;
				}
				if(BlockLetters.Length > 75 && BlockLetters.Length <= 150)
				{
					MediumMapNames.Add(MapFile.name);
					MediumMapDatas.Add(map);
					print("Added Medium Map (Internal). "+BlockLetters.Length+" blocks.");
					MediumCount++;
				}
				if(BlockLetters.Length > 150)
				{
					LargeMapNames.Add(MapFile.name);
					LargeMapDatas.Add(map);
					print("Added Large Map (Internal). "+BlockLetters.Length+" blocks.");
					LargeCount++;
				}

			}
		
			// The total is only logged; each size list is checked on its own below.
			int TotalMaps = SmallMapNames.Count + MediumMapNames.Count + LargeMapNames.Count;
			print("Total maps found: "+TotalMaps);
							
		
		// GameObject.Find returns null for a missing object, so each named object must be in the
		// scene or the following calls throw.
		buildagent = GameObject.Find("BuilderAgent").GetComponent<BuilderAgent>();
		GameObject BuildingMarker = GameObject.Find("BUILDINGMARKER");
		GameObject ClockNumbers = GameObject.Find("ClockNumbers");
	
		//On start get data for the next battle.
		if(ProfileData.NextCombatSize == "Small")
		{
			// Summer adds a quarter by integer division, so 75 becomes 93.
			int clock = 75;
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			// Random.Range with int bounds excludes the upper bound, giving an index from 0 to
			// Count - 1; at least one small map must exist or the indexing throws.
			int TheChosenOne = Random.Range(0,SmallMapNames.Count);
			buildagent.MapName = SmallMapNames[TheChosenOne];
			buildagent.MapData = SmallMapDatas[TheChosenOne];
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = SmallMapNames[TheChosenOne];
			// Strips any ".map" and "/" from the label, then wraps it in brackets, e.g. "[Keep]".
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = GameObject.Find("MapName_Text").GetComponent<UILabel>().text.Replace(".map",string.Empty);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = GameObject.Find("MapName_Text").GetComponent<UILabel>().text.Replace("/",string.Empty);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "["+GameObject.Find("MapName_Text").GetComponent<UILabel>().text+"]";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Small Siege";
			// Beast health and buff panels are hidden because sieges have no beast.
			GameObject.Find("BEAST_HEALTH").SetActive(false);
			GameObject.Find("BEAST_BUFFS").SetActive(false);
			GameObject.Find("Panel_BeastHealthBar").SetActive(false);
			// BeginConstruction runs after MapName and MapData are assigned, so the agent builds
			// the chosen map.
			buildagent.BeginConstruction();
		}
		if(ProfileData.NextCombatSize == "Medium")
		{
			// In summer 100 becomes 125.
			int clock = 100;
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			int TheChosenOne = Random.Range(0,MediumMapNames.Count);
			buildagent.MapName = MediumMapNames[TheChosenOne];
			buildagent.MapData = MediumMapDatas[TheChosenOne];
			// Unlike the small case, only ".map" is stripped before bracketing.
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = MediumMapNames[TheChosenOne];
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = GameObject.Find("MapName_Text").GetComponent<UILabel>().text.Replace(".map",string.Empty);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "["+GameObject.Find("MapName_Text").GetComponent<UILabel>().text+"]";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Medium Siege";
			GameObject.Find("BEAST_HEALTH").SetActive(false);
			GameObject.Find("BEAST_BUFFS").SetActive(false);
			GameObject.Find("Panel_BeastHealthBar").SetActive(false);
			buildagent.BeginConstruction();
		}
		if(ProfileData.NextCombatSize == "Large")
		{
			// In summer 125 becomes 156.
			int clock = 125;
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			int TheChosenOne = Random.Range(0,LargeMapNames.Count);
			buildagent.MapName = LargeMapNames[TheChosenOne];
			buildagent.MapData = LargeMapDatas[TheChosenOne];
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = LargeMapNames[TheChosenOne];
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = GameObject.Find("MapName_Text").GetComponent<UILabel>().text.Replace(".map",string.Empty);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "["+GameObject.Find("MapName_Text").GetComponent<UILabel>().text+"]";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Large Siege";
			GameObject.Find("BEAST_HEALTH").SetActive(false);
			GameObject.Find("BEAST_BUFFS").SetActive(false);
			GameObject.Find("Panel_BeastHealthBar").SetActive(false);
			buildagent.BeginConstruction();
		}
		if(ProfileData.NextCombatSize == "Beast")
		{
			// Both timer fields are set to 125 first; AddTime then receives 125, or 156 in summer.
			// No map is chosen and BeginConstruction is not called for boss battles.
			int clock = 125;
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().AddTime(clock);
			// The battle wrap-up panel is deactivated for boss fights.
			GameObject.Find("Panel_BattleWrapUp").SetActive(false);
			//Instantiate beast
			Instantiate(TheBeast,new Vector3(7.5f,0,0),Quaternion.identity);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "The Beast";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Thirsty For Juju Juice";
		}
		// Same setup as the Beast case, spawning the FireGod prefab under a different title.
		if(ProfileData.NextCombatSize == "FireGod")
		{
			int clock = 125;
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().AddTime(clock);
			GameObject.Find("Panel_BattleWrapUp").SetActive(false);
			//Instantiate beast
			Instantiate(FireGod,new Vector3(7.5f,0,0),Quaternion.identity);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "Lumamon";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Thirsty For Juju Juice";
		}
		
		// Same boss setup with the AcidGod prefab.
		if(ProfileData.NextCombatSize == "AcidGod")
		{
			int clock = 125;
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().AddTime(clock);
			GameObject.Find("Panel_BattleWrapUp").SetActive(false);
			//Instantiate beast
			Instantiate(AcidGod,new Vector3(7.5f,0,0),Quaternion.identity);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "Nemmel";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Thirsty For Juju Juice";
		}
		
		// Same boss setup with the ExplosionGod prefab.
		if(ProfileData.NextCombatSize == "ExplosionGod")
		{
			int clock = 125;
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().AddTime(clock);
			GameObject.Find("Panel_BattleWrapUp").SetActive(false);
			//Instantiate beast
			Instantiate(ExplosionGod,new Vector3(7.5f,0,0),Quaternion.identity);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "Genix";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Thirsty For Juju Juice";
		}
		
		// Same boss setup with the MagnetGod prefab.
		if(ProfileData.NextCombatSize == "MagnetGod")
		{
			int clock = 125;
			ClockNumbers.GetComponent<BattleTimer>().TotalTime = clock;
			ClockNumbers.GetComponent<BattleTimer>().CurrentTime = clock;
			
			if(ProfileData.CurrentSeason == (int)ProfileData.Season.Summer)
			{ clock += (clock/4); }
			ClockNumbers.GetComponent<BattleTimer>().AddTime(clock);
			GameObject.Find("Panel_BattleWrapUp").SetActive(false);
			//Instantiate beast
			Instantiate(MagnetGod,new Vector3(7.5f,0,0),Quaternion.identity);
			GameObject.Find("MapName_Text").GetComponent<UILabel>().text = "Szalec";
			GameObject.Find("MapSize_Text").GetComponent<UILabel>().text = "Thirsty For Juju Juice";
		}
	}
}
