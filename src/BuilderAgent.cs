/*
 * Builds a level from a text grid in MapData and runs a short timed intro around it. Start freezes
 * the cannon, caches the UI labels and schedules FadeOut at 3.75 s and FadeIn at 4 s. FadeIn then
 * schedules DisappearBegin one second later, which unfreezes the cannon. Update applies the alpha
 * fades each frame while their flags are set. BeginConstruction walks the grid row by row and
 * spawns one prefab per recognised character on a 0.5-unit grid. It registers stone and wood
 * bricks in ProfileData.CombatBricks with difficulty-scaled health and counts spawned crates into
 * ProfileData.CratesLeft.
 */
using UnityEngine;

public class BuilderAgent : MonoBehaviour
{
	public int BuildingWidth;
	public int StartX;
	private string[] DataLines;
	private Vector3 SpawnPoint;
	public GameObject Stone;
	public GameObject Wood;
	public GameObject Barrel;
	public GameObject Crate;
	public GameObject RocketBlock;
	public GameObject PlagueBlock;
	public GameObject Chandelier;
	public GameObject Chair;
	public GameObject Table;
	public GameObject Archer;
	public GameObject Cross;
	public GameObject Keystone;
	/// <summary>
	/// False until the first cell of the first row is placed. Every later row then takes the branch
	/// that starts at column 1.
	/// </summary>
	private bool ShiftRight;
	private UILabel MapTitle;
	private UILabel MapSizeTitle;
	private UILabel MapCratesTitle;
	private bool FadeOutTitle;
	private UILabel ClockNumbers;
	private UILabel ClockText;
	private bool FadeInClock;
	private UILabel StartText;
	private bool FadeOutBegin;
	
	public string MapName;
	public string MapData;
	/// <summary>
	/// Stagger offset handed to each heal cross. It starts at 0, grows by 0.25 per cross and is not
	/// reset between builds.
	/// </summary>
	private float HealStartTime;

	void Start ()
	{
		GameObject.Find ("Cannon_Pipe").GetComponent<CannonFire> ().Frozen = true;
		StartText = GameObject.Find ("StartText").GetComponent<UILabel> ();
		MapTitle = GameObject.Find("MapName_Text").GetComponent<UILabel>();
		MapSizeTitle = GameObject.Find("MapSize_Text").GetComponent<UILabel>();
		MapCratesTitle = GameObject.Find("MapCrates_Text").GetComponent<UILabel>();
		ClockNumbers = GameObject.Find("ClockNumbers").GetComponent<UILabel>();
		ClockText = GameObject.Find("ClockText").GetComponent<UILabel>();
		// Intro timeline: titles start fading at 3.75 s, the clock fades in at 4 s, and the start
		// text fades while the cannon unfreezes at 5 s.
		Invoke("FadeOut", 3.75f);
		Invoke("FadeIn", 4);
	}

	void FadeOut ()
	{
		FadeOutTitle = true;
	}

	void FadeIn ()
	{
		FadeInClock = true;
		StartText.color = new Color (1, 1, 1, 1);
		Invoke("DisappearBegin", 1);
	}

	void DisappearBegin ()
	{
		GameObject.Find ("Cannon_Pipe").GetComponent<CannonFire> ().Frozen = false;
		FadeOutBegin = true;
	}

