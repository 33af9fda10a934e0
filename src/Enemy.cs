/*
 * Base behaviour for enemy characters: attacking, starting and ending movement, and reacting to
 * damage through animator states and sound effects. MovementBegin sets the walk bool and faces the
 * first path tile. With root motion on, it also builds a guided spline through the path.
 * MovementEnd waits for any base-layer transition to finish before it resets the animator bools.
 * Damaged picks a clip based on the movement state, then hands over to the Character damage
 * routine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Enemy : Character
{

        public override void AttackInit(Character attackThisCharacter)
        {
                AnimatorResetBools();
                animator.CrossFade(characterStateControl.weapon.animatorAttackStateName, 0.01f);

                if(sfxHelper) sfxHelper.PlaySFX(eSFX.ATTACK);
                if(sfxHelper) sfxHelper.StopSFX(eSFX.MOVE_BEGIN);

                Vector3 lookDirection = attackThisCharacter.transform.position - transform.position;
                // Zeroing y keeps the facing level when the target stands higher or lower.
                lookDirection.y = 0;

		SetRotationSpeedMax();
                SetRotationFromLookDirection(lookDirection);
        }

	public override IEnumerator MovementBegin(List<FieldElement> path)
	{
                animator.SetBool("Walk", true);
                rotationSpeed = ROTATION_SPEED_MAX;

                if(sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_BEGIN);

                // path[0] is read without a check, so the path must hold at least one tile.
                Vector3 lookDirection = CreateDirectionVector(transform.position, path[0].GetLocator().position);
                SetRotationFromLookDirection(lookDirection);

		// Build movement spline for animations that utilise Root Motion
                if (useRootMotion)
                {
                        rootMotionState = Character.RootMotionState.Guided;

                        movementSpline.BuildPath(path, transform.position);
                        movementSpline.DebugSpline();
                }

		yield return null;
	}

        public override IEnumerator MovementEnd()
        {
		// The bool reset and the sound switch wait until layer 0 has finished blending.
		while(animator.IsInTransition(0))
		{
                        yield return null;
		}

		AnimatorResetBools();

		if(sfxHelper) sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
		if(sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_END);
        }

        public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
        {
		if (rotateTowardsDamageDealer)
		{
			Vector3 lookDirection = CreateDirectionVector(transform.position, damageDealerPosition);
			SetRotationFromLookDirection(lookDirection, true);		
		}

                if(characterStateControl.state == CharacterStateControl.State.Movement)
                {
			// Only hits taken during movement extend the time allowed for the move.
			IncreaseTimeAllowedForMovement();

			// Normalized time 0 restarts the clip even if it is already playing.
			animator.Play("DamageMove", 0, 0);
                }
                else
                {
			animator.Play("Damage", 0, 0);
                }

		if(sfxHelper) sfxHelper.PlaySFX(eSFX.TAKE_DAMAGE);

		// Has no yield, so everything above runs at call time; the returned base routine then runs
		// when the caller iterates it.
		return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
        }

}
