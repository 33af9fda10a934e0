/*
 * A unit-targeting power with fixed English name and description text. After a short wait it turns
 * the owner to face the chosen unit, unless the owner chose itself. It then plays the special
 * power effect and waits before finishing.
 */
using System.Collections;
using UnityEngine;

public class SpecialActivate : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
        return "Activate";
	}

	public override string GetDescription()
	{
        return "Activates a thing.";
	}
		
	protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds(0.25f);
		if (targetCharacter != characterStateController)
		{
			Vector3 lookDirection = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			// Height is dropped so the owner only turns around the vertical axis.
			lookDirection.y = 0;
			// Rotation speed is set to maximum first so the turn toward the target takes effect
			// straight away.
			characterStateController.characterModelRef.SetRotationSpeedMax();
			characterStateController.characterModelRef.SetRotationFromLookDirection(lookDirection, false);
		}
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		// These three waits add up to 2.2 s after the effect starts, or 2.45 s for the whole
		// action.
		yield return new WaitForSeconds(0.5f);
		yield return new WaitForSeconds(0.7f);
		yield return new WaitForSeconds(1);
	}

}
