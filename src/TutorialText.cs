/*
 * Runs timed, scripted dialogue for three scenes. Start picks one coroutine from the loaded
 * scene's name. Each routine types lines into the player or enemy UILabel through Speak or
 * EnemySpeak, and switches scene objects that it looks up by name. The tutorial routines end by
 * pointing the TransitionFade at the next scene and fading out. The Oracle explanation routines
 * each end by restarting OracleReOpening. Later tutorial routines stop earlier ones and any
 * running Speak. That works because every coroutine here is started by its string name.
 */
using UnityEngine;
using System.Collections;

public class TutorialText : MonoBehaviour {
	public GameObject TextPane;
	public GameObject EnemyTextPane;
	/// <summary>
	/// Cached in Start. EnemySpeak writes to this label, so it stays null and EnemySpeak cannot be
	/// used when EnemyTextPane is unassigned.
	/// </summary>
	private UILabel textlabel;
	private UILabel enemytextlabel;
	public GameObject Archer;
	public GameObject InstantiatePoof;
	public Sprite TribeMaskStand;
	public Sprite TribeMaskPoint;

	// Use this for initialization
	void Start () {
		textlabel = TextPane.GetComponent<UILabel>();
		if(EnemyTextPane)
			enemytextlabel = EnemyTextPane.GetComponent<UILabel>();
		// Scene names must match exactly. In any other scene no routine starts and the labels just
		// stay cached.
		if(Application.loadedLevelName == "Tutorial"){
			StartCoroutine("TutorialRoutine1");
		}
		if(Application.loadedLevelName == "TutorialBattlefield"){
			StartCoroutine("TutorialRoutine2");
		}
		if(Application.loadedLevelName == "Oracle"){
			StartCoroutine("OracleRoutineOpening");
		}
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	IEnumerator OracleRoutineOpening(){
		yield return new WaitForSeconds(1);
		// Uses the string overload so the line is passed to Speak as its argument, and so
		// StopCoroutine("Speak") can stop it later.
		StartCoroutine("Speak", "How can I help you? And remember... I SEE EVERYTHING.");
	}
	
	IEnumerator OracleReOpening(){
		yield return new WaitForSeconds(1);
		StartCoroutine("Speak", "How else can I help you?");
	}
	
	IEnumerator ExplainWoodBlocks(){
		StartCoroutine("Speak", "Wood blocks support nearby blocks. A smart sieger would prioritize them over stone.");
		yield return new WaitForSeconds(8.0f);
		StartCoroutine("Speak", "Cluster Shot is the best thing to use to break them.");
		yield return new WaitForSeconds(6.0f);
		// The warning line and its extra 10 seconds play only below 5. With 3 cluster balls the
		// count is spliced into the text; with 5 or more it goes straight to OracleReOpening.
		if(ProfileData.ClusterBalls < 5){
			StartCoroutine("Speak", "Speaking of which, you really need to make more of them. You only have "+ProfileData.ClusterBalls+". I SEE EVERYTHING.");
			yield return new WaitForSeconds(10.0f);
		}
		StartCoroutine("OracleReOpening");
	}
	
	IEnumerator ExplainStoneBlocks(){
		StartCoroutine("Speak", "Stone blocks fall easily into messy unmanageable piles. They're well armored.");
		yield return new WaitForSeconds(8.0f);
		StartCoroutine("Speak", "Standard cannonballs are the best counter to them.");
		yield return new WaitForSeconds(6.0f);
		if(ProfileData.CannonBalls < 5){		
			StartCoroutine("Speak", "I do hope you intend on making more of them. You only have "+ProfileData.CannonBalls+". I SEE EVERYTHING.");
			yield return new WaitForSeconds(10.0f);
		}
		StartCoroutine("OracleReOpening");
	}
	
	IEnumerator ExplainPlagueBlocks(){
		StartCoroutine("Speak", "Plague blocks are a nuisance, replicating themselves and crumbling off all over.");
		yield return new WaitForSeconds(8.0f);
		StartCoroutine("Speak", "...But maybe they could be used to your advantage.");
		yield return new WaitForSeconds(6.0f);
		StartCoroutine("OracleReOpening");
	}
	
	IEnumerator ExplainCrits(){
		StartCoroutine("Speak", "A critical strike is random, and deals double damage.");
		yield return new WaitForSeconds(6.0f);
		StartCoroutine("Speak", "Acid-based powers and ammunition can swing that random chance in your favor, though...");
		yield return new WaitForSeconds(9.0f);
		StartCoroutine("OracleReOpening");
	}
	
	/// <summary>
	/// The waits between lines set the pacing. Each new Speak or EnemySpeak clears its label before
	/// typing.
	/// </summary>
	IEnumerator TutorialRoutine1(){
	yield return new WaitForSeconds(2);
	StartCoroutine("Speak", "You think we're gonna just take this, bub?");
	yield return new WaitForSeconds(4);
	StartCoroutine("EnemySpeak", "Quit yer blubbering and empty your stockpile!");
	yield return new WaitForSeconds(4);
	StartCoroutine("Speak", "That is SO not happening again! Klug, fire!");
	yield return new WaitForSeconds(1);
	// Switches the chief to the pointing sprite just before Klug's shot. The standing sprite comes
	// back at the end of the exchange.
	GameObject.Find("TribePointer").GetComponent<SpriteRenderer>().sprite = TribeMaskPoint;
	yield return new WaitForSeconds(1);	
	// Turning on the Animator plays Klug's firing animation. It is turned off again about 3.1
	// seconds later.
	GameObject.Find("Klug").GetComponent<Animator>().enabled = true;
	yield return new WaitForSeconds(1);
	StartCoroutine("EnemySpeak", "AGH!");
	yield return new WaitForSeconds(1);
	// GameObject.Find only returns active objects, so the knight's speech panel must still be
	// active here. After this it cannot be found by name.
	GameObject.Find("Panel_TutKnightSpeech").SetActive(false);
	yield return new WaitForSeconds(1.1f);
	GameObject.Find("Klug").GetComponent<Animator>().enabled = false;
	GameObject.Find("TribePointer").GetComponent<SpriteRenderer>().sprite = TribeMaskStand;
	StartCoroutine("Speak", "Let's put a hurtin' on them with their own cannon... and get our stuff back!");
	yield return new WaitForSeconds(6);
	//Now load level 2
	GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "TutorialBattlefield";
	GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
	GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	IEnumerator TutorialRoutine2(){
	// Keeps the player from firing during the opening pause. The cannon is released together with
	// the first line.
	GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
	yield return new WaitForSeconds(4);
	StartCoroutine("Speak", "Let's drop this watch tower!");
	GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = false;
	yield return new WaitForSeconds(4);
	StartCoroutine("Speak", "Adjust the cannon's angle with A/D or W/S!");
	yield return new WaitForSeconds(5);
	StartCoroutine("Speak", "To fire, you hold F or Space Bar to build power...");
	yield return new WaitForSeconds(4);
	StartCoroutine("Speak", "...then you release. A shot will fire at that power level!");
	yield return new WaitForSeconds(5);
	StartCoroutine("Speak", "We need to break the Resource Crate; it has our stuff!");
	yield return new WaitForSeconds(4);
	StartCoroutine("Speak", "Resource Crates are always packed full of useful things.");
	yield return new WaitForSeconds(5);
	StartCoroutine("Speak", "Wood blocks seem resistant to this ammunition type. But keep shootin'!");
	yield return new WaitForSeconds(5);
	StartCoroutine("Speak", "It's likely we'll have to find weaknesses for each block later!");
	}
	
	IEnumerator TutorialRoutine3(){
	// Cuts off the running tutorial script and any line still being typed, so the new lines start
	// on a clear label.
	StopCoroutine("TutorialRoutine2");
	StopCoroutine("Speak");
	GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
	// Clears bricks near (4,0) within radius 1.2. Only colliders that have a Rigidbody2D and a
	// BrickShatter component are destroyed, which makes room for the archer. The poof effect is
	// spawned at the same point.
	Collider2D[] Collateral = Physics2D.OverlapCircleAll(new Vector3(4,0,0), 1.2f);
	foreach(Collider2D col in Collateral){
		if(col.rigidbody2D){
			if(col.gameObject.GetComponent<BrickShatter>())
				Destroy(col.gameObject);
		}
	}
	// The 180° Y rotation flips the archer to face the player. Its Archer script stays off until
	// the warning lines have played.
	GameObject archer = Instantiate(Archer, new Vector3(2.6f, .025f, 0), Quaternion.Euler(new Vector3(0,180,0))) as GameObject;
	archer.GetComponent<Archer>().enabled = false;
	Instantiate(InstantiatePoof, new Vector3(4, 0 ,0), Quaternion.identity);
	StartCoroutine("Speak", "Javelin thrower! We can pop a shield up using Tab to deflect their shots.");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "We can only maintain the shield for a couple seconds at a time, though...");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "Look out, he's getting ready to throw!");
	archer.GetComponent<Archer>().enabled = true;
	GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = false;
	yield return new WaitForSeconds(8);
	StartCoroutine("Speak", "Crack him in the gob with a cannonball!");
	}
	
