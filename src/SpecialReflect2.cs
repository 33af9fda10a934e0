/*
 * Casts Reflect on a unit chosen through SpecialPowerSelectUnit instead of on the caster.
 * PowerAction turns the caster toward the target when it is another unit, plays the power FX, and
 * after 0.5 s adds an open-ended Reflect effect (duration -1) to the target.
 */
using UnityEngine;
using System.Collections;

public class SpecialReflect2 : SpecialPowerSelectUnit {

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Reflect;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Reflect;
	}


	/// <summary>
	/// Shows the shield on the chosen target rather than on the caster; before the first cast there is none.
	/// </summary>
	public override IEnumerator CharacterTurnBegins() {
		yield return new WaitForSeconds(0.75f);
		if(targetCharacter) {
			targetCharacter.characterModelRef.ShowShieldActivateFX("", false);
		}
	}


	protected override IEnumerator PowerAction() {
		yield return new WaitForSeconds(0.25f);

		if(targetCharacter!=characterStateController) {
			Vector3 direction = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			// Zeroing y keeps the look direction on the ground plane, so the model only turns
			// horizontally.
			direction.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(direction, false);
		}

		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

		yield return new WaitForSeconds(0.5f);
		// The duration of -1 matches SpecialReflect's until-next-damage effect.
		targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Reflect, -1, true);


		yield return new WaitForSeconds(1f);
	}

}
