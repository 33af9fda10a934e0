/*
 * Drains health from one selected unit into the caster. PowerAction plays the leech visual when
 * the caster model is PlayerSeven. It then heals the caster and damages the target by the same
 * stat-scaled amount, and shows FX and a floating health gain. IsValidTarget filters out immune
 * units and barriers, and under the hostile or friendly modes also cyber units.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialLeech : SpecialPowerSelectUnit {
	
	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float damageScalar = 1.0f;
	
	public override string GetPowerName() {
		return ScriptLocalization.Power_Name.Leech;
	}
	public override string GetRangeString() {
		return ScriptLocalization.Power.UnlimitedRange;
	}
	public override string GetDescription() {
		return ScriptLocalization.Power_Desc.Leech;
	}
	public override string GetDamageString() {
		return ScriptLocalization.Power_Damage.ScalesWithStrength;
	}

	protected override IEnumerator PowerAction () {
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		MasterAudio.PlaySoundAndForget(sfxAttackInit);
		
		// Other caster models only log a warning and skip the visual; the heal and damage still
		// happen.
		if(characterStateController.characterModelRef is PlayerSeven) {
			PlayerSeven playerSeven = characterStateController.characterModelRef as PlayerSeven;
			yield return StartCoroutine(playerSeven.ShowLeechFX(targetCharacter.characterModelRef, 0.75f));
		}
		else {
			Debug.LogWarning("This script currently expects the characterStateController to be Seven...");
		}
		
		// Stat times damageScalar, rounded; with the default scalar of 1, a stat of 18 heals 18
		// and deals 18. The heal uses this figure, not whatever damage the target actually takes.
		int leechAmount = Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * damageScalar);
		characterStateController.ModifyHealth(leechAmount, true);
		StartCoroutine(targetCharacter.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, leechAmount, "LEECH\n", false, false));
		// When either FX lookup returns nothing, that effect is skipped.
		TriggerStandard nitriumFX = EnvironmentControl.instance.GetNitriumTileHurtFX();
		if(nitriumFX) {
			nitriumFX.transform.position = targetCharacter.characterFieldElement.GetLocator().position;
			nitriumFX.Activate();
		}
		
		yield return new WaitForSeconds(0.33f);
		
		TriggerStandard healthFX = EnvironmentControl.instance.GetHealthFlashFX();
		if(healthFX) {
			healthFX.transform.position = characterStateController.characterFieldElement.GetLocator().position;
			healthFX.Activate();
		}
		characterStateController.characterModelRef.DisplayUIInfo("+" + leechAmount + " HP!");
		yield return new WaitForSeconds(2.0f);
	}

	protected override bool IsValidTarget (CharacterStateControl characterState) {
		if(characterState.immuneToPowers) {
			return false;
		}
		if(characterState is DestructibleBarrierStateControl) {
			return false;
		}
		// Cyber units are excluded only under the Hostile and Friendly modes; any other mode
		// accepts every remaining unit.
		if(target == Target.Hostile) {
			return characterStateController.IsHostile(characterState) && !(characterState.characterRace == CharacterRace.CYBER);
		}
		else if(target == Target.Friendly) {
			return !characterStateController.IsHostile(characterState) && !(characterState.characterRace == CharacterRace.CYBER);
		}
		return true;
	}
}
