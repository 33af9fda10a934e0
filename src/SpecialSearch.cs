/*
 * Selects a unit, turns the user toward it, plays the special power effect and then waits 2.45
 * seconds in total. The name and description are fixed strings, not localized ones.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using UnityEngine;

public class SpecialSearch : SpecialPowerSelectUnit
{
    public override string GetPowerName()
    {
        return "Search";
    }

    public override string GetDescription()
    {
        return "Searches a thing.";
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        // Skipped when the user targets itself, where the direction to face would be zero.
        if (targetCharacter != characterStateController)
        {
            // orient the BeastGuide to face the target
            Vector3 toTargetDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            // Flattening to the horizontal keeps the model upright when the two units stand at
            // different heights.
            toTargetDir.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(toTargetDir);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.5f);

        yield return new WaitForSeconds(0.7f);

        yield return new WaitForSeconds(1f);
    }
}
