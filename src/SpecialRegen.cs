/*
 * Applies a Regen effect to a unit chosen through SpecialPowerSelectUnit. PowerAction turns the
 * caster toward the target if it is another unit, flattening the direction to the ground, and
 * plays the power FX. After 0.5 s it adds Regen using the overload that takes no duration, then
 * holds the coroutine for 2 s.
 */
using UnityEngine;
using System.Collections;

public class SpecialRegen : SpecialPowerSelectUnit {

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Regenerate;
	}
	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Regenerate;
	}

	//-----------------------------------------------------------

	protected override IEnumerator PowerAction() {
		yield return new WaitForSeconds(0.25f);

		// Self-targeting skips the turn, since the direction would be a zero vector.
		if(targetCharacter!=characterStateController) {
			Vector3 direction = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			direction.y = 0;
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(direction, false);
		}

		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

		yield return new WaitForSeconds(0.5f);
		targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Regen, true);

		yield return new WaitForSeconds(2f);
	}
}
