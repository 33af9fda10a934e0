/*
 * Buffs a selected unit, which may be the caster itself. After the base class's selection,
 * PowerAction turns the caster to face the target, plays the effects, swaps any Weaken on the
 * target for Strengthened, and then holds for two seconds.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class SpecialMeleeFocus : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.MeleeFocus;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.MeleeFocus;
	}

	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);
		// The caster only turns when the target is someone else; facing itself would give a zero
		// direction.
		if (this.targetCharacter != this.characterStateController)
		{
			Vector3 vector = this.targetCharacter.characterModelRef.transform.position - this.characterStateController.characterModelRef.transform.position;
			// Flattening y keeps the turn horizontal when the two models stand at different
			// heights.
			vector.y = 0f;
			this.characterStateController.characterModelRef.SetRotationSpeedMax();
			this.characterStateController.characterModelRef.SetRotationFromLookDirection(vector, false);
		}
		this.characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds(0.5f);
		TriggerStandard healthFlashFX = EnvironmentControl.instance.GetHealthFlashFX();
		healthFlashFX.transform.position = this.targetCharacter.characterModelRef.transform.position;
		healthFlashFX.Activate();
		// Weaken is removed before Strengthened is added, so the target never ends up holding both
		// effects.
		if (this.targetCharacter.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Weaken))
		{
			this.targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Weaken);
		}
		this.targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Strengthened, true);
		yield return new WaitForSeconds(2f);
		yield break;
	}
}
