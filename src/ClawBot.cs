/*
 * A grid enemy that slides in a straight line to the first tile of its path and plays damage and
 * death reactions. It also blends an animator "Stunned" float up or down. Stunned flips a flag and
 * starts one of two ramp coroutines. Each ramp rechecks the flag every frame and stops as soon as
 * the flag changes, so an older ramp does not keep fighting a newer one. Death only deactivates
 * the object and plays a sound.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ClawBot : Enemy 
{
        public TriggerStandard countDownFX;

        /// <summary>
        /// Moves only to movementPath[0]; the rest of the path is not used here.
        /// </summary>
        protected override IEnumerator MoveToTileRoutine( List<FieldElement> movementPath )
        {
                Vector3 movementPositionBegin = transform.position;
                Vector3 movementPositionEnd = movementPath[0].GetLocator().position;

                Vector3 movementDirection = CreateDirectionVector(transform.position, movementPositionEnd);
                SetRotationFromLookDirection(movementDirection);

                float movementForFrameMagnitudes = (movementPositionBegin - movementPositionEnd).magnitude; // Gets the distance from tile start to end       
                // The reciprocal of the total travel time. A 2-unit step with movementTimePerUnit
                // 0.5 takes 1 second, so the timer gains exactly deltaTime each frame.
                float movementFrameSpeed = 1f / (movementTimePerUnit * movementForFrameMagnitudes); // Calculate the speed of travel over the time period
                float deltaTime = 0f;

                float moveToPointTimer = 0f; // Starts the timer at 0.
                while (moveToPointTimer < 1f)
                {
                        // Yields before the first step, so the position first changes on the
                        // following frame.
                        yield return 0;

                        deltaTime = Time.deltaTime; // change in time over frame
                        moveToPointTimer = Mathf.Clamp01(moveToPointTimer + deltaTime * movementFrameSpeed);

                        Vector3 newMovementLerpValue = Vector3.Lerp(movementPositionBegin, movementPositionEnd, moveToPointTimer);
                        transform.position = newMovementLerpValue;
                }

                // Raised only after the timer has reached 1 and the position sits on the end
                // locator.
                rootMotionComplete = true;
        }
//---------------------------------------------------------------
// Taking Damage
//---------------------------------------------------------------

        public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
        {
		if (rotateTowardsDamageDealer)
		{
			Vector3 directionToLook = Character.CreateDirectionVector(transform.position, damageDealerPosition);
			SetRotationFromLookDirection(directionToLook, true);		
		}

                // A hit taken while moving plays a different clip.
                if(characterStateControl.state == CharacterStateControl.State.Movement)
                {
                        animator.CrossFade("DamageMove", 0.01f);
                }
                else
                {
                        animator.CrossFade("Damage", 0.01f);
                }

		if(sfxHelper) sfxHelper.PlaySFX(eSFX.TAKE_DAMAGE);

		// A caller that waits on this coroutine resumes after 0.3 seconds.
		yield return new WaitForSeconds(0.3f);
        }

        bool isStunned = false;

        public override void Stunned(bool isStunned)
        {
                // A repeated call with the same value does nothing, so no extra ramp starts.
                if(this.isStunned == isStunned)
                {
                        return;
                }

                this.isStunned = isStunned;

                if (this.isStunned)
                {
                        StartCoroutine(StunnedOn());
                }
                else
                {
                        StartCoroutine(StunnedOff());
                }
        }

        IEnumerator StunnedOn()
        {
                // At 10/3 per second a full ramp from 0 to 1 takes 0.3 seconds.
                float speed = 10f / 3f;
                float goalStrength = 0f;

                while (goalStrength < 1 && isStunned)
                {
                        goalStrength = Mathf.Clamp01(goalStrength + Time.deltaTime * speed);

                        animator.SetFloat("Stunned", goalStrength);

                        yield return null;
                }

        }
        IEnumerator StunnedOff()
        {
                float speed = 10f / 3f;
                // Always starts from 1, whatever value the float currently has.
                float goalStrength = 1f;

                while (goalStrength > 0f && !isStunned)
                {
                        goalStrength = Mathf.Clamp01(goalStrength - Time.deltaTime * speed);

                        animator.SetFloat("Stunned", goalStrength);

                        yield return null;
                }
        }

        public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
        {
                // Deactivates the whole object at once; no death animation is played.
                gameObject.SetActive(false);

                if (sfxHelper) sfxHelper.PlaySFX(eSFX.DEATH);
        }

}
