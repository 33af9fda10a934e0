using DarkTonic.MasterAudio;
using System.Collections;
using UnityEngine;

/// <summary>
/// Animation controller for the Kurtz enemy
/// 
/// Much of this effects other components from the Kurtz prefab
/// </summary>
public class Kurtz : EnemyRootMotion
{

    public TriggerStandard syringeGroup;
    public TriggerStandard lethalFX;
    public TriggerStandard mutateFX;
    public TriggerStandard healFX;
    public TriggerStandard vomitFX;
    public TriggerStandard deathFX;
    public bool autoDeathComplete;

    /// <summary>
    /// The three special FX types, used to explicitly tell which one this is
    /// </summary>
    public enum KurtzSpecialFX
    {
        Curse,
        ForceMutate,
        Heal
    }

    /// <summary>
    /// Show one of the special animations (any of the three)
    /// This will be called through code, and not from an animation file
    /// </summary>
    /// <param name="target"></param>
    /// <param name="whichFX"></param>
    public void ShowSpecialAnimation(Transform target, KurtzSpecialFX whichFX)
    {
        StartCoroutine(RunSpecialAnimRoutine(target, whichFX));
    }

    /// <summary>
    /// Coroutine that runs the special animation
    /// </summary>
    /// <param name="target"></param>
    /// <param name="whichFX"></param>
    IEnumerator RunSpecialAnimRoutine(Transform target, KurtzSpecialFX whichFX)
    {
        animator.CrossFade("LethalInjection", 0.1f);
        // Delays are written as frames over a frame rate, e.g. 14 frames at 15 fps is about 0.93
        // seconds before the syringe appears.
        yield return new WaitForSeconds(14.0f / 15.0f);
        syringeGroup.Activate();
        yield return new WaitForSeconds(9.5f / 15.0f);
        // The gun effect starts 9.5 frames at 15 fps after the syringe, about 0.63 seconds.
        ShowSpecialGunFX(target, whichFX);
        MasterAudio.PlaySoundAndForget("EngineAvatarHeavyAttack");
        // 41 frames at 30 fps, about 1.37 seconds, before the syringe is put away.
        yield return new WaitForSeconds(41.0f / 30.0f);
        syringeGroup.Deactivate();
        MasterAudio.PlaySoundAndForget("KurtzHolsterGun");
    }

    /// <summary>
    /// Based on the type of special fx, show the proper gun effect
    /// </summary>
    /// <param name="whichFX"></param>
    void ShowSpecialGunFX(Transform target, KurtzSpecialFX whichFX)
    {
        // A value outside the three enum members shows no gun effect.
        if (whichFX == KurtzSpecialFX.Curse)
        {
            lethalFX.Activate();
        }
        else if (whichFX == KurtzSpecialFX.ForceMutate)
        {
            mutateFX.Activate();
        }
        else if (whichFX == KurtzSpecialFX.Heal)
        {
            healFX.Activate();
        }
    }

