/*
 * Shows one resource total from ProfileData in a label and animates changes. Every 0.05 s, each
 * enabled counter steps its displayed value toward the real total, so gains and losses roll up or
 * down instead of jumping. The displayed values start at zero, so each count rolls up from zero
 * when the scene starts.
 */
using UnityEngine;

public class GUIResourceDisplay : MonoBehaviour
{
		public bool DisplaysOre;
		public bool DisplaysStone;
		public bool DisplaysCoins;
		public bool DisplaysMeat;
		public bool DisplayTalismans;
		UILabel MyLabel;
		
		int DisplayedCoins;
		int DisplayedOre;
		int DisplayedStone;
		int DisplayedMeat;
		int DisplayedTalismans;
	
		void Start()
		{
			MyLabel = GetComponent<UILabel>();
			// Polls twenty times a second, starting at once; the UILabel must be on the same
			// object.
			InvokeRepeating("UpdateText", 0, 0.05f);
		}
		
		void UpdateText()
		{
			if(DisplaysCoins == true)
			{
				// The step size shrinks with the gap: 100 while more than 99 behind, then 10, then
				// 1. Going from 0 to 1234 takes 12 steps of 100, 3 of 10 and 4 of 1, which is 19
				// ticks or about 0.95 s. No step exceeds the gap, so the value never overshoots
				// and the downward block does nothing on the same tick.
				if(ProfileData.TotalCoins > DisplayedCoins + 99)
				{
					DisplayedCoins += 100;
				}
				else if(ProfileData.TotalCoins > DisplayedCoins + 9)
				{
					DisplayedCoins += 10;
				}
				else if(ProfileData.TotalCoins > DisplayedCoins)
				{
					DisplayedCoins ++;
				}
				
				// Mirror of the block above, for totals that have fallen, such as after spending.
				if(ProfileData.TotalCoins < DisplayedCoins - 99)
				{
					DisplayedCoins -= 100;
				}
				else if(ProfileData.TotalCoins < DisplayedCoins - 9)
				{
					DisplayedCoins -= 10;
				}
				else if(ProfileData.TotalCoins < DisplayedCoins)
				{
					DisplayedCoins --;
				}
			}
			
			if(DisplaysOre == true)
			{
				if(ProfileData.TotalOre > DisplayedOre + 99)
				{
					DisplayedOre += 100;
				}
				else if(ProfileData.TotalOre > DisplayedOre + 9)
				{
					DisplayedOre += 10;
				}
				else if(ProfileData.TotalOre > DisplayedOre)
				{
					DisplayedOre ++;
				}
				
				if(ProfileData.TotalOre < DisplayedOre - 99)
				{
					DisplayedOre -= 100;
				}
				else if(ProfileData.TotalOre < DisplayedOre - 9)
				{
					DisplayedOre -= 10;
				}
				else if(ProfileData.TotalOre < DisplayedOre)
				{
					DisplayedOre --;
				}
			}
			
			if(DisplaysStone == true)
			{
				if(ProfileData.TotalStone > DisplayedStone + 99)
				{
					DisplayedStone += 100;
				}
				else if(ProfileData.TotalStone > DisplayedStone + 9)
				{
					DisplayedStone += 10;
				}
				else if(ProfileData.TotalStone > DisplayedStone)
				{
					DisplayedStone ++;
				}
				
				if(ProfileData.TotalStone < DisplayedStone - 99)
				{
					DisplayedStone -= 100;
				}
				else if(ProfileData.TotalStone < DisplayedStone - 9)
				{
					DisplayedStone -= 10;
				}
				else if(ProfileData.TotalStone < DisplayedStone)
				{
					DisplayedStone --;
				}
			}
			
			if(DisplaysMeat == true)
			{
				if(ProfileData.TotalMeat > DisplayedMeat + 99)
				{
					DisplayedMeat += 100;
				}
				else if(ProfileData.TotalMeat > DisplayedMeat + 9)
				{
					DisplayedMeat += 10;
				}
				else if(ProfileData.TotalMeat > DisplayedMeat)
				{
					DisplayedMeat ++;
				}
				
				if(ProfileData.TotalMeat < DisplayedMeat - 99)
				{
					DisplayedMeat -= 100;
				}
				else if(ProfileData.TotalMeat < DisplayedMeat - 9)
				{
					DisplayedMeat -= 10;
				}
				else if(ProfileData.TotalMeat < DisplayedMeat)
				{
					DisplayedMeat --;
				}
			}
			
			if(DisplayTalismans == true)
			{
				// Talismans follow ProfileData.ProgressPoints.
				if(ProfileData.ProgressPoints > DisplayedTalismans + 99)
				{
					DisplayedTalismans += 100;
				}
				else if(ProfileData.ProgressPoints > DisplayedTalismans + 9)
				{
					DisplayedTalismans += 10;
				}
				else if(ProfileData.ProgressPoints > DisplayedTalismans)
				{
					DisplayedTalismans ++;
				}
				
				if(ProfileData.ProgressPoints < DisplayedTalismans - 99)
				{
					DisplayedTalismans -= 100;
				}
				else if(ProfileData.ProgressPoints < DisplayedTalismans - 9)
				{
					DisplayedTalismans -= 10;
				}
				else if(ProfileData.ProgressPoints < DisplayedTalismans)
				{
					DisplayedTalismans --;
				}
			}
		
			// If several flags are set, each assignment overwrites the last, so the label shows
			// the last enabled counter in this order. The "#,##0" format adds group separators and
			// shows 0 rather than an empty string.
			if(DisplaysOre == true)
			{
				MyLabel.text = DisplayedOre.ToString("#,##0");
			}
			if(DisplaysStone == true)
			{
				MyLabel.text = DisplayedStone.ToString("#,##0");
			}
			if(DisplaysCoins == true)
			{
				MyLabel.text = DisplayedCoins.ToString("#,##0");
			}
			if(DisplaysMeat == true)
			{
				MyLabel.text = DisplayedMeat.ToString("#,##0");
			}
			if(DisplayTalismans == true)
			{
				MyLabel.text = DisplayedTalismans.ToString("#,##0");
			}
		}
}
