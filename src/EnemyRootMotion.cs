/*
 * Movement for enemies whose animations move them through root motion. Init records whether the
 * animator defines a "RunBegins" parameter. When root motion is on, MovementBegin first plays a
 * turn-in-place clip until the enemy roughly faces the first tile. It then waits out base-layer
 * transitions, cross-fades to the run state, and sets the speed float and overlay layer by path
 * length. Last, it builds the guided spline. MovementEnd returns to Idle only for a living
 * character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class EnemyRootMotion : Enemy
{
        /// <summary>
        /// Set in Init by searching the animator parameters by name. It decides whether "RunBegins"
        /// replaces "Run" after a turn.
        /// </summary>
        bool hasRunBeginsState = false;

        /// <summary>
        /// Weight applied to animator layer 1 for multi-tile moves; subclasses can override it.
        /// </summary>
        protected virtual float walkAddBlendStrength
        {
                get 
                { 
                        return 1f;
                }
        }

        public override void Init(CharacterStateControl controlRef)
        {
                base.Init(controlRef);

                hasRunBeginsState = false;

                for (int i = 0; i < animator.parameters.Length; i++)
                {
                        if (animator.parameters[i].name == "RunBegins")
                        {
                                hasRunBeginsState = true;
                                break;
                        }
                }
        }

        public override IEnumerator MovementBegin(List<FieldElement> path)
        {
                string initialState = "Run";

                // Root Motion effects rotation - disable rotation by default
                if (useRootMotion)
                {
                        rootMotionState = Character.RootMotionState.Free;
                        rotationSpeed = 0f;

                        Vector3 targetDirection = (path[0].GetLocator().position - transform.position).normalized;
                        // A dot product of 0.8 is about 37 degrees, so any target wider than that
                        // triggers a turn in place first.
                        float dotValue = Vector3.Dot(transform.forward, targetDirection);

                        if (dotValue < 0.8f)
                        {
                                if (hasRunBeginsState)
                                {
                                        initialState = "RunBegins";
                                }

                                // Play turn anim, perpendicular to forward
                                Vector3 leftDir = new Vector3(-transform.forward.z, 0f, transform.forward.x);
                                Vector3 rightDir = new Vector3(transform.forward.z, 0f, -transform.forward.x);
                
                                // Picks the side the target lies on. Forward (0,0,1) gives left
                                // (-1,0,0); a target at (-1,0,0) scores 1 against -1, so the enemy
                                // turns left.
                                if (Vector3.Dot(leftDir, targetDirection) > Vector3.Dot(rightDir, targetDirection))
                                {
                                        animator.CrossFade("TurnInPlaceLeft", 0.05f);
                                        // targetDirection is fixed before the turn, so only
                                        // transform.forward changes between checks while the
                                        // animation rotates the body.
                                        while (dotValue < 0.8f)
                                        {
                                                dotValue = Vector3.Dot(transform.forward, targetDirection);
                                                yield return null;
                                        }
                                }
                                else
                                {
                                        animator.CrossFade("TurnInPlaceRight", 0.05f);
                                        while (dotValue < 0.8f)
                                        {
                                                dotValue = Vector3.Dot(transform.forward, targetDirection);
                                                yield return null;
                                        }
                                }
                        }
                }

		while(animator.IsInTransition(0))
		{
                        yield return null;
		}

                animator.CrossFade(initialState, 0.1f);

                // A single-tile path leaves MovementSpeed at 0 and skips the overlay layer.
                if (path.Count > 1)
                {
                        animator.SetFloat("MovementSpeed", 1f);
                        animator.SetLayerWeight(1, walkAddBlendStrength);
                        animator.CrossFade("RunBeginsOverlay", 0.1f);
                }
                else
                {
                        animator.SetFloat("MovementSpeed", 0f);
                }

                rotationSpeed = ROTATION_SPEED_MAX;

                if(sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_BEGIN);

		// Build movement spline for animations that utilise Root Motion
                if (useRootMotion)
                {
                        // Built after any turn, so the spline starts from the position reached
                        // after turning.
                        rootMotionState = Character.RootMotionState.Guided;

                        movementSpline.BuildPath(path, transform.position);
                        movementSpline.DebugSpline();
                }
        }

	public override IEnumerator MovementEnd()
	{
		// A dead character skips the idle cross-fade and the sound change.
		if(characterStateControl.IsAlive())
		{
			while(animator.IsInTransition(0))
			{
			        yield return null;
			}

                        animator.CrossFade("Idle", 0.1f);

			if(sfxHelper) sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
			if(sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_END);
		}
	}


}
