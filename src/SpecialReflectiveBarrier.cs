/*
 * Gives the caster a Reflect effect lasting one round. Activation pays the cost, deactivates the
 * character's vision, plays the power and shield FX in a timed sequence, then plays a sound and
 * adds Reflect with duration 1. The shield FX plays again at each turn start. There is no IsReady
 * override, so the base rules alone decide whether it can be cast while Reflect is already
 * present.
 */
using UnityEngine;
using System.Collections;

public class SpecialReflectiveBarrier : SpecialPower {

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.ReflectiveBarrier;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.ReflectiveBarrier;
	}
	public override string GetDurationString() {
		return FormatRoundDurationString(1);
	}
	public override string GetDamageString() {
		return I2.Loc.ScriptLocalization.Power_Damage.ReflectedDamage;
	}
	public override string GetDetailedDamageString() {
		return I2.Loc.ScriptLocalization.Power_Damage.ReflectedDamage;
	}


	public override IEnumerator CharacterTurnBegins() {
		yield return new WaitForSeconds(0.75f);
		characterStateController.characterModelRef.ShowShieldActivateFX("", false);
	}
	
	public override IEnumerator CharacterPowerActivated() {
		PayCost();
		
		characterStateController.characterVision.Deactivate(0.1f, false);

		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		
		yield return new WaitForSeconds(0.5f);
		characterStateController.characterModelRef.ShowShieldActivateFX("", false);

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Reflective Barrier");
		// Duration 1 matches the one-round text from FormatRoundDurationString(1).
		characterStateController.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Reflect, 1, true);
		
		yield return new WaitForSeconds(1f);
	}
}
