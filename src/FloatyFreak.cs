/*
 * A hovering enemy with leech-beam and blast attacks, slow idle spinning, a stun blend and a
 * grow-in spawn. Movement sets the walk bool and an overlay layer and faces the first tile.
 * Rotation while moving is on only from TurnBegins to TurnComplete. LateUpdate spins the body
 * while it waits for or has finished its turn. ShowLeechFX is a timed coroutine: each frame it
 * tracks both attack transforms and draws an animated line between them, then shuts the effect
 * down. SpawnRoutine waits half a second after the spawn effect, places and faces the enemy, then
 * scales its node up from almost zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class FloatyFreak : Enemy 
{
        public TriggerStandard leechLineStart;
        public TriggerStandard leechLineEnd;
        public TriggerStandard hitFX;
	public TriggerStandard spawnFX;
	public LineRenderer leechLineRenderer;
        public Gradient leechLineRendererGradient;

        
        public override void Init(CharacterStateControl controlRef)
        {
                base.Init(controlRef);

                // The line starts hidden; only ShowLeechFX turns it on, for the length of the
                // beam.
                leechLineRenderer.enabled = false;
        }


        //---------------------------------------------------------------
        // Taking Damage
        //---------------------------------------------------------------

        public override IEnumerator Damaged(Vector3 damageDealerPosition, bool rotateTowardsDamageDealer)
        {
                hitFX.Activate();
	        // hitFX fires at call time; the returned Enemy routine supplies the animation and
	        // sound.
	        return base.Damaged(damageDealerPosition, rotateTowardsDamageDealer);
        }

        //---------------------------------------------------------------
        // Movement
        //---------------------------------------------------------------

        public override IEnumerator TurnBegins()
        {
                // Rotation while moving stays on for the whole turn until TurnComplete clears it.
                rotatesWhenMoving = true;
                return base.TurnBegins();
        }

        public override IEnumerator TurnComplete()
        {
                rotatesWhenMoving = false;
                return base.TurnComplete();
        }

        public override IEnumerator MovementBegin(List<FieldElement> path)
        {
                animator.SetBool("Walk", true);
                rotationSpeed = ROTATION_SPEED_MAX;

                if (sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_BEGIN);

                Vector3 lookDirection = CreateDirectionVector(transform.position, path[0].GetLocator().position);
                SetRotationFromLookDirection(lookDirection);

                animator.SetLayerWeight(1, 1f);
                animator.CrossFade("MoveOverlay", 0.05f);

                yield return null;
        }

        public override IEnumerator MovementEnd()
        {
                while (animator.IsInTransition(0))
                {
                        yield return null;
                }

                AnimatorResetBools();

                if (sfxHelper) sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
                if (sfxHelper) sfxHelper.PlaySFX(eSFX.MOVE_END);
        }

        //---------------------------------------------------------------
        // Attack
        //---------------------------------------------------------------

        public void ShowBlastPower()
        {
                animator.CrossFade("BlastAttack", 0.1f);
                SetRotationSpeedMax();

                // A fixed diagonal, about (0.707, 0, -0.707), that does not depend on any target.
                SetLookDirection(new Vector3(1, 0f, -1).normalized);
        }

        public void EnergyDrain()
        {
                animator.CrossFade("EnergyDrain", 0.1f);
        }

        //---------------------------------------------------------------
        // Ambient Control
        //---------------------------------------------------------------
        protected override void LateUpdate()
        {
                base.LateUpdate();

                // Rotate over time
                if (characterStateControl.state == CharacterStateControl.State.WaitingForTurn || (characterStateControl.state == CharacterStateControl.State.TurnComplete && isStunned == false))
                {
                        // While waiting for its turn it spins even when stunned; after its turn
                        // the stun flag stops it. The integer Random.Range excludes 70, so the
                        // rate is 20 to 69 degrees per second, re-rolled every frame.
                        float rotateAmount = (float)Random.Range(20, 70) * Time.deltaTime;

                        // sin(0.5t) changes sign every 2π seconds, about 6.3 s, so the spin
                        // reverses direction on that cycle.
                        if (Mathf.Sin(Time.timeSinceLevelLoad * 0.5f) < 0f)
                        {
                                rotateAmount *= -1f;
                        }

                        transform.Rotate(0f, rotateAmount, 0f);
                }
        }

        /// <summary>
        /// Shared by Stunned and both ramps, and read by LateUpdate to stop spinning.
        /// </summary>
        bool isStunned = false;

        public override void Stunned (bool isStunned)
        {
                // Repeating the current state starts no new ramp.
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
                // At 10/3 per second a full ramp takes 0.3 seconds.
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
                float goalStrength = 1f;

                // Ends early if the enemy is stunned again, leaving the newer StunnedOn ramp in
                // control.
                while (goalStrength > 0f && !isStunned)
                {
                        goalStrength = Mathf.Clamp01(goalStrength - Time.deltaTime * speed);

                        animator.SetFloat("Stunned", goalStrength);

                        yield return null;
                }
        }

    public IEnumerator ShowLeechFX(Character targetCharacter, float timeToShowFX)
    {
                    MasterAudio.PlaySoundAndForget("LeechAttackShort");
                    leechLineStart.Activate();
        leechLineEnd.Activate();
                    leechLineRenderer.enabled = true;     // Do not disable the Leech Transform completely as this gameobject is reused

                    animator.CrossFade("BlastAttack", 0.05f);

                    float timer = 0f;
                    // With timeToShowFX 2 the speed is 0.5, so the beam lasts about two seconds of
                    // frame time.
                    float speed = 1f / timeToShowFX;

                    Vector2 offset = Vector2.zero;
                    Vector2 scale = Vector2.one;

                    while (timer < 1f)
                    {
                                    // Both ends are read again every frame, so the beam follows
                                    // the two characters as they move.
                                    leechLineEnd.transform.position = targetCharacter.preferredAttackTransform.position;
                                    leechLineStart.transform.position = preferredAttackTransform.position;

                                    // World positions are converted into the line renderer's own
                                    // space. Point 0 is the target and point 1 is this enemy.
                                    leechLineRenderer.SetPosition(0, leechLineRenderer.transform.InverseTransformPoint(leechLineEnd.transform.position));
                                    leechLineRenderer.SetPosition(1, leechLineRenderer.transform.InverseTransformPoint(leechLineStart.transform.position));

                                    // Offset and scale are applied before they are advanced, so
                                    // each frame shows the values computed on the previous frame.
                                    leechLineRenderer.material.SetTextureOffset("_MainTex", offset);
                                    leechLineRenderer.material.SetTextureScale("_MainTex", scale);
                                    // The line colour runs through the whole gradient over the
                                    // beam's lifetime.
                                    leechLineRenderer.material.color = leechLineRendererGradient.Evaluate(timer);


                                    // Values for the next frame: at timer 0.5 the offset becomes
                                    // (2.5, 0) and the scale (0.55, 1).
                                    offset = Vector2.Lerp(Vector2.zero, new Vector2(5, 0), timer);
                                    scale = Vector2.Lerp(Vector2.one, new Vector2(0.1f, 1f), timer);

                                    timer = Mathf.Clamp01(timer + Time.deltaTime * speed);

                                    yield return null;
                    }

        // This cleanup runs only if the coroutine reaches its end.
        leechLineRenderer.enabled = false;
        leechLineStart.Deactivate();
        leechLineEnd.Deactivate();

    }

        protected override IEnumerator SpawnRoutine(System.Action callback)
        {
                if(!hasAlreadyPlayedSpawnAnims)
                {
                        hasAlreadyPlayedSpawnAnims = true;

                        // Zero scale keeps the model invisible during the half-second wait that
                        // follows.
                        scaleNode.localScale = Vector3.zero;
			if(sfxHelper) sfxHelper.PlaySFX(eSFX.SPAWN);

                        spawnFX.Activate();

                        float timer = 0.5f;
                        while(timer > 0)
                        {
                                timer -= Time.deltaTime;
                                yield return null;
                        }

                        // Faces the world origin from the tile unless useCustomSpawnDirection
                        // supplies a fixed direction.
                        Vector3 startPosition = characterStateControl.characterFieldElement.GetLocator().position;
                        Vector3 spawnDirection = CreateDirectionVectorRightAngles(startPosition, Vector3.zero);

			if(useCustomSpawnDirection)
			{
				spawnDirection = customSpawnDirection;
			}

			SetRotationFromLookDirection(spawnDirection, true);

                        transform.position = startPosition;

                        // Growth starts from 0.001 rather than from the zero scale set earlier.
                        Vector3 startScale = Vector3.one * 0.001f;
                        Vector3 endScale = scaleNodeDefaultScale;

                        SetDamageFX(false);
                        CheckForColdFX();

                        timer = 0f;

                        // At 40/30 per second the timer takes 0.75 s. Because the scale uses
                        // timer*2 clamped, full size arrives at 0.375 s and the rest of the loop
                        // only waits.
                        float scaleSpeed = 40f / 30f;
                        while(timer < 1)
                        {
                                timer = Mathf.Clamp01(timer + Time.deltaTime * scaleSpeed);

                                scaleNode.localScale = Vector3.Lerp(startScale, endScale, Mathf.Clamp01(timer * 2f));

                                yield return null;
                        }

                        AnimatorResetBools();
                        playSpawnSFXOnly = false;
                }

                // Runs whether or not the spawn animation played this time.
                if (callback != null)
                {
                        callback();
                }


        }

}
