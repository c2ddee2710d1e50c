/*
 * Shows its Task's name, reward and description on three labels. TakeTask copies the Task into the
 * TaskHandler on ProfileData, but only when no task is active. It then opens the task window with
 * its fold-out animation and disables the job board buttons until Hide turns them back on.
 */
using UnityEngine;

public class TaskHolder : MonoBehaviour {

	public Task myTask;
	public GameObject NameLabel;
	public GameObject RewardLabel;
	public GameObject DescriptionLabel;

	public void UpdateMe(){
		NameLabel.GetComponent<UILabel>().text = myTask.Name;
		// The reward is shown in XP, which is the amount Finish queues on XPBar.
		RewardLabel.GetComponent<UILabel>().text = "Reward: " + myTask.Reward + " XP";
		DescriptionLabel.GetComponent<UILabel>().text = myTask.Description;
		
	}

	public void TakeTask(){
		if(!GameObject.Find("ProfileData").GetComponent<TaskHandler>().HaveTask){
		TaskHandler t = GameObject.Find("ProfileData").GetComponent<TaskHandler>();
		// th is this same component, so th.myTask is myTask.
		TaskHolder th = GetComponent<TaskHolder>();
		t.HaveTask = true;
		t.TaskWindow.SetActive(true);
		t.TaskWindow.animation.Play("Dialogue_Foldout");
		t.CheckMark.SetActive(false);
		//JOB INFO
		t.CurrentName = "Task: " + th.myTask.Name;
		t.CurrentDescription = th.myTask.Description;
		t.TracksAnyBlockBreak = th.myTask.TracksAnyBlockBreak;
		t.TracksFireTicks = th.myTask.TracksFireTicks;
		t.TracksIgnitions = th.myTask.TracksIgnitions;
		t.TracksStoneBlockBreak = th.myTask.TracksStoneBlockBreak;
		t.TracksWinStreaks = th.myTask.TracksWinStreaks;
		t.TracksWoodBlockBreak = th.myTask.TracksWoodBlockBreak;
		t.Reward = th.myTask.Reward;
		t.AnyBlocksAmount = th.myTask.AnyBlocksAmount;
		t.WoodBlocksAmount = th.myTask.WoodBlocksAmount;
		t.StoneBlocksAmount = th.myTask.StoneBlocksAmount;
		t.IgnitionsAmount = th.myTask.IgnitionsAmount;
		t.FireTicksAmount = th.myTask.FireTicksAmount;
		t.WinStreakAmount = th.myTask.WinStreakAmount;
		// This runs after every field is copied and with HaveTask already true, so the labels show
		// the new task.
		t.UpdateStatus();
		
		//END JOB INFO
		
		if(GameObject.Find("JobPost")){
		GameObject.Find("JobPost").GetComponent<JobBoard>().DisableButtons();
		}
		}
	}


}
