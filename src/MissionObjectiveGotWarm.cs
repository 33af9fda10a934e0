using UnityEngine;

/// <summary>
/// Mission objective: Got Warmed a certain number of times (did not miss turn).
/// </summary>
public class MissionObjectiveGotWarm : MissionObjective {
	public int targetWarmCount; // target warm count

	private int currentWarmCount = 0; // The player's current warm count.
	private bool shownCompleteMessage = false; // show complete message only once

	/// <summary>
	/// A player got warm.
	/// </summary>
	public override void GotWarm(PlayerStateControl player) {
		// Every warm event counts, whichever player it was.
		++currentWarmCount;
		
		if (CheckIsCompleted()) {
			OnCompleted();
		}
	}
	
	/// <summary>
	/// Gets mission name UI text.
	/// </summary>
	/// <returns>The complete text.</returns>
	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		return "Avoid the cold # times".Replace("#", targetWarmCount.ToString());
	}
	
	public override string GetUIMissionProgress() {
		int targetLeft = targetWarmCount - currentWarmCount;		
		return I2.Loc.ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", targetLeft.ToString());
	}

	public override bool CheckIsCompleted() {
		// A targetWarmCount of zero or less completes on the first check.
		bool isCompleted = (currentWarmCount >= targetWarmCount);
		
		if (isCompleted == true) {
			if(shownCompleteMessage == false) { 
				shownCompleteMessage = true;
			    string completeReport = GetUIMissionName();
			    UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(completeReport, popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
			}
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
		} 
		return isCompleted;
	}
}
