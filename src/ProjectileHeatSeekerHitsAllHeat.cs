/*
 * Runs a projectile object that flies straight at each target, counts the characters it damages,
 * and shows an explosion on every character hit. Fired must be called before activation to set the
 * flight speed and reset the count.
 */
using UnityEngine;
using System.Collections;
using DarkTonic.MasterAudio;

public class ProjectileHeatSeekerHitsAllHeat : ProjectileObject {

    public int targetsHitThisAttack = 0;
    /// <summary>
    /// Stays 0 until Fired copies speed, and the projectile cannot move while it is 0.
    /// </summary>
    float currentSpeed = 0;

    public void Fired() {
        this.currentSpeed = speed;
        targetsHitThisAttack = 0;
    }

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        Vector3 targetPosition = target.GetLocator().position;
        if (target.GetCharacter()) {
            targetPosition = target.GetCharacter().preferredAttackTransform.position;
        }
        transform.rotation = Quaternion.LookRotation(startPosition - targetPosition);
        transform.Rotate(this.lookDirectionOffset);
        transform.position = startPosition;
        activateFX.Activate();
        // Steps from the current position rather than the start, and stops on exact arrival.
        while (transform.position != targetPosition) {
            startPosition = Vector3.MoveTowards(transform.position, targetPosition, currentSpeed * Time.deltaTime);
            transform.position = startPosition;
            yield return null;
        }
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if (directTarget) {
            StartCoroutine(directTarget.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effects.ToArray()));
            // Counts only hits on an occupied element, and the count accumulates across ricochet
            // legs until Fired resets it.
            this.targetsHitThisAttack++;

            TriggerStandard explodeFX = EnvironmentControl.instance.GetExplodePlayerOrganic();
            if (explodeFX) {
                explodeFX.transform.position = this.transform.position;
                explodeFX.Activate();
            }
        }
        effects.Clear();

        activateFX.Deactivate();
        // ProjectileComplete runs after this, and if it starts a ricochet leg, Activate sets
        // isActive back to true.
        this.isActive = false;

        yield break;
    }

   

}