	/// <summary>
	/// Stops both earlier routines and any typing, and freezes the cannon. It then plays the
	/// closing lines and fades to HomeBase.
	/// </summary>
	IEnumerator TutorialRoutine4(){
	StopCoroutine("TutorialRoutine3");
	StopCoroutine("TutorialRoutine2");
	StopCoroutine("Speak");
	GameObject.Find("Cannon_Pipe").GetComponent<CannonFire>().Frozen = true;
	StartCoroutine("Speak", "We've got our stuff, and we've got this shiny new cannon!");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "We can use the resources in that box to create more ammunition.");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "Everything will be set back up for you when we get back home...");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "Take your time to look around town before we head out again.");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "When you're ready, click the combat banner there and we'll siege more!");
	yield return new WaitForSeconds(6);
	StartCoroutine("Speak", "Hover over any building at home, tooltips shall explain all!");
	yield return new WaitForSeconds(6);	
	//Now load home
	GameObject.Find("Transition").GetComponent<TransitionFade>().LevelToLoad = "HomeBase";
	GameObject.Find("Transition").GetComponent<TransitionFade>().FadeInNow = false;
	GameObject.Find("Transition").GetComponent<TransitionFade>().FadeOut();
	}
	
	/// <summary>
	/// Types the line one character at a time with a sound for each character: 0.03 s per
	/// character, plus 0.2 s after '.', '!' or '?' and 0.05 s after ','. For example, "Hi." takes
	/// 0.03+0.03+0.03+0.2 = 0.29 s.
	/// </summary>
	IEnumerator Speak(string line){
		int speechlength = line.Length;
		textlabel.text = string.Empty;
		for(int i=0 ; i < speechlength ; i++){
			TextPane.audio.Play();
			textlabel.text = textlabel.text + line.Substring(i, 1);
			yield return new WaitForSeconds(0.03f);
			if(line.Substring(i, 1) == "." || line.Substring(i, 1) == "!" || line.Substring(i, 1) == "?")
				yield return new WaitForSeconds(0.2f);
			if(line.Substring(i, 1) == ",")
				yield return new WaitForSeconds(0.05f);
		}
	}
	
		/// <summary>
		/// Same typing and timing as Speak, but it writes to the enemy label and plays the enemy
		/// pane's audio.
		/// </summary>
		IEnumerator EnemySpeak(string line){
		int speechlength = line.Length;
		enemytextlabel.text = string.Empty;
		for(int i=0 ; i < speechlength ; i++){
			EnemyTextPane.audio.Play();
			enemytextlabel.text = enemytextlabel.text + line.Substring(i, 1);
			yield return new WaitForSeconds(0.03f);
			if(line.Substring(i, 1) == "." || line.Substring(i, 1) == "!" || line.Substring(i, 1) == "?")
				yield return new WaitForSeconds(0.2f);
			if(line.Substring(i, 1) == ",")
				yield return new WaitForSeconds(0.05f);
		}
	}
}
