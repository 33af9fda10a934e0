using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

/// <summary>
/// The Initiate Confessor has two different behaviors based on the weapon it uses
/// </summary>
public class InitiateConfessor : EnemyRootMotion
{

    public TriggerStandard eyeBeamFX;
    
    public IEnumerator ActivateBeamFX(Vector3 lookDirection, float fxDelay)
    {
        AnimatorResetBools();

        // Flattened so the character only turns around the vertical axis.
        lookDirection.y = 0.0f;
        SetRotationSpeedMax();
        SetRotationFromLookDirection(lookDirection, false);

        MasterAudio.PlaySoundAndForget("SixWeaponPowerUp");

        animator.CrossFade(characterStateControl.weapon.animatorAttackStateName, 0.01f);

        // The beam waits for fxDelay so it lines up with the attack animation started above.
        yield return new WaitForSeconds(fxDelay);

        eyeBeamFX.Activate();
    }
}
