/*
 * Stabilise power: turns the user toward a chosen unit and plays the power effect and a health
 * flash on the target. It then clears the target's Bleed effect and heals it by a fifth of its
 * maximum health. The waits before and after pace the animation around the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStabilise : SpecialPowerSelectUnit
{
    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.Stabilise;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.Stabilise;
    }

    protected override IEnumerator PowerAction()
    {

        yield return new WaitForSeconds(0.25f);


        // Turning is skipped when the user targets itself, since the direction vector would be
        // zero.
        if (targetCharacter != characterStateController)
        {
            Vector3 directionVector = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            // Flattening y keeps the turn on the horizontal plane.
            directionVector.y = 0;

            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(directionVector, false);
        }


        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.5f);


        TriggerStandard flashFX = EnvironmentControl.instance.GetHealthFlashFX();
        flashFX.transform.position = targetCharacter.characterModelRef.transform.position;
        flashFX.Activate();

        targetCharacter.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Bleed);

        // Heals 20% of max health, rounded. For example, max 50 heals 10, and max 12 heals 2 (2.4
        // rounded).
        targetCharacter.ModifyHealth(Mathf.RoundToInt(targetCharacter.currMaxHealth * 0.2f), true);

        yield return new WaitForSeconds(2);
    }
}
