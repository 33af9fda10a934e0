/*
 * A power aimed at one unit that gives the target a bonus action point and schedules its removal
 * with the value 3, the same 3 that GetDurationString reports as rounds. Targets that already have
 * more than two actions per turn are rejected. The action turns the caster, plays the FX and the
 * health flash, then applies the bonus.
 */
using UnityEngine;
using System.Collections;

public class SpecialHaste : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.Haste;
	}
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.Haste;
	}
	
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDurationString()
	{
		return SpecialPower.FormatRoundDurationString(3);
	}

	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		// The base rules run first; the extra rule can only narrow the result.
		bool inherited = base.IsValidTarget(characterState);
		// Example: a target allowed 3 actions per turn is rejected, while one allowed 2 stays
		// valid.
		if(inherited)
		{
			//dont cast unless it would do something
			if(characterState.numActionsAllowedPerTurn > 2) { return false; }
		}
		return inherited;
	}

	protected override IEnumerator PowerAction()
	{
		//wait a moment to show off the power fx
		yield return new WaitForSeconds(.25f);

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


		//flash fx
		TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
		flashFX.transform.position = targetCharacter.characterModelRef.transform.position;
		flashFX.Activate();

		// The bonus is granted first, then its removal is scheduled with the same 3 shown in the
		// duration text.
		targetCharacter.GiveBonusActionPoint();
		targetCharacter.RemoveBonusActionPointAtEndTurn(3);

		//wait a moment
		yield return new WaitForSeconds(.7f);
	}


}
