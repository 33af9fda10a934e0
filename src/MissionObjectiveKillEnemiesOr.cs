using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission Objective: Kill any enemies objective.
/// </summary>
public class MissionObjectiveKillEnemiesOr : MissionObjective {
	public List<CharacterType> targetEnemyTypes; // Any of these character type's kills meet the requirements of this objective.
	
	private bool killedTarget = false;

	public override void CharacterKilled(CharacterStateControl character) {	
		// Null targetEnemyTypes throws here; it must be set.
		if(targetEnemyTypes.Contains(character.characterType)) {
			killedTarget = true;
			if(CheckIsCompleted()) {
				OnCompleted();
			}
		}
	}
	
	public override bool CheckIsCompleted() {
		if(killedTarget) {
			NotifyCompletedIfEnabled();
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
			return true;
		}
		return false;
	}

	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		// Only exactly two types have wording; '#' takes the first name and '$' the second.
		if(targetEnemyTypes.Count == 2) {
			string targetOr = I2.Loc.ScriptLocalization.ObjectiveName.DefeatEnemyOr;
			// The enum name is used directly as the localization key.
			string target1 = GetTargetName(targetEnemyTypes[0].ToString(), false);
			string target2 = GetTargetName(targetEnemyTypes[1].ToString(), false);
			return targetOr.Replace("#", target1).Replace("$", target2);
		}
		Debug.LogWarning("Unhandled enemy count in MissionObjectiveKillEnemiesOr");
		return base.GetUIMissionName();
	}

	private string GetTargetName(string characterTargetNameKey, bool plural) {
		string targetCharacterName = "";
		
		if(!string.IsNullOrEmpty(characterTargetNameKey)) { // Try using target name key first
			if(plural == false) { // single target
				targetCharacterName = I2.Loc.ScriptLocalization.Get("CharacterName/" + characterTargetNameKey);
			}
			else {
				targetCharacterName = I2.Loc.ScriptLocalization.Get("CharacterName/" + characterTargetNameKey + "Plural");
			}
		}
		return targetCharacterName;
	}
	
}
