/*
 * Sprays vomit along a low parabolic arc to a field element. On arrival it damages the character
 * there, poisoning it when poisonTarget is set, and shows a pool on the tile and a splash at the
 * attack point. MoveToTarget handles the flight and AtTargetRoutine the impact.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileVomit : Projectile
{
    public bool poisonTarget = true;
    public TriggerStandard activateFX;
    public TriggerStandard poolFX;
    public TriggerStandard impactFX;

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        WaitForEndOfFrame end = new WaitForEndOfFrame();

        //gets the weapon attachment transform position since it moves every frame to be exact
        if (numberOfReflections == 6)
        {
            // This happens only when numberOfReflections is 6: it waits until the end of the
            // frame, then starts from the weapon attachment's current position if there is one.
            yield return end;
            if (source.weapon.weaponAttachment)
            {
                startPosition = source.weapon.weaponAttachment.position;
            }
        }

        transform.position = startPosition;
        Vector3 endPosition = GetAttackPositionFromFieldElement(target).position;
        float lerp = 0.0f;
        float dist = (startPosition - endPosition).magnitude;
        // The flight takes 0.15 seconds per unit of distance with an arc height of 1, so a 10-unit
        // spray lands in 1.5 seconds.
        float speed = 1.0f / (dist*0.15f);
        activateFX.Activate();
        while(lerp < 1.0f)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));

            Vector3 pos = Utilities.SampleParabola(startPosition, endPosition, 1.0f, lerp);
            transform.position = pos;
            transform.Rotate(2 * 360f * Time.deltaTime, 0, 0, Space.Self);

            yield return null;
        }
    }

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        if (targetCharacter)
        {
            // Poison is given without a duration; when poisonTarget is off, an empty array is
            // passed so the hit applies no effect.
            PersistentEffectSetupData[] effectData = poisonTarget ? new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Poison) } : new PersistentEffectSetupData[0];

            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effectData));
        }

        activateFX.Deactivate();
        // Placed 0.01 units above the tile locator, with identity rotation so the pool ignores the
        // projectile's spin.
        poolFX.transform.position = target.GetLocator().position + Vector3.up * 0.01f;
        poolFX.transform.rotation = Quaternion.identity;
        poolFX.Activate();

        impactFX.transform.position = GetAttackPositionFromFieldElement(target).position;
        impactFX.transform.rotation = Quaternion.identity;
        impactFX.Activate();

        yield break;
    }
}
