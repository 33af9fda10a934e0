using UnityEngine;

/// <summary>
/// Mission Objective: Kill enemies before X turns elapse (kill any enemy or specific enemy type).
/// </summary>
public class MissionObjectiveKillEnemiesTimed : MissionObjective {
	public int targetKillCount; // target kill count
	public CharacterType requiredEnemyType; // Enemy kills must match this character type. Undefined means all enemies count.
	public int turnLimit; // turn limit (1: first turn, 2: second turn, etc.)
	
	public string characterTargetNameKey = "";

	private int turnCount = 0; // The game's current turn counter.
	private int currentKillCount = 0; // The player's current kill count.

	private string characterTargetName = "";

	private bool adjustedTurnLimit = false;
	/// <summary>
	/// Runs once: the Easy bonus of 2 rounds is applied at the first call from any entry point, so
	/// a limit of 3 becomes 5.
	/// </summary>
	public void AdjustTurnLimitIfNeeded() {
		if(!adjustedTurnLimit) {
			if(SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) {
				Debug.Log("EASY MODE: Adding 2 extra rounds to MissionObjectiveKillEnemiesTimed objective.");
				turnLimit += 2;
			}
			adjustedTurnLimit = true;
		}
	}
	
	public override bool CheckIsCompleted() {
		AdjustTurnLimitIfNeeded();

		// Kills no longer complete the objective once turnCount reaches turnLimit.
		if(currentKillCount >= targetKillCount && turnCount < turnLimit) {
			NotifyCompletedIfEnabled();
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
			return true;
		}
		return false;
	}
	
	private string GetTargetName(bool plural) {
		string targetCharacterName = "";

		if(!string.IsNullOrEmpty(characterTargetNameKey)) { // Try using target name key first
			if(plural == false) { // single target
				targetCharacterName = I2.Loc.ScriptLocalization.Get("CharacterName/" + characterTargetNameKey);
			}
			else {
				targetCharacterName = I2.Loc.ScriptLocalization.Get("CharacterName/" + characterTargetNameKey + "Plural");
			}
		}
		
		// If the custom plural or single key wasn't found, try using the plural form from this character type
		// or the generic Enemy name under Undefined type:
		if(string.IsNullOrEmpty(targetCharacterName)) {
			targetCharacterName = GetNameOfCharacter(requiredEnemyType, plural);
		}
		
		return targetCharacterName;
	}
	
	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }

		AdjustTurnLimitIfNeeded();
		
		bool plural = (targetKillCount != 1);
		bool turnsPlural = (turnLimit != 1);
		string targetCharacterName = GetTargetName(plural);
				
		if(turnsPlural == false) {
			if(plural == false) {
				return I2.Loc.ScriptLocalization.ObjectiveName.DefeatSingleEnemyWithin1Round.Replace("<Enemy>", targetCharacterName); // defeat X before the next round.
			}
			else {
				return I2.Loc.ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesWithin1Round
					.Replace("#", targetKillCount.ToString()).Replace("<Enemies>", targetCharacterName); // defeat X before the next round.
			}			
		}
		else {
			if(plural == false) {
				return I2.Loc.ScriptLocalization.ObjectiveName.DefeatSingleEnemyWithinRounds
					.Replace("<Enemy>", targetCharacterName).Replace("#2", turnLimit.ToString());
			}
			else {
				return I2.Loc.ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesWithinRounds
					.Replace("<Enemies>", targetCharacterName).Replace("#1", targetKillCount.ToString()).Replace("#2", turnLimit.ToString());
			}			
		}
		
	}
	
	public override string GetUIMissionProgress() {
		AdjustTurnLimitIfNeeded();

		string myMessage = "";
		// Example: a limit of 3 after one counted round shows 2 rounds remaining.
		int turnsRemaining = turnLimit - turnCount;
		
		if(turnsRemaining != 1) {
			myMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.MultipleRoundsRemain;
			myMessage = myMessage.Replace("#", turnsRemaining.ToString());
		}
		else {
			myMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.OneRoundRemains;
		}
		
		if(targetKillCount > 1) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.NumDefeated.Replace("#", currentKillCount.ToString())
				+ ", " + myMessage;
		}
		return myMessage;
	}
		
	public override string GetUIStatusUpdate() {
		AdjustTurnLimitIfNeeded();

		string mainMessage = "";
		string targetMessage = "";
		
		int turnsRemaining = turnLimit - turnCount;
		if(turnsRemaining != 1) {
			mainMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.MultipleRoundsRemain;
			mainMessage = mainMessage.Replace("#", turnsRemaining.ToString());
		}
		else {
			mainMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.OneRoundRemains;
		}
		
		if(targetKillCount > 1) {
			string targetCharacterName = GetTargetName((currentKillCount != 1));
			
			if(currentKillCount != 1) {
				targetMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedNumEnemies;
				targetMessage = targetMessage.Replace("#", currentKillCount.ToString());
				targetMessage = targetMessage.Replace("<Enemies>", targetCharacterName);
			}
			else {
				targetMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedOneEnemy;
				targetMessage = targetMessage.Replace("<Enemy>", targetCharacterName);
			}
		}
		else {
			targetMessage = I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatEnemy;
			targetMessage = targetMessage.Replace("<Enemy>", GetTargetName(false));
		}
		
		return targetMessage + ", " + mainMessage;
	}

	public override void CharacterKilled(CharacterStateControl character) {
		
		if(character.characterType == CharacterType.Player_Char) {
			return; // Killing a player doesn't meet the requirements of this objective.
		}
				
		if(requiredEnemyType == CharacterType.Undefined) {
			// This list differs from MissionObjectiveKillEnemies: exploding barrels still count
			// here.
			if(character.characterType == CharacterType.Barrier || 
			   character.characterType == CharacterType.NitriumBox || 
			   character.characterType == CharacterType.JusticeCrate) {
				return; // only proper "enemies" count (not barriers).	
			}
		}
		
		if(character.characterType == requiredEnemyType
		   	|| (requiredEnemyType == CharacterType.Undefined && character is EnemyStateControl)) {
			currentKillCount++;
		}
		else if (requiredEnemyType == CharacterType.Gobbler && character.IsAGobbler()) {
			currentKillCount++;
		}

		if(CheckIsCompleted()) {
			OnCompleted();
		}
		else {
			if(isPrimaryObjective) {
				NotifyProgress();
			}
		}
	}
	
	public override void RoundComplete() {
		// Round 1 is not counted and a completed objective stops the clock; CheckIsCompleted has
		// side effects here, so it also registers completion.
		if( (MasterControl.instance.roundCount > 1) && !CheckIsCompleted()) {
			turnCount++;
		}
	}

	public override bool CheckIsFailed() {
		AdjustTurnLimitIfNeeded();
		// Fails once counted rounds reach the limit, even if the kills arrived in the same round.
		return (turnCount >= turnLimit);
	}

	private void NotifyProgress() {
		UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
	}
}
