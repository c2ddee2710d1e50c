/*
 * Turns a mouse-hovered world object into a button. OnMouseEnter and OnMouseExit set the Selected
 * flag and change the object's tint and scale. On a left click while Selected, Update plays the
 * press animation and sound, then runs every action whose flag is ticked in the inspector. The
 * actions read and change the static ProfileData, so upgrades, unlocks and per-battle counters are
 * shared with the rest of the game. Several flags can be set together; they all run in one click,
 * in the order written.
 */
using UnityEngine;
using System.Collections;
using System.IO;

public class GUIButton : MonoBehaviour
{
		public bool TogglesObject;
		public GameObject ObjectToToggle;
		
		public bool ChangesScene;
		public string SceneToLoad;
	
		public bool SendsSignal;
		public string SignalToSend;
		public string WhoToSendSignalTo;
	
		public bool DeletesSelf;
	
		public bool DeletesData;

		public bool ExitsGame;
	
		public bool UnlocksStuff;
		public int UnlockNumber;
		public int UnlockCost;
		public GameObject UnlockFX;
	
		public AudioClip HoverSound;
		public AudioClip ClickSound;
	
	    /// <summary>
	    /// Captured in Start; every hover and press size is a multiple of it, and the z scale is
	    /// always forced to 1.
	    /// </summary>
	    Vector3 DefaultSize;
	
		/// <summary>
		/// Set only by OnMouseEnter and OnMouseExit; Update ignores clicks while it is false.
		/// </summary>
		bool Selected;
	
		Transform MyTransform;
	
		public bool SelectionArrow;
		public GameObject MySelectionArrow;

		public bool IncreasesExplosions;
		public bool IncreasesFire;
		public bool IncreasesAcid;
		
		public bool SetsCombatSize;
	
		public string CombatSize;
			
		void Start()
		{
			// Looked up by name once here; if no object of that name exists, the field stays null.
			MySelectionArrow = GameObject.Find("SelectionArrow");
			MyTransform = this.transform;
			DefaultSize = this.transform.localScale;
		}
		
