using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Mission Objective: Kill a specific number of enemies (at any time).
/// </summary>
public class MissionObjectiveKillEnemies : MissionObjective {
	public int targetKillCount; // target kill count
	public CharacterType requiredEnemyType; // Enemy kills must match this character type. Undefined means all enemies count.
	public bool targetIsOneNamedEnemy = false; // unique enemies usually

	public string characterTargetName;
	public string characterTargetNamePlural;
	public string characterTargetNameKey;

	public List<CharacterType> undefinedEnemyTypeIsOneOfThese;
	
	private int currentKillCount = 0; // The player's current kill count.
	
	public override bool CheckIsCompleted() {
		if(currentKillCount >= targetKillCount) {
			NotifyCompletedIfEnabled();
			RegisterTurnCompleteLevelActivities(); // Automatically call the turn complete module.
			return true;
		}
		return false;
	}
	
	public override string GetUIMissionName() {
		if(hasCustomMissionObjectiveName) { return base.GetUIMissionName(); }
		if(targetIsOneNamedEnemy) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatEnemy.Replace("<Enemy>", GetTargetName(false));
		}
		bool plural = (targetKillCount != 1);
		string targetCharacterName = GetTargetName(plural);
		
		if(plural == false) {
			return I2.Loc.ScriptLocalization.ObjectiveName.DefeatSingleEnemy.Replace("<Enemy>", targetCharacterName);
		}
		else {
			return I2.Loc.ScriptLocalization.ObjectiveName.DefeatMultipleEnemies.Replace("#", targetKillCount.ToString()).Replace("<Enemies>", targetCharacterName);
		}
	}
	
	private string GetTargetName(bool plural) {
		string targetCharacterName = "";
		
		// Localization keys take the form "CharacterName/<key>" and "CharacterName/<key>Plural";
		// an empty lookup falls back to the type name.
		if(!string.IsNullOrEmpty(characterTargetNameKey)) { // Try using target name key first if defined:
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
	
	public override string GetUIMissionProgress() {
		int targetRemaining = targetKillCount - currentKillCount;
		
		if(targetRemaining == 1) {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.OneTargetRemaining;
		}
		return I2.Loc.ScriptLocalization.ObjectiveProgress.NumTargetsRemaining.Replace("#", targetRemaining.ToString());		
	}
	
	public override string GetUIStatusUpdate() {
		string targetCharacterName = GetTargetName((targetKillCount != 1));
		
		if(targetKillCount == 1) {
			if(currentKillCount != 1) {
				if(!targetIsOneNamedEnemy) {
					return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatOneEnemy.Replace("<Enemy>", targetCharacterName);
				}
				return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatEnemy.Replace("<Enemy>", targetCharacterName);
			}
			else {
				if(!targetIsOneNamedEnemy) {
					return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedOneEnemy.Replace("<Enemy>", targetCharacterName);
				}
				return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedEnemy.Replace("<Enemy>", targetCharacterName);			
			}
		}
		return I2.Loc.ScriptLocalization.ObjectiveProgress.DefeatedNumOfNumEnemies.Replace("#1", currentKillCount.ToString()).Replace("#2", targetKillCount.ToString()).Replace("<Enemies>", targetCharacterName);		
	}

	public override void CharacterKilled(CharacterStateControl character) {	
		// Player kills never count, not even when requiredEnemyType is Player_Char.
		if(character.characterType == CharacterType.Player_Char) {
			return; // Killing a player doesn't meet the requirements of this objective.
		}
		
		if(requiredEnemyType == CharacterType.Undefined) {
			// These props are excluded only when requiredEnemyType is Undefined; a matching
			// explicit type still counts them.
			if(character.characterType == CharacterType.Barrier || 
			   character.characterType == CharacterType.Barrel_Explode || 
			   character.characterType == CharacterType.JusticeCrate || // Just the crate doesn't count.
			   character.characterType == CharacterType.NitriumBox ) // Just the crate doesn't count.
			{
				return; // only proper "enemies" count (not barriers).	
			}
		}

		// A non-empty list narrows Undefined to those types: an enemy of another type does not count.
		if(undefinedEnemyTypeIsOneOfThese != null && undefinedEnemyTypeIsOneOfThese.Count > 0
			&& requiredEnemyType == CharacterType.Undefined
			&& undefinedEnemyTypeIsOneOfThese.Contains(character.characterType)) {
			currentKillCount++;
			if(isPrimaryObjective) {
				UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
			}
		}
		
		else if(character.characterType == requiredEnemyType
		   	|| (requiredEnemyType == CharacterType.Undefined && character is EnemyStateControl
		   		&& (undefinedEnemyTypeIsOneOfThese == null || undefinedEnemyTypeIsOneOfThese.Count == 0))) {
			currentKillCount++;
			if(isPrimaryObjective) {
		        UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
			}				
		}
		else if (requiredEnemyType == CharacterType.Gobbler && character.IsAGobbler()) {
			currentKillCount++;
			if (isPrimaryObjective) {
				UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
			}
		}
		else if(character is DestructibleLifeSupportControl) {
			currentKillCount++;
			if(isPrimaryObjective) {
				UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(GetUIStatusUpdate(), popUpMessageDisplayTime, UISpecialInfo.Position.Bottom);
			}
		}
		
		// This runs after every non-player kill, counted or not, so OnCompleted fires again on
		// each kill once the target is met.
		if (CheckIsCompleted()) {
			OnCompleted();
		}			
	}
}
