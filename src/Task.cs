/*
 * Holds one task's data: a Tracks flag and a target amount for each kind of goal, plus a name,
 * description and XP reward. NewTask fills it, and TaskHolder copies it into TaskHandler.
 */
using UnityEngine;

public class Task : MonoBehaviour {
	public bool TracksAnyBlockBreak;
	public int AnyBlocksAmount;
	public bool TracksStoneBlockBreak;
	public int StoneBlocksAmount;
	public bool TracksWoodBlockBreak;
	public int WoodBlocksAmount;
	public bool TracksIgnitions;
	public int IgnitionsAmount;
	public bool TracksFireTicks;
	public int FireTicksAmount;
	public bool TracksWinStreaks;
	public int WinStreakAmount;
	public string Name;
	public string Description;
	public int Reward;
}
