/*
 * Suicide pact power: drains the chosen target to zero health while lowering the user's health by
 * about a quarter, one point per tick. Both totals show as floating HP text throughout. The loop
 * ends only once the target has no health left and the user sits exactly at the goal value. The
 * target's last point goes through ReceiveDamage, while every earlier point uses ModifyHealth.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialSuicidePact : SpecialPowerSelectUnit
{
    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.SuicidePact;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.SuicidePact;
    }

    protected override IEnumerator PowerAction()
    {
        targetCharacter.characterModelRef.uiCharacterInfoText.ActivateSpecialCaseMessage(targetCharacter.currHealth + " HP!");
        characterStateController.characterModelRef.uiCharacterInfoText.ActivateSpecialCaseMessage(characterStateController.currHealth + " HP!");

        characterStateController.characterModelRef.HealthBarActivate();

        Vector3 directionVector = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);

        characterStateController.characterModelRef.SetRotationSpeedMax();
        characterStateController.characterModelRef.SetRotationFromLookDirection(directionVector, false);

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);


        // The goal is current health minus a rounded quarter. For example, 40 HP gives 30, 10 HP
        // gives 8 (2.5 rounds to the even 2), and 1 HP gives 1.
        int sevenGoalHealth = characterStateController.currHealth - Mathf.RoundToInt(characterStateController.currHealth * 0.25f);


        // Clamps the goal to at least 1.
        if (sevenGoalHealth < 1)
        {
            sevenGoalHealth = 1;
        }

        yield return new WaitForSeconds(0.75f);


        bool complete = false;
        // Each pass lowers each side by one point while it is above its floor, then waits 0.01 s,
        // giving a visible countdown. For example, a target at 20 and a user going from 40 to 30
        // takes about 20 passes.
        while (!complete)
        {
            if (targetCharacter.currHealth <= 0 && characterStateController.currHealth == sevenGoalHealth)
            {
                complete = true;
            }
            else
            {
                if (targetCharacter.currHealth > 0)
                {
                    if (targetCharacter.currHealth == 1)
                    {
                        // The final point is dealt through ReceiveDamage, started as its own
                        // coroutine without waiting for it.
                        StartCoroutine(targetCharacter.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, 1, "", true, false, false, true, null, false));
                    }
                    else
                    {
                        targetCharacter.ModifyHealth(-1, false);

                    }

                    // Refreshes the target's floating count after every point lost.
                    targetCharacter.characterModelRef.uiCharacterInfoText.SetSpecialCaseMessageText(targetCharacter.currHealth + " HP!");
                }

                if (characterStateController.currHealth > sevenGoalHealth)
                {
                    characterStateController.ModifyHealth(-1, false);
                    characterStateController.characterModelRef.uiCharacterInfoText.SetSpecialCaseMessageText(characterStateController.currHealth + " HP!");
                }

                yield return new WaitForSeconds(0.01f);
            }



        }

        // Holds the final numbers on screen for a second before clearing both messages.
        yield return new WaitForSeconds(1);

        targetCharacter.characterModelRef.uiCharacterInfoText.DeactivateSpecialCaseMessage();
        characterStateController.characterModelRef.uiCharacterInfoText.DeactivateSpecialCaseMessage();
    }


}
