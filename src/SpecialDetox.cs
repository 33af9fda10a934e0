/*
 * Implements a single-target power that clears ailments on ordinary targets but harms or purges
 * toxic ones. IsValidTarget widens the base targeting to mutants and two contaminated enemy types.
 * PowerAction turns the caster and applies one effect chosen by the target's race and type.
 * GetDamageAmount supplies the damage for both the action and the detail text.
 */
using UnityEngine;
using System.Collections;

public class SpecialDetox : SpecialPowerSelectUnit
{
	// customizes damage amount
	public CharacterStat damageScaledByStat = CharacterStat.Willpower;
	/// <summary>
	/// Multiplier on the damageScaledByStat value; a stat of 20 with the default 1.5 gives 30
	/// damage.
	/// </summary>
	public float damageScalar = 1.5f;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Detox;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Detox;
	}
	
	public override string GetDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithWillMutantsOnly;
	}
	
	public override string GetDetailedDamageString()
	{
		if (characterStateController != null) {
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetailMutant
				.Replace("<Mutant>", GetDamageAmount().ToString());
		}
		
		return GetDamageString();
	}
	
	/// <summary>
	/// Immunity to powers rejects any target first. When the base rules reject a target, OUTSIDER
	/// race, Zombot_Tox and JackalElite are still accepted; otherwise the base result stands.
	/// </summary>
	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		if(characterState.immuneToPowers) {
			return false;
		} else if(!base.IsValidTarget(characterState)) {
			// we also support damaging mutants or bad types
			if(characterState.characterRace == CharacterRace.OUTSIDER || characterState.characterType == CharacterType.Zombot_Tox || characterState.characterType == CharacterType.JackalElite) {
				return true;
			} else {
				return false;
			}
		} else {
			return true;
		}
	}
	
	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);
		
		// Turning is skipped on self-cast, where the look direction would be zero; y is zeroed so
		// the caster turns only around the vertical axis.
		if(targetCharacter != characterStateController) {
			Vector3 lookDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			lookDir.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDir);
		}
		
		characterStateController.characterModelRef.ShowSpecialPowerFX();
		
		yield return new WaitForSeconds(0.5f);
		
		// flash fx on victim
		TriggerStandard healFX = EnvironmentControl.instance.GetHealthFlashFX();
		healFX.transform.position = targetCharacter.characterModelRef.transform.position;
		healFX.Activate();

		// deal damage to mutants
		if(targetCharacter.characterRace == CharacterRace.OUTSIDER) {
			
			// OUTSIDER is checked first, so a mutant only takes damage and keeps its status
			// effects.
			StartCoroutine(targetCharacter.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, GetDamageAmount()));

			// cure effects
		} else if(targetCharacter.characterType == CharacterType.Zombot_Tox) {
			// If the cast fails, a Zombot_Tox target gets the flash but no other change.
			EnemyZombotToxControl zombot = targetCharacter as EnemyZombotToxControl;
			
			if(zombot) zombot.Decontaminate();
			
		} else if(targetCharacter.characterType == CharacterType.JackalElite) {
			JackalThugStateControl jackal = targetCharacter as JackalThugStateControl;
			
			if(jackal) jackal.Decontaminate();
			
		} else {
			// Any other target loses fire, poison and bleed, and no other effect.
			targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Fire);
			targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Poison);
			targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Bleed);
		}
		
		yield return new WaitForSeconds(2f);
	}
	
	public int GetDamageAmount() {
		// Recomputed from the current stat on each call and rounded to the nearest integer.
		return Mathf.RoundToInt(characterStateController.GetStat(damageScaledByStat) * damageScalar);
	}
	
}