	public void BeginConstruction ()
	{
		// Clears the brick list before rebuilding, so it only holds bricks from this build.
		ProfileData.CombatBricks.Clear ();
		if (GameObject.Find ("ProfileData")) {
			GameObject.Find ("ProfileData").GetComponent<ProfileData> ().HandleTime ();
		}
		ProfileData.CratesLeft = 0;
		// Turns the width into the last inclusive column index used by the loops' "<=" tests. For
		// example, a width of 10 becomes 9, so the first row reads columns 0 to 9. A second call
		// decrements it again.
		BuildingWidth--;

		SpawnPoint = new Vector3 (StartX, 10.75f, 0);
		string Data = MapData;
		// Counts every 'C' in the whole map by comparing lengths before and after removing them.
		// For example, "SCC" plus "CW" gives 3. This label count can differ from CratesLeft, which
		// counts only crates actually spawned from scanned columns.
		int count = Data.Length - Data.Replace ("C", string.Empty).Length;
		GameObject.Find ("MapCrates_Text").GetComponent<UILabel> ().text = "Break " + count + " Resource Crates";
		// "\r\n"[0] is the carriage-return character, so only that splits rows. Any line-feed
		// stays inside the row text.
		string[] lines = Data.Split("\r\n"[0]);
		for(int i = 0; i <= lines.Length - 1; i++)
		{
		    lines[i].Trim();
		}
		foreach (string Line in lines) {
			// Rows go downward 0.5 units each, so the first row sits at y = 10.25.
			SpawnPoint.y -= 0.5f;
			SpawnPoint.x = StartX;
			if (!ShiftRight) {
				for (int i = 0; i <= BuildingWidth; i++) { 
					// Substring needs each row to be longer than BuildingWidth, otherwise it
					// throws. Characters that match no case spawn nothing but still advance x.
					if (Line.Substring(i, 1) == "S") {
						GameObject NewBlock = (GameObject)Instantiate (Stone, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
						// Scales both health values by the difficulty multiplier and truncates.
						// For example, 1.5 × 7 gives 10.
						NewBlock.GetComponent<BrickShatter> ().MaxHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().MaxHealth);
						NewBlock.GetComponent<BrickShatter> ().BrickHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().BrickHealth);
						ProfileData.CombatBricks.Add (NewBlock);
					}
					if (Line.Substring(i, 1) == "A") {
						Instantiate (Archer, SpawnPoint, Archer.transform.rotation);
					}
					if (Line.Substring(i, 1) == "W") {
						GameObject NewBlock = (GameObject)Instantiate (Wood, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
						NewBlock.GetComponent<BrickShatter> ().MaxHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().MaxHealth);
						NewBlock.GetComponent<BrickShatter> ().BrickHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().BrickHealth);
						ProfileData.CombatBricks.Add (NewBlock);
					}
					if (Line.Substring(i, 1) == "B") {
						Instantiate (Barrel, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "C") {
						Instantiate (Crate, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
						ProfileData.CratesLeft++;
					}
					if (Line.Substring(i, 1) == "H") {
						Instantiate (Chandelier, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "R") {
						Instantiate (RocketBlock, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "P") {
						Instantiate (PlagueBlock, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "Z") {
						// Chairs are raised 0.15 and given a random integer yaw from 0 to 359,
						// because the integer Random.Range excludes its upper bound.
						Instantiate (Chair, SpawnPoint + new Vector3 (0, 0.15f, 0), Quaternion.Euler (new Vector3 (0, Random.Range (0, 360), 0)));
					}
					if (Line.Substring(i, 1) == "X") {
						Instantiate (Table, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "K") {
						Instantiate (Keystone, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					SpawnPoint.x += .5f;
					ShiftRight = true;
				}
			} else {
				// Later rows skip column 0 yet start x at StartX, so column i lands at StartX +
				// 0.5 × (i − 1). 'I' heal crosses are handled only here, and chandeliers here are
				// lifted 0.25.
				for (int i = 1; i <= BuildingWidth; i++) { 
					if (Line.Substring(i, 1) == "H") {
						Instantiate (Chandelier, SpawnPoint + Vector3.up * 0.25f, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "S") {
						GameObject NewBlock = (GameObject)Instantiate (Stone, SpawnPoint, Quaternion.identity);
						NewBlock.GetComponent<BrickShatter> ().MaxHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().MaxHealth);
						NewBlock.GetComponent<BrickShatter> ().BrickHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().BrickHealth);
						ProfileData.CombatBricks.Add (NewBlock);
					}
					if (Line.Substring(i, 1) == "W") {
						
						GameObject NewBlock = (GameObject)Instantiate (Wood, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
						NewBlock.GetComponent<BrickShatter> ().MaxHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().MaxHealth);
						NewBlock.GetComponent<BrickShatter> ().BrickHealth = (int)(ProfileData.DifficultyMultiplier * NewBlock.GetComponent<BrickShatter> ().BrickHealth);
						ProfileData.CombatBricks.Add (NewBlock);
					}
					if (Line.Substring(i, 1) == "B") {
						Instantiate (Barrel, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "C") {
						Instantiate (Crate, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
						ProfileData.CratesLeft++;
					}
					if (Line.Substring(i, 1) == "R") {
						Instantiate (RocketBlock, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "P") {
						Instantiate (PlagueBlock, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "Z") {
						Instantiate (Chair, SpawnPoint + new Vector3 (0, 0.15f, 0), Quaternion.Euler (new Vector3 (0, Random.Range (0, 360), 0)));
					}
					if (Line.Substring(i, 1) == "X") {
						Instantiate (Table, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}
					if (Line.Substring(i, 1) == "A") {
						Instantiate (Archer, SpawnPoint, Archer.transform.rotation);
					}
					if (Line.Substring(i, 1) == "I") {
						// Each cross gets the current offset, so the first, second and third
						// crosses start healing at 0, 0.25 and 0.5.
						GameObject Heal = (GameObject)Instantiate (Cross, SpawnPoint + Vector3.up * 0.1f, Cross.transform.rotation);
						Heal.GetComponent<Healer> ().HealBeginTime = HealStartTime;
						HealStartTime += 0.25f;
					}
					if (Line.Substring(i, 1) == "K") {
						Instantiate (Keystone, SpawnPoint, Quaternion.Euler (new Vector3 (0, 0, 0)));
					}

					SpawnPoint.x += .5f;
					ShiftRight = true;
				}
			}
		} 
	}

	void Update ()
	{
		if (FadeOutTitle) {
			// Alpha drops 2 per second, so a label at full alpha reaches zero in about 0.5 s.
			MapTitle.color -= new Color (0, 0, 0, 2 * Time.deltaTime);
			MapSizeTitle.color -= new Color (0, 0, 0, 2 * Time.deltaTime);
			MapCratesTitle.color -= new Color (0, 0, 0, 2 * Time.deltaTime);
		}
		if (FadeInClock) {
			ClockNumbers.color += new Color (0, 0, 0, 2 * Time.deltaTime);
			ClockText.color += new Color (0, 0, 0, 2 * Time.deltaTime);
		}
		if (FadeOutBegin) {
			StartText.color -= new Color (0, 0, 0, 2 * Time.deltaTime);
		}
	}
}
