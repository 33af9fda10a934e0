/*
 * Once per level, when the Zero boss's normalized health drops below hpThreshold while it is not
 * charging, plays a conversation. It then makes the boss immune to the toxic environment, sets its
 * agility modifier and heals it by 50. The heal is shown with effects and floating text.
 * StartActivity sets wasActivated first, so the check never fires again.
 */
using System;
using System.Collections;
using UnityEngine;

public class LevelActivityZeroTakesDrugs : LevelActivity
{
    // Public
    [Range(0f, 1f)]
    public float hpThreshold;
    public string takesMedsConvo;

    // Private
    private bool wasActivated;

    public override bool CheckMidLevelActivation()
    {
        if (wasActivated == false)
        {
            // Find boss char
            for (int i = 0; i < MasterControl.instance.characterTurnList.Count; ++i)
            {
                if (MasterControl.instance.characterTurnList[i].characterType == CharacterType.ZeroBoss)
                {
                    ZeroBossControl zeroBossControl = MasterControl.instance.characterTurnList[i] as ZeroBossControl;

                    if (zeroBossControl != null)
                    {
                        // A boss that is charging is skipped, so activation waits until the charge
                        // ends.
                        if (zeroBossControl.currHealthNormalized < hpThreshold &&
                            zeroBossControl.chargeStatus != ZeroBossControl.ChargeStatus.Charging)
                        {
                            return true;
                        }
                    }
                }
            }
        }

        return false;
    }

    public override IEnumerator StartActivity()
    {
        wasActivated = true;

        ZeroBossControl zeroBossControl = null;

        // Unlike the check, this loop does not stop early and keeps the last ZeroBoss in the list.
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; ++i)
        {
            if (MasterControl.instance.characterTurnList[i].characterType == CharacterType.ZeroBoss)
            {
                zeroBossControl = MasterControl.instance.characterTurnList[i] as ZeroBossControl;
            }
        }

        // If no boss is found, the activity ends with no effect, but wasActivated stays true.
        if (zeroBossControl != null)
        {
            // Immune
            zeroBossControl.immuneToToxicEnvironment = true;
            // This assigns the modifier outright rather than adding to it.
            zeroBossControl.modAGL = 30;

            bool dialogueComplete = false;
            Action dialogueEnd = () =>
            { dialogueComplete = true; };

            DialogueController2.instance.LoadDialogue(takesMedsConvo, dialogueEnd);

            while (!dialogueComplete)
            {
                yield return null;
            }

            zeroBossControl.characterModelRef.ShowSpecialPowerFX(true, true);

            zeroBossControl.ModifyHealth(50, true);

            yield return new WaitForSeconds(0.7f);

            // Flash fx
            TriggerStandard healthFlashFX = EnvironmentControl.instance.GetHealthFlashFX();
            healthFlashFX.transform.position = zeroBossControl.characterModelRef.transform.position;
            healthFlashFX.Activate();

            yield return new WaitForSeconds(0.25f);

            // UI update
            string str = "+" + 50.ToString() + " HP";
            zeroBossControl.characterModelRef.DisplayUIInfo(str, false);

            yield return new WaitForSeconds(1f);
        }
    }
}
