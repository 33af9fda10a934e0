/*
 * Removes the Sleep effect from a chosen character and grants it a bonus action point. PowerAction
 * waits briefly and turns the caster toward the target unless the target is the caster. It then
 * plays the caster's power effect and a health flash at the target before changing the target's
 * state. The name, description and range are hard-coded or fixed strings.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;
using I2.Loc;

public class SpecialAwaken : SpecialPowerSelectUnit
{
	public override string GetPowerName ()
	{
		return "Awaken";
	}

	public override string GetDescription ()
	{
		return "Seven removes the Sleep status effect from an ally, target receives a bonus action next turn.";
	}

    public override string GetRangeString()
    {
        return ScriptLocalization.Power.UnlimitedRange;
    }

    protected override IEnumerator PowerAction()
	{
		yield return new WaitForSeconds (0.25f);

		// if target is not us, we should rotate towards our target
		if (targetCharacter != characterStateController)
		{
			Vector3 patientTargetDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
			// Zeroing the height keeps the turn horizontal when the two models stand at different
			// heights.
			patientTargetDir.y = 0;
			// Maximum rotation speed makes the turn finish within the following 0.5 s wait.
			characterStateController.characterModelRef.SetRotationSpeedMax ();
			characterStateController.characterModelRef.SetRotationFromLookDirection (patientTargetDir);
		}
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
		yield return new WaitForSeconds (0.5f);

		// play effect
		TriggerStandard healthFX = EnvironmentControl.instance.GetHealthFlashFX ();
		healthFX.transform.position = targetCharacter.characterModelRef.transform.position;
		healthFX.Activate ();
        
		targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Sleep);

		// The point is granted, and the next call marks it for removal at the end of the turn.
		targetCharacter.GiveBonusActionPoint ();
		targetCharacter.RemoveBonusActionPointAtEndTurn ();

		yield return new WaitForSeconds (0.7f);

	}
}