    /// <summary>
    /// Not using the typical, we wait for the dialogue to be over before removing him from the board
    /// </summary>
    /// <returns></returns>
    protected override IEnumerator KilledRemoveFromBoard()
    {
        // The fixed four-second wait comes before the dialogue check, so removal always takes at
        // least five seconds.
        yield return new WaitForSeconds(4.0f);
        // With no dialogue controller present, the dialogue wait is skipped.
        if (DialogueController2.instance)
        {
            while (DialogueController2.instance.dialoguePlaying == true)
            {
                yield return null;
            }
        }

        yield return new WaitForSeconds(1.0f);

        if (scaleNode)
        {
            // Shrinks to a tiny scale rather than zero.
            Vector3 endScale = Vector3.one * 0.0001f;
            float speed = 5.0f;
            float lerp = 0.0f;
            while (lerp < 1.0f)
            {
                // At speed 5 the shrink takes about 0.2 seconds, and clamping ends the loop on
                // exactly 1.
                lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
                scaleNode.localScale = Vector3.Lerp(scaleNodeDefaultScale, endScale, lerp);
                yield return null;
            }
        }
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Special FX for this character
    /// </summary>
    /// <returns></returns>
    public IEnumerator ShowNoAction()
    {
        // This code is the same as the call to TurnBegins, but must be reimplemented because our animation FSM doesn't work the same
        // First, pick a direction
        float closestTargetDistanceSq = float.MaxValue;
        CharacterStateControl closestOtherCharacter = null;

        // For each of the other characters...
        foreach (CharacterStateControl otherCharacter in MasterControl.instance.characterTurnList)
        {
            // ...if it's not us, it's not an obstacle, and it's closest to the destination we've seen so far...
            float thisTargetDistanceSq = (transform.position - otherCharacter.characterModelRef.transform.position).sqrMagnitude;
            // Only active, hostile characters are candidates, and the nearest by squared distance
            // wins.
            if (otherCharacter != this && otherCharacter.gameObject.activeInHierarchy && thisTargetDistanceSq < closestTargetDistanceSq && otherCharacter.IsHostile(characterStateControl))
            {
                // ...then remember it
                closestTargetDistanceSq = thisTargetDistanceSq;
                closestOtherCharacter = otherCharacter;
            }
        }

        // Figure out the direction we want to look
        Vector3 lookTarget = new Vector3(0.5f, 0.0f, 0.5f);
        // With no hostile target, the character looks toward the fixed point (0.5, 0, 0.5).
        if (closestOtherCharacter != null)
        {
            lookTarget = closestOtherCharacter.characterModelRef.transform.position;
        }

        Vector3 targetDirection = (lookTarget - transform.position).normalized;
        float dotValue = Vector3.Dot(transform.forward, targetDirection);
        // A dot product below 0.8 means the target is more than about 37 degrees off the forward
        // direction, so a turn animation plays.
        if (dotValue < 0.8f)
        {
            bool wasRotating = rotatesWhenMoving;
            // Root motion is set to Free with zero rotation speed so the turn animation alone
            // drives the rotation. The previous rotatesWhenMoving value is restored afterwards.
            rotatesWhenMoving = false;
            rootMotionState = RootMotionState.Free;
            rotationSpeed = 0.0f;

            // Perpendiculars of forward on the ground plane, used to pick the turn side.
            Vector3 right = new Vector3(-transform.forward.z, 0.0f, transform.forward.x);
            Vector3 left = new Vector3(transform.forward.z, 0.0f, -transform.forward.x);
            if (Vector3.Dot(right, targetDirection) > Vector3.Dot(left, targetDirection))
            {
                animator.CrossFade("TurnInPlaceLeft", 0.05f);
            }
            else
            {
                animator.CrossFade("TurnInPlaceRight", 0.05f);
            }

            // This loop only ends once the animation brings forward within the 0.8 threshold, so
            // it depends on the turn animation rotating far enough.
            while (dotValue < 0.8f)
            {
                dotValue = Vector3.Dot(transform.forward, targetDirection);
                yield return null;
            }
            rootMotionState = RootMotionState.Off;
            rotatesWhenMoving = wasRotating;
            animator.CrossFade("Idle", 0.1f);
        }
        else
        {
            animator.CrossFade("TurnBegins", 0.1f);
            yield return new WaitForSeconds(maxTimeAllowedForTileMove);
        }

        // Waits until the crossfade on layer 0 finishes before the turn is treated as done.
        while (animator.IsInTransition(0))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Show the standard death, and after a delay show the "DeathComplete" animation
    /// </summary>
    /// <param name="positionOfKiller"></param>
    /// <param name="specialDeathType"></param>
    public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
    {
        deathFX.Activate();
        // The vomit effect starts after a 1.25 delay and is stopped in DeathComplete.
        vomitFX.Activate(1.25f);
        animator.CrossFade("Death", 0.02f);
        if (m_Collider)
        {
            m_Collider.enabled = false;
        }
        // Rotation toward the killer is skipped when the killer is at nearly the same spot, where
        // the direction would be undefined.
        if ((transform.position - positionOfKiller).sqrMagnitude > 0.1f)
        {
            currentLookDirection = positionOfKiller - transform.position;
            SetRotationSpeedMax();
        }

        // When autoDeathComplete is off, something else must call DeathComplete, or the character
        // is never removed.
        if (autoDeathComplete)
        {
            StartCoroutine(AutoDeath());
        }
    }

    IEnumerator AutoDeath()
    {
        yield return new WaitForSeconds(1.0f);
        DeathComplete();
    }

    /// <summary>
    /// Show the "DeathComplete" animation, and fade out and remove from the game after a bit longer
    /// </summary>
    public void DeathComplete()
    {
        // Plays the death sound, drops a health heart at the character's field element, then
        // starts the delayed removal.
        sfxHelper.PlaySFX(eSFX.DEATH);
        animator.CrossFade("DeathComplete", 0.02f);
        vomitFX.Deactivate();
        PickupControl.instance.SpawnPickup(PickupControl.PickupType.HealthHeart, characterStateControl.characterFieldElement);
        StartCoroutine(KilledRemoveFromBoard());
    }
}
