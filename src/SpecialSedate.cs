/*
 * Puts the selected unit to sleep. After a short delay the user turns toward the target unless
 * targeting itself and shows its power effect. It then places sedateFX at its own position and
 * rotation, adds a Sleep persistent effect to the target and waits two seconds.
 */
using DarkTonic.MasterAudio;
using I2.Loc;
using System.Collections;
using UnityEngine;

public class SpecialSedate : SpecialPowerSelectUnit
{
    public TriggerStandard sedateFX;

    public override string GetPowerName()
    {
        return ScriptLocalization.Power_Name.Sedate;
    }

    public override string GetDescription()
    {
        return ScriptLocalization.Power_Desc.Sedate;
    }

    protected override IEnumerator PowerAction()
    {
        yield return new WaitForSeconds(0.25f);

        if (targetCharacter != characterStateController)
        {
            // orient the character to face the target
            Vector3 toTargetDir = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            // Flattening to the horizontal keeps the model upright when the two units stand at
            // different heights.
            toTargetDir.y = 0;
            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(toTargetDir);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.5f);

        // The effect copies the user's position and rotation as they stand after the half-second
        // wait, not the target's.
        sedateFX.transform.position = characterStateController.characterModelRef.transform.position;
        sedateFX.transform.rotation = characterStateController.characterModelRef.transform.rotation;
        sedateFX.Activate();

        targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Sleep, true);

        // Keeps the coroutine alive after the effect starts, so the caller resumes only two
        // seconds later.
        yield return new WaitForSeconds(2f);
    }
}
