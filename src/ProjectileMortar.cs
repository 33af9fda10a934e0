/*
 * Lobs a shell along a high parabolic arc to a field element, then damages the character there.
 * Every other character in the size-1 grid around it takes a fixed splash amount. MoveToTarget
 * handles the flight and AtTargetRoutine the impact. IsShooting lets callers tell when the shot
 * and its impact effect have both finished.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileMortar : Projectile
{
    /// <summary>
    /// Flat damage for each splash victim, independent of the direct hit's damage.
    /// </summary>
    public int splashDamage;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;

    /// <summary>
    /// Stays true after the flight ends while impactFX is still activated, so a caller waiting on
    /// this also covers the impact effect.
    /// </summary>
    public bool IsShooting()
    {
        if (isActive)
            return true;
        if (impactFX.isActivated)
            return true;

        return false;
    }

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        transform.position = startPosition;
        Vector3 endPosition = GetAttackPositionFromFieldElement(target).position;
        float lerp = 0.0f;
        float dist = (startPosition - endPosition).magnitude;
        // The flight takes 0.18 seconds per unit of distance, so a 10-unit shot lands in 1.8
        // seconds.
        float speed = 1.0f / (dist * 0.18f);
        activateFX.Activate();
        while (lerp < 1.0f)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));

            // An arc height of 3 makes a steeper lob than the height-1 throws.
            Vector3 pos = Utilities.SampleParabola(startPosition, endPosition, 3.0f, lerp);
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
            //if splash damage happens after, then its possible for targets killed by splash to release the field element
            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true));
        }

        List<FieldElement> elementList = GameField.instance.GetCustomGridAsList(target, 1, null);
        for (int i = 0; i < elementList.Count; ++i)
        {
            if (elementList[i] != null)
            {
                FieldElementObject feObject = elementList[i].GetObject();
                if (feObject != null && feObject is Character)
                {
                    CharacterStateControl csc = (feObject as Character).characterStateControl;
                    // Skips the direct target so it is not also hit by splash.
                    if(csc != targetCharacter)
                    {
                        StartCoroutine(csc.ReceiveDamage(this, csc.characterModelRef.transform.position, this.splashDamage, "", true, true, true, true));
                    }
                }
            }
        }

        impactFX.transform.position = target.GetLocator().position;
        impactFX.transform.rotation = Quaternion.identity;
        impactFX.Activate();

        activateFX.Deactivate();

        yield break;
    }
}
