/*
 * A root-motion enemy that keeps its facing except while moving or when it is told to turn.
 * SpawnComplete and TurnComplete set free root motion and switch rotation off. MovementBegin
 * switches rotation on and MovementEnd switches it off, each before calling the base version.
 * RotateTowards switches rotation on and sets a look direction toward a target.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class Elevated : EnemyRootMotion 
{
        public override void AttackInit(Character attackThisCharacter)
        {
                // Unlike Enemy.AttackInit, this does not reset animator bools or face the target.
                animator.CrossFade(characterStateControl.weapon.animatorAttackStateName, 0.01f);

                if(sfxHelper) sfxHelper.PlaySFX(eSFX.ATTACK);
                if(sfxHelper) sfxHelper.StopSFX(eSFX.MOVE_BEGIN);
        }

        public override void SpawnComplete()
        {
                base.SpawnComplete();

                rootMotionState = Character.RootMotionState.Free;
                rotatesWhenMoving = false;
        }

        /// <summary>
        /// Aims at the target's position and gives the turn half a second. Rotation stays enabled
        /// until MovementEnd or TurnComplete switches it off.
        /// </summary>
        public IEnumerator RotateTowards(Character target)
        {
                AnimatorResetBools();

                rotatesWhenMoving = true;
                currentLookDirection = (target.transform.position - transform.position).normalized;
                SetRotationSpeedMax();

                yield return new WaitForSeconds(0.5f);
        }

        public override IEnumerator MovementBegin(List<FieldElement> path)
        {
                rotatesWhenMoving = true;
                return base.MovementBegin(path);
        }

        public override IEnumerator MovementEnd()
        {
                rotatesWhenMoving = false;
                return base.MovementEnd();
        }

        public override IEnumerator TurnComplete()
        {
                rootMotionState = Character.RootMotionState.Free;
                rotatesWhenMoving = false;
                return base.TurnComplete();
        }

}
