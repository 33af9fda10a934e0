/*
 * Gives the gunner enemy fixed rotation limits and a coroutine that turns it on the spot toward a
 * direction. Root motion runs free while a left or right turn animation rotates the body, then
 * guided mode returns once the idle blend finishes.
 */
using System.Collections;
using UnityEngine;

public class GhostGunner : EnemyRootMotion
{
    public Transform mortarTransform;

    protected override float ROTATION_SPEED_MAX
    {
        get
        {
            return 7.0f;
        }
    }

    protected override float ROTATION_SPEED_MIN
    {
        get
        {
            return 5.0f;
        }
    }

    public IEnumerator TurnInPlace(Vector3 targetDirection)
    {
        rootMotionState = RootMotionState.Free;
        rotationSpeed = 0.0f;

        float dotValue = Vector3.Dot(transform.forward, targetDirection);
        // A dot of 0.8 is roughly 37 degrees off, so smaller misalignments skip the turn
        // animation.
        if (dotValue < 0.8f)
        {
            // These are forward rotated 90 degrees in the horizontal plane; the side with the
            // larger dot decides the turn animation.
            Vector3 leftUnit = new Vector3(-transform.forward.z, 0, transform.forward.x);
            Vector3 rightUnit = new Vector3(transform.forward.z, 0, -transform.forward.x);
            float leftDotValue = Vector3.Dot(leftUnit, targetDirection);
            float rightDotValue = Vector3.Dot(rightUnit, targetDirection);

            if (leftDotValue > rightDotValue)
                animator.CrossFade("TurnInPlaceLeft", 0.2f);
            else
                animator.CrossFade("TurnInPlaceRight", 0.2f);

            while (dotValue < 0.8f)
            {
                dotValue = Vector3.Dot(transform.forward, targetDirection);
                yield return null;
            }
        }

        while (animator.IsInTransition(0))
        {
            yield return null;
        }

        animator.CrossFade("Idle", 0.4f);

        while (animator.IsInTransition(0))
        {
            yield return null;
        }

        // Guided mode is restored only after the Idle crossfade is done.
        rootMotionState = RootMotionState.Guided;
    }
}