		/// <summary>
		/// Grows the object to 105% in five 1% steps 0.015 s apart, so the swell takes about 0.06
		/// s; OnMouseExit stops it by name.
		/// </summary>
		IEnumerator IncreaseSize()
		{
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.01f, DefaultSize.y *1.01f,1);
			yield return new WaitForSeconds(0.015f);
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.02f, DefaultSize.y *1.02f,1);
			yield return new WaitForSeconds(0.015f);
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.03f, DefaultSize.y *1.03f,1);
			yield return new WaitForSeconds(0.015f);
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.04f, DefaultSize.y *1.04f,1);
			yield return new WaitForSeconds(0.015f);
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.05f, DefaultSize.y *1.05f,1);
		}
	
		/// <summary>
		/// Flashes full tint and shrinks to 95% for 0.1 s, then returns to the grey tint and the
		/// 105% hover size, since the pointer is still over the button.
		/// </summary>
		IEnumerator Depress()
		{
			if(renderer)
			{
				renderer.material.SetColor("_TintColor", new Color(1,1,1,1));
			}
			
			MyTransform.localScale = new Vector3(DefaultSize.x * 0.95f, DefaultSize.y *0.95f,1);
			yield return new WaitForSeconds(0.1f);
			
			if(renderer)
			{
				renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,1));
			}
			
			MyTransform.localScale = new Vector3(DefaultSize.x * 1.05f, DefaultSize.y *1.05f,1);
		}
		
		void Update ()
		{
			// GetMouseButtonDown is true only in the frame the button goes down, so one click
			// fires the actions once.
			if(Input.GetMouseButtonDown(0) && Selected == true)
			{
					StartCoroutine("Depress");
					audio.clip = ClickSound;
					audio.Play();
				
				if(TogglesObject == true)
				{
					if(ObjectToToggle.activeSelf == true)
					{
						ObjectToToggle.SetActive(false);
					}
					else
					{
						ObjectToToggle.SetActive(true);
					}
					
				}
				
				if(ChangesScene == true)
				{
							ProfileData.GoldDuringBattle = 0;
							ProfileData.OreDuringBattle = 0;
							ProfileData.StoneDuringBattle = 0;
							ProfileData.MeatDuringBattle = 0;
							ProfileData.DestructionDuringBattle = 0;
					
					GameObject.Find ("Transition").GetComponent<TransitionFade>().LevelToLoad = SceneToLoad;
					GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeInNow = false;
					GameObject.Find ("Transition").GetComponent<TransitionFade>().FadeOut();
				}
				
				if(DeletesData == true)
				{
					File.Delete(System.Environment.GetFolderPath(System.Environment.SpecialFolder.ApplicationData) + "/Blasted Fortress/" + "Profile" + ".bfp");
					ProfileData.InitializeData();
				}
				
				if(SelectionArrow == true)
				{
					if(this.gameObject.GetComponent<InventorySlot>().ObjectHeld != null)
					{
						// Places the arrow 0.35 units above this slot at a fixed depth, and only
						// when the slot holds an item.
						MySelectionArrow.transform.position = new Vector3(this.transform.position.x, this.transform.position.y + 0.35f, -2.4f);
					}
				}
				
				if(SendsSignal == true)
				{
					if(!string.IsNullOrEmpty(WhoToSendSignalTo))
					{
						// With a target name, both the named menu and this button's grandparent
						// menu toggle; without one, SignalToSend is sent as a method name to this
						// object and its children.
						GameObject.Find(WhoToSendSignalTo).GetComponent<MenuSlideinSlideout>().ToggleTarget();
						transform.parent.parent.GetComponent<MenuSlideinSlideout>().ToggleTarget();
					}
					else
					{
						this.BroadcastMessage(SignalToSend);
					}
				}
				
				if(DeletesSelf == true)
				{
					if(transform.parent)
					{
						// Destroy takes effect after the frame's updates, so the checks below
						// still run for this click.
						Destroy(transform.parent.gameObject);
					}
					Destroy(this.gameObject);
				}
				
				// Explosion tiers cost 10 points up to a tier of 50; fire and acid below cost 15
				// and 20 up to 25. With 25 points, an explosion click raises the tier by one and
				// leaves 15.
				if(this.IncreasesExplosions == true && ProfileData.CannonExplosionModifier < 50 && ProfileData.ProgressPoints >= 10)
				{
					ProfileData.CannonExplosionModifier++;
					ProfileData.ProgressPoints-=10;
				}
				
				
				if(this.IncreasesFire == true && ProfileData.CannonFireModifier < 25 && ProfileData.ProgressPoints >= 15)
				{
					ProfileData.CannonFireModifier++;
					ProfileData.ProgressPoints-=15;
				}
				
				if(this.IncreasesAcid == true && ProfileData.CannonAcidModifier < 25 && ProfileData.ProgressPoints >= 20)
				{
					ProfileData.CannonAcidModifier++;
					ProfileData.ProgressPoints-=20;
				}
				
				if(this.SetsCombatSize == true)
				{
					ProfileData.NextCombatSize = this.CombatSize;
					ProfileData.CanStillWin = true;
				}
				
				if(ExitsGame == true)
				{
					Application.Quit();
				}
				
				if(UnlocksStuff && ProfileData.ProgressPoints >= UnlockCost)
				{
					// Spawns the effect at the button, charges the cost, records the unlock and
					// removes the button so it cannot buy the unlock again.
					Instantiate(UnlockFX, transform.position, transform.rotation);
					ProfileData.ProgressPoints -= UnlockCost;
					ProfileData.Unlock(UnlockNumber);
					Destroy (gameObject);
				}
			}
		}
		
		void OnMouseEnter()
		{
			if(renderer)
			{
				renderer.material.SetColor("_TintColor", new Color(0.7f,0.7f,0.7f,1));
			}
			audio.clip = HoverSound;
			audio.Play();
			StartCoroutine("IncreaseSize");
			Selected = true;
		}
		
		void OnMouseExit()
		{
			if(renderer)
			{
				renderer.material.SetColor("_TintColor", new Color(0.5f,0.5f,0.5f,1));
			}
			StopCoroutine("IncreaseSize");
			// Stopping the swell and restoring DefaultSize undoes both IncreaseSize and the 105%
			// size left by Depress.
			MyTransform.localScale = DefaultSize;
			Selected = false;
		}
}
