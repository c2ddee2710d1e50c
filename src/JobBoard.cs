/*
 * Enables or disables every button in JobButtons through its UIImageButton, but both methods act
 * only while the TaskHandler on the ProfileData object has HaveTask set; Start applies the disable
 * once.
 */
using UnityEngine;

public class JobBoard : MonoBehaviour
{
	
	public GameObject JobPanel;
	public GameObject[] JobButtons;
	
	// Use this for initialization
	void Start ()
	{
		DisableButtons();	
	}
	
	public void DisableButtons()
	{
		if( GameObject.Find ("ProfileData").GetComponent<TaskHandler>().HaveTask == true )
		{
			foreach( GameObject Button in JobButtons )
			{
				Button.GetComponent<UIImageButton>().isEnabled = false;
			}
		}
	}
	
	public void EnableButtons()
	{
		if( GameObject.Find ("ProfileData").GetComponent<TaskHandler>().HaveTask == true )
		{
			foreach( GameObject Button in JobButtons )
			{
				Button.GetComponent<UIImageButton>().isEnabled = true;
			}
		}
	}
}
