/*
 * Moves a visual bullet along an animator-driven path that blends into a straight line to the
 * target, then damages the character on the target element. The root object faces away from the
 * target horizontally, while the child render group carries the visible bullet.
 */
using UnityEngine;
using System.Collections;

public class ProjectileHeatSeeker: Projectile {

    public TriggerStandard impactFX;
    public TriggerStandard bulletRenderGroup;
    public Animator bulletAnimation;
    public Transform bulletAnimationTarget;

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        transform.position = startPosition;
        bulletRenderGroup.transform.localPosition = Vector3.zero;
        Vector3 endPosition = GetAttackPositionFromFieldElement(target).position;
        Vector3 normalEnd = startPosition - endPosition;
        normalEnd.y = 0.0f;
        transform.rotation = Quaternion.LookRotation(normalEnd);
        bulletRenderGroup.Activate();
        // Restarts the path state from time 0. The first loop waits until the animator reports it
        // has left the idle state, so the completion check below cannot end the flight
        // immediately.
        bulletAnimation.Play("HeatSeekerPath", 0, 0.0f);

        bool correctAnimState = false;
        while (!correctAnimState) {
            if(!bulletAnimation.GetCurrentAnimatorStateInfo(0).IsName("HeatSeekerIdle")) {
                correctAnimState = true;
            }
            yield return null;
        }

        bool complete = false;
        while(!complete) {
            AnimatorStateInfo animInfo = bulletAnimation.GetCurrentAnimatorStateInfo(0);
            // Flight ends only when the idle state is reached and no transition is running.
            if (animInfo.IsName("HeatSeekerIdle") && !bulletAnimation.IsInTransition(0)) {
                complete = true;
            } else {
                // As normalised time t runs from 0 to 1, playback speed eases from 1 to 8, and the
                // bullet's position is blended from the animated path point toward the target.
                // Vector3.Lerp clamps t, so values above 1 stay on the target.
                float t = animInfo.normalizedTime;
                float speedMultiplier = EaseHelper.GetTweenValue(1.0f, 8.0f, t, EaseHelper.EaseType.easeInSine, false);
                bulletAnimation.SetFloat("SpeedMultiplier", speedMultiplier);

                Vector3 newPos = Vector3.Lerp(bulletAnimationTarget.position, endPosition, t);
                bulletRenderGroup.transform.position = newPos;
            }

            // Waits for end of frame so the position is set after the animator has updated this
            // frame.
            yield return new WaitForEndOfFrame();
        }

        // Snaps to the exact end point and hides the bullet before AtTargetRoutine runs.
        bulletRenderGroup.transform.position = endPosition;
        bulletRenderGroup.Deactivate();
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if (directTarget) {
            StartCoroutine(directTarget.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix));
        }

        this.impactFX.transform.position = target.GetLocator().position;
        this.impactFX.Activate();

        yield break;
    }

}
