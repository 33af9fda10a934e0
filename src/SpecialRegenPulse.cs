/*
 * Heals the caster and every non-hostile unit in the turn list, except destructible barriers, by
 * the caster's vitality. It then gives each of them a 3-turn Regen effect worth the same amount.
 * Activation also sets isActive and turnCounter to 3, and CharacterTurnBegins counts these down,
 * clearing isActive when the counter reaches zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRegenPulse : SpecialPower {

	public int turnCounter;
	public TriggerStandard pulseTrigger;

	//------------------------------------------------------------

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.RegenPulse;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.RegenPulse;
	}
	public override string GetDurationString() {
		return FormatDurationString(3);
	}
	public override string GetRangeString() {
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	//-----------------------------------------------------------
	
	public override IEnumerator CharacterTurnBegins() {
		if(isActive) {
			turnCounter--;
			if(turnCounter<=0) {
				isActive= false;
			}
		}
		yield break;
	}

	public override IEnumerator CharacterPowerActivated() {
		PayCost();
		
		isActive = true;
		turnCounter = 3;
		
		yield return new WaitForSeconds(1f);

		if(pulseTrigger) {
			// The sound only plays when a pulse trigger is assigned, together with its FX and the
			// 0.75 s wait.
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(sfxAttackInit);
			pulseTrigger.transform.position = characterStateController.characterModelRef.transform.position;
			pulseTrigger.Activate();
			yield return new WaitForSeconds(0.75f);
		}

		List<CharacterStateControl> units = new List<CharacterStateControl>();
		// The caster is added first and then skipped in the loop, so it is healed exactly once.
		units.Add(characterStateController);
		foreach(CharacterStateControl c in MasterControl.instance.characterTurnList) {
			if(c!=characterStateController) {
				if(!characterStateController.IsHostile(c)) {
					if(!(c is DestructibleBarrierStateControl)) {
						units.Add(c);
					}
				}
			}
		}

		foreach(CharacterStateControl c in units) {
			// Example: vitality 12 gives 12 × 1 = 12, shown as "+12 HP". The value is the same for
			// every unit.
			int heal = Mathf.RoundToInt(characterStateController.GetVitality() * 1f);

			c.ModifyHealth(heal);
			TriggerStandard fx = EnvironmentControl.instance.GetHealthFlashFX();
			fx.transform.position = c.characterModelRef.transform.position;
			fx.Activate();
			string healString = "+"+ heal.ToString() + " HP";
			c.characterModelRef.DisplayUIInfo(healString, false);

			RegenEffectData regenEffect = new RegenEffectData();
			// The per-turn regen amount is the raw vitality, without rounding.
			regenEffect.customRegenAmount = characterStateController.GetVitality();
			c.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Regen, 3, regenEffect, true);
		}
	}

}
