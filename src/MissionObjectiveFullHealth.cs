using UnityEngine;

/// <summary>
/// Mission Objective: Finish with Full Health.
/// </summary>
public class MissionObjectiveFullHealth : MissionObjective {

	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		return I2.Loc.ScriptLocalization.ObjectiveName.FinishWithFullHealth;
	}

	public override string GetUITextComplete() {
		return pendingString;
	}
	
	public override string GetUITextFailed() {
		return pendingString;
	}

	/// <summary>
	/// With no current level control the loop is skipped and the objective counts as complete.
	/// </summary>
	public override bool CheckIsCompleted() {

		// Is everyone is full health?
		LevelControl lc = MasterControl.instance.currLevelControl;		
		if(lc) {
			foreach(CharacterInfo ci in lc.GetCharacterInfo()) {
				// Any character below max health fails the check, and this runs on every call, so
				// health lost later undoes completion.
				if(ci.currentHealth < ci.maxHealth) {
					return false; // A player is not full health!
				}
			}
		}

		RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
		NotifyCompletedIfEnabled();
		return true;
	}
}
