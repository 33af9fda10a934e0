/*
 * Strength of body power: the user turns to a chosen unit and plays the power effect and a health
 * flash on it. For Poison, Bleed and Fire in turn, it removes any active effect of that type and
 * grants a temporary immunity lasting immunityDuration. A floating Physical Immunity label then
 * appears on the target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStrengthOfBody : SpecialPowerSelectUnit
{
    /// <summary>
    /// Length given to AddTemporaryImmunity for each of the three types and formatted by
    /// GetDurationString.
    /// </summary>
    public int immunityDuration = 3;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StrengthOfBody;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StrengthOfBody;
    }

    public override string GetDurationString()
    {
        return FormatDurationString(immunityDuration);
    }

    protected override IEnumerator PowerAction()
    {

        yield return new WaitForSeconds(0.25f);


        // Self-targeting leaves the user's facing unchanged.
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

        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Poison);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Bleed);
        DoImmunityLogic(PersistentStateControl.PersistentEffectType.Fire);


        targetCharacter.characterModelRef.DisplayUIInfo("Physical Immunity", false);

        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Removes the effect only when HasEffect reports it, then grants immunity in every case. A
    /// target without the effect therefore still gains protection. It reads targetCharacter, so it
    /// must run after the target is set.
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
