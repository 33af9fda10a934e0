/*
 * Drives Malady's special-action effects: a screen effect switched on and off, a shield effect
 * sequence, and a turn toward one of two fixed diagonal directions. Spawn first clears the screen
 * effect if it is still active, then runs the base spawn. The facing coroutine sets root motion to
 * Free, plays a turn-in-place animation until the character faces within the threshold, then sets
 * Guided. Shield activation starts the activate and idle effects together, and deactivation stops
 * idle and plays the deactivate effect.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

/// <summary>
/// Malady has some special FX when activating her special action, and she has to face a specific direction to cause lethal effect
/// </summary>
public class Malady : EnemyRootMotion
{

    public TriggerStandard specialScreenFX;
    public TriggerStandard shieldFXActivate;
    public TriggerStandard shieldFXIdle;
    public TriggerStandard shieldFXDeactivate;

    public override void Spawn(System.Action callback)
    {
        if (specialScreenFX.isActivated)
        {
            specialScreenFX.Deactivate();
        }
        base.Spawn(callback);
    }

    public void ActivateSpecialScreen()
    {
        specialScreenFX.Activate();
        MasterAudio.PlaySoundAndForget("MaladyConsoleHack");
    }

    public void DeactivateSpecialScreen()
    {
        specialScreenFX.Deactivate();
    }

    public IEnumerator FaceScreenForSpecialPower()
    {
        // Figure out whether we want to look at one hologram screen or the other
        Vector3 targetDirection = new Vector3(1.0f, 0.0f, -1.0f);
        // Being in the lower half of the viewport picks the opposite diagonal; for example, a
        // viewport y of 0.3 gives (-1,0,1), which normalizes to about (-0.71,0,0.71).
        if (Camera.main.WorldToViewportPoint(transform.position).y < 0.5f)
        {
            targetDirection = new Vector3(-1.0f, 0.0f, 1.0f);
        }
        targetDirection.Normalize();

        rootMotionState = RootMotionState.Free;
        rotationSpeed = 0.0f;
        float dotValue = Vector3.Dot(transform.forward, targetDirection);
        // A dot of 0.8 is roughly 37 degrees, so within that angle no turn animation plays.
        if (dotValue < 0.8f)
        {
            Vector3 right = new Vector3(-transform.forward.z, 0.0f, transform.forward.x);
            Vector3 left = new Vector3(transform.forward.z, 0.0f, -transform.forward.x);
            // Both vectors are forward turned 90 degrees in the XZ plane, and the larger dot picks
            // the turn state.
            if (Vector3.Dot(right, targetDirection) > Vector3.Dot(left, targetDirection))
            {
                animator.CrossFade("TurnInPlaceLeft", 0.05f);
            }
            else
            {
                animator.CrossFade("TurnInPlaceRight", 0.05f);
            }

            // The loop only polls the facing and never rotates the transform itself.
            while (dotValue < 0.8f)
            {
                dotValue = Vector3.Dot(transform.forward, targetDirection);
                yield return null;
            }
        }
        // This is set on both paths, so Guided holds afterwards whether or not a turn was needed.
        rootMotionState = RootMotionState.Guided;
    }

    public void ChaosShieldFXActivate()
    {
        shieldFXActivate.Activate();
        shieldFXIdle.Activate();
    }

    public void ChaosShieldFXDeactivate()
    {
        shieldFXIdle.Deactivate();
        shieldFXDeactivate.Activate();
    }
}
