using UnityEngine;

/// <summary>
/// A farm plot: its index in ProfileData.PlotProgress, and whether it is free to grow meat again.
/// </summary>
public class CropPatch : MonoBehaviour {
	public int PlotNumber;
	public bool CanAddMeat;
}
