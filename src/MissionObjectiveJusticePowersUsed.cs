using UnityEngine;

/// <summary>
/// Mission Objective: Use Justice Power(s).
/// </summary>
public class MissionObjectiveJusticePowersUsed : MissionObjective {
	private bool justicePowerUsed = false; // has any justice power been used yet.

	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		return I2.Loc.ScriptLocalization.ObjectiveName.UseAJusticePower;
	}

	public override string GetUIMissionProgress() {
		return pendingString;
	}	
	
	public override bool CheckIsCompleted () {
		if(justicePowerUsed == true) {
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
		}
		return justicePowerUsed;
	}
	
	public override bool CheckIsFailed () {
		return false;
	}
	
	/// <summary>
	/// Any special power triggers a completion check, but only a Justice power sets the flag.
	/// </summary>
	public override void SpecialPowerUsed (SpecialPower power, PlayerStateControl playerWhoUsedPower) {
		if(power.GetPowerType() == SpecialPower.SpecialType.Justice) {
			justicePowerUsed = true;
		}
		
		if (CheckIsCompleted()) {
			OnCompleted();
		}
	}
}
