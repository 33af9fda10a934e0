/*
 * Moves a projectile in a straight line at constant speed to a field element. On arrival it
 * damages the character there with any queued persistent effects, plays the impact effects and
 * marks itself inactive.
 */
using UnityEngine;
using System.Collections;

public class ProjectileObject : Projectile {

    /// <summary>
    /// Units per second; at 20 and 60 frames per second the projectile covers about 0.33 units per
    /// frame.
    /// </summary>
    public float speed = 20.0f;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;
    public Vector3 lookDirectionOffset = Vector3.zero;

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        Vector3 targetPosition = target.GetLocator().position;
        if (target.GetCharacter())
        {
            targetPosition = target.GetCharacter().preferredAttackTransform.position;
        }
        // Faces away from the target, and lookDirectionOffset then rotates the model relative to
        // that.
        transform.rotation = Quaternion.LookRotation(startPosition - targetPosition);
        transform.Rotate(this.lookDirectionOffset);
        transform.position = startPosition;

        if(activateFX)
        {
            activateFX.Activate();
        }

        // MoveTowards returns targetPosition exactly once it is within one step, so this exact
        // comparison ends the loop.
        while (startPosition != targetPosition)
        {
            startPosition = Vector3.MoveTowards(startPosition, targetPosition, speed * Time.deltaTime);
            transform.position = startPosition;
            yield return null;
        }
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        if (targetCharacter)
        {
            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effects.ToArray()));
        }
        // Cleared after the hit so effects queued for this shot do not carry into the next one.
        effects.Clear();
        if (impactFX)
        {
            impactFX.Activate();
        }
        if (activateFX)
        {
            activateFX.Deactivate();
        }

        isActive = false;


        yield break;
    }
}
