using UnityEngine;

/// <summary>
/// Mission Objective: Evade forsight's attack(s).
/// </summary>
public class MissionObjectiveEvadeSniper : MissionObjective {
	public int targetCount; // target count to evade

	private int currentCount = 0; // The player's current evasion count.

	private bool shownCompleteMessage = false; // show complete message only once

	/// <summary>
	/// Enemy's AI sniper attack was evaded.
	/// </summary>
	/// <param name="player">Player who evaded.</param>
	public override void SniperEvaded(PlayerStateControl player) {
		// Each evasion is counted, including those after the target is reached.
		++currentCount;
		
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
		return "Evade Malady's attacks # times".Replace("#", targetCount.ToString());
	}
	
	public override string GetUIMissionProgress() {
		// Can go negative once evasions pass the target.
		int targetLeft = targetCount - currentCount;		
		return I2.Loc.ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", targetLeft.ToString());
	}

	public override bool CheckIsCompleted() {
		// A targetCount of zero or less completes on the first check.
		bool isCompleted = (currentCount >= targetCount);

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
