using UnityEngine;

/// <summary>
/// Mission Objective: Kill a specific number of enemies of specific enemy type(s) (at any time).
/// </summary>
public class MissionObjectiveKillEnemiesType : MissionObjective {
	public int targetKillCount; // target kill count
	public CharacterType[] requiredEnemyTypes; // Enemy kills must match these character type's
	
	private int currentKillCount = 0; // The player's current kill count.
	
	public override bool CheckIsCompleted() {
		if(currentKillCount >= targetKillCount) {
			NotifyCompletedIfEnabled();
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
			return true;
		}
		return false;
	}
	
	public override string GetUIMissionProgress() {
		int targetRemaining = targetKillCount - currentKillCount;
	
		if(targetRemaining == 1) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.OneTargetRemaining;
		}
		return I2.Loc.ScriptLocalization.ObjectiveProgress.NumTargetsRemaining.Replace("#", targetRemaining.ToString());		
	}
	
	public override string GetUIStatusUpdate() {
		string targetMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedNumOfNumEnemies.Replace("#1", currentKillCount.ToString()).Replace("#2", targetKillCount.ToString());
		string targetCharacterName = I2.Loc.ScriptLocalization.Things.Enemies;
		return targetMessage.Replace("<Enemies>", targetCharacterName);		
	}
	
	public override void CharacterKilled(CharacterStateControl character) {
		if(character.characterType == CharacterType.Player_Char) {
			return; // Killing a player doesn't meet the requirements of this objective.
		}
		
		// A type listed twice counts one kill twice.
		foreach(CharacterType ct in requiredEnemyTypes) {
			if(ct == character.characterType) {
				currentKillCount++;
				if(isPrimaryObjective) {
					UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
				}
			}
		}
		
		// Runs after any non-player kill, so OnCompleted repeats on each kill after the target is
		// met.
		if (CheckIsCompleted()) {
			OnCompleted();
		}			
	}
}
