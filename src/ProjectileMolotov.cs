/*
 * Flies a spinning fire bomb along a parabolic arc to a field element. On arrival it damages the
 * character there, deals scaled splash damage to other characters around it, plays the impact
 * effect and sets fire on the surrounding tiles. MoveToTarget animates the flight and
 * AtTargetRoutine applies the results once the projectile lands. Damage runs as separate
 * coroutines, so the impact routine ends without waiting for them.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileMolotov : Projectile
{
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;
    public Vector3 lookDirectionOffset = Vector3.zero;
    public int fireTilesDuration = 1;
    public int fireSplashRadius = 1;
    /// <summary>
    /// Fraction used to scale splash damage; zero or less turns splash damage off entirely.
    /// </summary>
    public float fireSplashDamageScale = .5f;
    public SpecialFireBomb specialFireBombRef = null;

    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        transform.position = startPosition;
        Vector3 endPosition = GetAttackPositionFromFieldElement(target).position;
        transform.rotation = Quaternion.LookRotation(startPosition - endPosition);
        transform.Rotate(this.lookDirectionOffset);
        float lerp = 0.0f;
        float dist = (startPosition - endPosition).magnitude;
        // Speed is in lerp units per second, so the flight takes 0.15 seconds per unit of
        // distance: a 10-unit throw gives speed 0.667 and lands after 1.5 seconds.
        float speed = 1.0f / (dist * 0.15f);
        activateFX.Activate();
        while (lerp < 1.0f)
        {
            lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));

            // Lerp runs from 0 to 1 along an arc of height 1, and the clamp makes the last frame
            // land exactly on endPosition, which ends the loop.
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
            //if splash damage happens after, then its possible for targets killed by splash to release the field element
            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true));
        }

        if(fireSplashDamageScale > 0.0f)
        {
            // Splash candidates come from the size-1 grid around the target; null entries are
            // skipped, and the direct target is excluded so it is not damaged twice.
            List<FieldElement> elementList = GameField.instance.GetCustomGridAsList(target, 1, null);
            for (int i = 0; i < elementList.Count; ++i)
            {
                if (elementList[i] != null)
                {
                    FieldElementObject feObject = elementList[i].GetObject();
                    if (feObject != null && feObject is Character)
                    {
                        CharacterStateControl csc = (feObject as Character).characterStateControl;
                        if(csc != targetCharacter)
                        {
                            //apply splash damage based on damage scale
                            int splashDamage;
                            // With a fire bomb reference and a character at the target, splash
                            // damage depends on each victim's race. Otherwise it scales the hit
                            // damage: damage 5 at scale 0.5 gives 2.5, which RoundToInt rounds to
                            // the even 2.
                            if (specialFireBombRef != null && targetCharacter)
                            {
                                splashDamage = Mathf.RoundToInt(fireSplashDamageScale * specialFireBombRef.GetDamageAmount(csc.characterRace));
                            }
                            else
                            {
                                splashDamage = Mathf.RoundToInt(fireSplashDamageScale * damage);
                            }
                            StartCoroutine(csc.ReceiveDamage(this, csc.characterModelRef.transform.position, splashDamage,"",true, true, true, true));
                        }
                    }
                }
            }
        }

        impactFX.transform.position = target.GetLocator().position;
        impactFX.transform.rotation = Quaternion.identity;
        impactFX.Activate();

        // Burning tiles use fireSplashRadius, which is separate from the fixed size-1 area used
        // for splash damage.
        GameField.instance.AddEffectToTilesRadius(target, this.fireSplashRadius, this.fireTilesDuration, PersistentStateControl.PersistentEffectType.Fire);

        activateFX.Deactivate();

        yield break;
    }
}
