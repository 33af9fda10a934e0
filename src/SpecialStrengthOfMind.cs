/*
 * Strength of mind power, following the same flow as SpecialStrengthOfBody but for seven other
 * effect types. After facing the target and flashing, it clears and grants temporary immunity to
 * Weaken, Shaken, Blind, Stun, Terror, Sleep and Cursed. Each immunity lasts immunityDuration. It
 * then shows a Mental Immunity label on the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStrengthOfMind : SpecialPowerSelectUnit
{
    /// <summary>
    /// Duration used for every immunity granted here and shown in the duration text.
    /// </summary>
    public int immunityDuration = 3;
    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StrengthOfMind;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StrengthOfMind;
    }

    public override string GetDurationString()
    {
        return FormatDurationString(immunityDuration);
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);


        // Turning is skipped when the target is the user itself.
        if (targetCharacter != characterStateController)
        {
            Vector3 directionVector = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            directionVector.y = 0;

            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(directionVector, false);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.5f);


        TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
        flashFX.transform.position = targetCharacter.characterModelRef.transform.position;
        flashFX.Activate();

        // Each call clears the effect only if it is active, so types the target lacks still
        // receive immunity.
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Weaken);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Shaken);

        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Blind);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Stun);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Terror);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Sleep);

        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Cursed);


        targetCharacter.characterModelRef.DisplayUIInfo("Mental Immunity", false);

        yield return new WaitForSeconds(2);
    }


    /// <summary>
    /// Removal happens only when HasEffect reports the effect. Immunity for immunityDuration is
    /// added in every case, and targetCharacter must already be set.
    /// </summary>
    void DoImmunityLogic(PersistentStateControl.PersistentEffectType type)
    {
        if (targetCharacter.persistentStateControl.HasEffect(type))
        {
            targetCharacter.persistentStateControl.RemoveEffect(type);
        }

        targetCharacter.persistentStateControl.AddTemporaryImmunity(type, immunityDuration);
    }
}
