/*
 * A power aimed at one unit that restores the target to its current maximum health. It rejects
 * crate-type targets, turns the caster toward any target other than itself, and plays the power
 * FX. It then applies the heal, waits, and shows a health flash and a "+N HP" label over the
 * target.
 */
using UnityEngine;
using System.Collections;

public class SpecialFullHeal : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Heal_Full;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Heal_Full;
	}
	public override string GetDetailedDamageString()
	{
		return I2.Loc.ScriptLocalization.Power_Damage.Heal_Full;
	}

	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		// Crate types are rejected before the base rules run; every other type is left to the base
		// check.
		CharacterType charType = characterState.characterType;
		if(charType == CharacterType.NitriumBox
		|| charType == CharacterType.GemCrate
		|| charType == CharacterType.JusticeCrate)
		{
			return false;
		}

		return base.IsValidTarget(characterState);
	}

	protected override IEnumerator PowerAction()
	{
		//wait a moment to show off the power fx
		yield return new WaitForSeconds(.25f);

		// The caster turns only when it targets someone else, and zeroing y keeps the turn flat on
		// the ground plane.
		if(targetCharacter != characterStateController)
		{
			Vector3 targetLookPos = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			targetLookPos.y = 0;
			
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(targetLookPos, false);
		}

		//activate the special power FX
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		
		//wait a moment
		yield return new WaitForSeconds(.5f);

		// The heal is the missing health, e.g. max 40 and current 25 gives 15; a target already at
		// full health gets 0 and still shows "+0 HP".
		int healAmount = targetCharacter.currMaxHealth - targetCharacter.currHealth;
		targetCharacter.ModifyHealth(healAmount, true);

		//show that the affected unit was healed
		WaitForSeconds waitableFlashHappensConvoResumes = new WaitForSeconds(.7f);
		yield return waitableFlashHappensConvoResumes;

		//flash fx
		TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
		flashFX.transform.position = targetCharacter.characterModelRef.transform.position;
		flashFX.Activate();

		yield return new WaitForSeconds(.25f); 

		string dmgString = "+" + healAmount.ToString() + " HP";
		targetCharacter.characterModelRef.DisplayUIInfo(dmgString);

		//wait a moment
		yield return new WaitForSeconds(1.0f);
	}


}
