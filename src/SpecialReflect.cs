/*
 * Puts a Reflect persistent effect with duration -1 on the caster. The duration string describes
 * this as lasting until the next damage received. IsReady refuses while the caster already has
 * Reflect, so the effect cannot be stacked, and otherwise defers to the base checks. At every turn
 * start the shield FX plays after 0.75 s, without checking for the effect.
 */
using UnityEngine;
using System.Collections;

public class SpecialReflect : SpecialPower {

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Reflect;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Reflect;
	}
	public override string GetDurationString() {
		return I2.Loc.ScriptLocalization.Power.NextDamageReceivedDuration;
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
		
		// The two waits add up to 0.75 s before the effect is applied and the sound plays.
		yield return new WaitForSeconds(0.25f);
		yield return new WaitForSeconds(0.5f);
		characterStateController.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Reflect, -1, true);

		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("Reflective Barrier");

		yield return new WaitForSeconds(1f);
	}

	/// <summary>
	/// The effect check comes before base.IsReady, so an active Reflect blocks the power whatever
	/// the base would report.
	/// </summary>
	public override bool IsReady() {
		if(characterStateController.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Reflect)) {
			return false;
		}
		return (base.IsReady());
	}
}
