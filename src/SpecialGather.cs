/*
 * A power aimed at one unit with a fixed, unlocalized name and description. PowerAction only turns
 * the caster toward another target, plays the power FX and waits through fixed delays, changing
 * nothing on the target.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class SpecialGather : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
		return "Gather";
	}
	public override string GetDescription()
	{
		return "Gathers a thing.";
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

	



		// Together with the earlier waits, the whole action lasts 0.25 + 0.5 + 0.7 + 1.0 = 2.45
		// seconds.
		WaitForSeconds waitableFlashHappensConvoResumes = new WaitForSeconds(.7f);
		yield return waitableFlashHappensConvoResumes;

		yield return new WaitForSeconds(1.0f);
	}
}
