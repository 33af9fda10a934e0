/*
 * Applies the Blind persistent effect to targetCharacter after a short turn-and-flash sequence.
 * PowerAction is the override that acts once a unit has been selected, and it lasts about 2.75
 * seconds in all.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialTouchOfDarkness : SpecialPowerSelectUnit
{
    //--------------------------------------------------------------------
    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.TouchOfDarkness;
    }
    //--------------------------------------------------------------------
    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.TouchOfDarkness;
    }
    //--------------------------------------------------------------------
    protected override System.Collections.IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        // When the caster targets itself there is no direction to face, so the turn is skipped.
        // The y component is zeroed so the turn stays level.
        if (targetCharacter != characterStateController)
        {
            Vector3 lookDirection = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            lookDirection.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(lookDirection, false);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true);
        yield return new WaitForSeconds(0.5f);

        targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Blind);

        yield return new WaitForSeconds(2.0f);
    }
}
