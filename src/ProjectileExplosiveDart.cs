/*
 * Fires a dart in a straight line at a fixed speed, damages the character on the target element,
 * then splashes the surrounding grid ring. Splash damage comes from either the hit's damage or the
 * linked SpecialExplosiveDart's per-race value, scaled by splashDamageScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class ProjectileExplosiveDart : Projectile {

    public float speed = 15.0f;
    public float splashDamageScale = 0.5f;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;
    public Vector3 lookDirectionOffset;

    public SpecialExplosiveDart specialExplosiveDartRef;

    /// <summary>
    /// Aims at the occupant's attack transform, otherwise at the locator. The object faces
    /// start−target, which points away from the target, before lookDirectionOffset is applied.
    /// MoveTowards lands exactly on the target, which ends the exact-equality loop.
    /// </summary>
    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        Vector3 targetPosition = target.GetLocator().position;
        if (target.GetCharacter()) {
            targetPosition = target.GetCharacter().preferredAttackTransform.position;
        }
        transform.rotation = Quaternion.LookRotation(startPosition - targetPosition);
        transform.Rotate(this.lookDirectionOffset);
        transform.position = startPosition;
        if (this.activateFX) {
            this.activateFX.Activate();
        }
        while (startPosition != targetPosition) {
            startPosition = Vector3.MoveTowards(startPosition, targetPosition, speed * Time.deltaTime);
            transform.position = startPosition;
            yield return null;
        }
    }

    /// <summary>
    /// Damage runs as separate coroutines, so the direct hit and splash hits start in the same
    /// frame. A scale of 0 or less skips the ring entirely.
    /// </summary>
    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if(directTarget) {
            StartCoroutine(directTarget.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix));
        }
        

        if(splashDamageScale > 0.0f) {
            List<FieldElement> targetRingList = GameField.instance.GetCustomGridAsList(target, 1, null);

            for (int i = 0; i < targetRingList.Count; ++i) {
                if (targetRingList[i] != null) {
                    FieldElementObject objectRef = targetRingList[i].GetObject();
                    if (objectRef && objectRef is Character) {
                        CharacterStateControl resultRef = ((Character)objectRef).characterStateControl;
                        // Excludes the direct target so it is not hit twice.
                        if (resultRef != directTarget) {
                            int modifiedSplashDamage;
                            // The per-race value is used only when a direct target exists.
                            // Otherwise the scale applies to the hit damage, for example 0.5 × 40
                            // = 20.
                            if (this.specialExplosiveDartRef != null && directTarget) {
                                modifiedSplashDamage = Mathf.RoundToInt(splashDamageScale * this.specialExplosiveDartRef.GetDamage(resultRef.characterRace));
                            } else {
                                modifiedSplashDamage = Mathf.RoundToInt(splashDamageScale * damage);
                            }
                            // The damage origin is the splashed character's own position, and no
                            // prefix is passed.
                            StartCoroutine(resultRef.ReceiveDamage(this, resultRef.characterModelRef.transform.position, modifiedSplashDamage));
                        }
                    }
                }
            }
        }

        this.impactFX.transform.position = target.GetLocator().position;
        this.impactFX.transform.rotation = Quaternion.identity;
        this.impactFX.Activate();
        this.activateFX.Deactivate();

        yield break;
    }

    
}
