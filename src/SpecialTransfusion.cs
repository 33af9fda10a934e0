/*
 * Moves health one point at a time from the caster to the selected unit until the target is at
 * full health or the caster is down to 1. PowerAction shows both units' health as on-screen
 * messages, turns the caster toward the target and flashes both. It then runs the transfer,
 * updating the messages on each step, and finally clears them.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTransfusion : SpecialPowerSelectUnit
{
    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Transfusion;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Transfusion;
    }
    //--------------------------------------------------------------------
    protected override System.Collections.IEnumerator PowerAction()
    {
        targetCharacter.characterModelRef.uiCharacterInfoText.ActivateSpecialCaseMessage(targetCharacter.currHealth + " HP!");
        characterStateController.characterModelRef.uiCharacterInfoText.ActivateSpecialCaseMessage(characterStateController.currHealth + " HP!");
        characterStateController.characterModelRef.HealthBarActivate();

        Vector3 lookDirection = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);
        characterStateController.characterModelRef.SetRotationSpeedMax();
        characterStateController.characterModelRef.SetRotationFromLookDirection(lookDirection, false);
        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

        yield return new WaitForSeconds(0.75f);

        // targetFX is placed on the caster and casterFX on the target, so each unit gets one
        // flash.
        TriggerStandard targetFX = EnvironmentControl.instance.GetHealthFlashFX();
        targetFX.transform.position = characterStateController.characterModelRef.transform.position;
        targetFX.Activate();
        TriggerStandard casterFX = EnvironmentControl.instance.GetHealthFlashFX();
        casterFX.transform.position = targetCharacter.characterModelRef.transform.position;
        casterFX.Activate();

        yield return new WaitForSeconds(1);

        // Skipped entirely when the target is already full or the caster has 1 or less.
        if (targetCharacter.currHealth < targetCharacter.currMaxHealth && characterStateController.currHealth > 1)
        {
            bool complete = false;
            while (!complete)
            {
                // Checked before each step, so the caster is not taken below 1. A caster at 5
                // healing a target at 7 of 10 gives three steps, leaving the caster at 2 and the
                // target at 10.
                if (targetCharacter.currHealth == targetCharacter.currMaxHealth || characterStateController.currHealth == 1)
                {
                    complete = true;
                }
                else
                {
                    targetCharacter.ModifyHealth(1);
                    characterStateController.ModifyHealth(-1);
                    targetCharacter.characterModelRef.uiCharacterInfoText.SetSpecialCaseMessageText(targetCharacter.currHealth + " HP!");
                    characterStateController.characterModelRef.uiCharacterInfoText.SetSpecialCaseMessageText(characterStateController.currHealth + " HP!");

                    // Each point waits 0.015 seconds, and each wait lasts at least one frame, so a
                    // 20-point transfer takes roughly a third of a second or more.
                    yield return new WaitForSeconds(0.015f);
                }
            }
        }

        yield return new WaitForSeconds(1);

        targetCharacter.characterModelRef.uiCharacterInfoText.DeactivateSpecialCaseMessage();
        characterStateController.characterModelRef.uiCharacterInfoText.DeactivateSpecialCaseMessage();
    }
}
