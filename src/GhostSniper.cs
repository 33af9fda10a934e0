/*
 * Adds a sniper stance to the thug enemy. SniperMode ramps the SniperState animator float to 1 and
 * starts a facing loop, and NormalMode ramps it back to 0. FacePlayer keeps turning the body
 * toward the nearest hostile in range. The facePlayer and isSniping flags are shared by these
 * coroutines; clearing either, or death, ends the facing loop.
 */
using System.Collections;
using UnityEngine;

public class GhostSniper : GangsterGhostThug
{
    /// <summary>
    /// facePlayer stops a second facing loop from starting; isSniping is cleared by NormalMode.
    /// </summary>
    bool facePlayer;
    bool isSniping;

    public IEnumerator SniperMode(float snipeRange)
    {
        isSniping = true;
        // Blending starts from the current float, so a call made mid-blend carries on from there;
        // at speed 2 a full 0-to-1 ramp takes 0.5 s.
        float timer = animator.GetFloat("SniperState");
        float speed = 2.0f;

        if (!facePlayer)
        {
            StartCoroutine(FacePlayer(snipeRange));
        }

        while (timer < 1.0f)
        {
            timer = Mathf.Clamp01(timer + Time.deltaTime * speed);
            animator.SetFloat("SniperState", timer);
            yield return null;
        }
    }

    public IEnumerator NormalMode()
    {
        isSniping = false;
        float timer = animator.GetFloat("SniperState");
        float speed = 2.0f;

        while (timer > 0.0f)
        {
            timer = Mathf.Clamp01(timer - Time.deltaTime * speed);
            animator.SetFloat("SniperState", timer);
            yield return null;
        }
    }

    public void StopFacePlayer()
    {
        facePlayer = false;
    }

    /// <summary>
    /// Each frame while KeepFacingPlayer holds, it skips turning when airborne and finds the
    /// closest hostile within sniperRange. If that target is more than about 32 degrees off (dot
    /// 0.85), it plays a turn clip until within about 18 degrees (dot 0.95) or facing is cancelled.
    /// </summary>
    public IEnumerator FacePlayer(float sniperRange)
    {
        if (!facePlayer)
        {
            facePlayer = true;
            rotatesWhenMoving = false;
            while (KeepFacingPlayer())
            {
                // Death clears facePlayer, so the loop condition fails on its next check.
                if (characterStateControl == null || !characterStateControl.IsAlive())
                {
                    facePlayer = false;
                }

                if (!isInAir)
                {
                    float dummy;
                    // The distance output is not used.
                    CharacterStateControl closestPlayer = characterStateControl.characterVision.ClosestHostileInRange(out dummy, sniperRange, characterStateControl.characterFieldElement);

                    if (closestPlayer)
                    {
                        rootMotionState = RootMotionState.Free;
                        rotationSpeed = 0.0f;

                        Vector3 targetDirection = (closestPlayer.characterModelRef.transform.position - transform.position).normalized;

                        float dotValue = Vector3.Dot(transform.forward, targetDirection);
                        if (dotValue < 0.85f)
                        {
                            Vector3 leftUnit = new Vector3(-transform.forward.z, 0, transform.forward.x);
                            Vector3 rightUnit = new Vector3(transform.forward.z, 0, -transform.forward.x);
                            float leftDotValue = Vector3.Dot(leftUnit, targetDirection);
                            float rightDotValue = Vector3.Dot(rightUnit, targetDirection);

                            if (leftDotValue > rightDotValue)
                                animator.CrossFade("TurnInPlaceLeft", 0.1f);
                            else
                                animator.CrossFade("TurnInPlaceRight", 0.1f);

                            while (dotValue < 0.95f && KeepFacingPlayer())
                            {
                                dotValue = Vector3.Dot(transform.forward, targetDirection);
                                yield return null;
                            }

                            animator.CrossFade("Idle", 0.1f);
                        }

                        // Root motion is switched off after each check, whether or not a turn was
                        // needed.
                        rootMotionState = RootMotionState.Off;
                    }
                }

                yield return null;
            }
        }

        // Restores rotation while moving whether the loop ran or was skipped.
        facePlayer = false;
        rotatesWhenMoving = true;
    }

    /// <summary>
    /// All three must hold: alive, still sniping, and facing not cancelled by StopFacePlayer or
    /// death.
    /// </summary>
    private bool KeepFacingPlayer()
    {
        if (!characterStateControl.IsAlive())
        {
            return false;
        }

        if(!isSniping)
        {
            return false;
        }
        
        if (!facePlayer)
        {
            return false;
        }

        return true;
    }
}
