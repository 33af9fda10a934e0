/*
 * Flies a fireball straight at the target's attack point, then sets the direct target and every
 * other character in the surrounding grid ring on fire. The direct target takes the hit damage,
 * and ring characters take the fixed splashDamage, which SetSplashDamage can change.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileFireBall : Projectile {

    public float speed = 20.0f;
    public int splashDamage = 15;
    public TriggerStandard activateFX;
    public TriggerStandard impactFX;
    public Vector3 lookDirectionOffset;

    /// <summary>
    /// Faces start−target plus lookDirectionOffset. The loop exits once MoveTowards reaches the
    /// target exactly.
    /// </summary>
    protected override IEnumerator MoveToTarget(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        Vector3 targetPosition = GetAttackPositionFromFieldElement(target).position;
        transform.rotation = Quaternion.LookRotation(startPosition - targetPosition);
        transform.Rotate(this.lookDirectionOffset);
        transform.position = startPosition;
        this.activateFX.Activate();
        while (startPosition != targetPosition) {
            startPosition = Vector3.MoveTowards(startPosition, targetPosition, speed * Time.deltaTime);
            transform.position = startPosition;
            yield return null;
        }
    }

    public void SetSplashDamage(int newSplashDamage) {
        this.splashDamage = newSplashDamage;
    }

    /// <summary>
    /// impactFX is activated where it currently sits, because this override does not move it.
    /// </summary>
    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix) {
        impactFX.Activate();

        // The same single-element array is passed to every ReceiveDamage call in this hit.
        PersistentEffectSetupData[] fireEffect = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Fire) };
        CharacterStateControl directTarget = target.GetCharacterStateControl();
        if (directTarget) {
            StartCoroutine(directTarget.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, fireEffect));
        }

        List<FieldElement> targetRingList = GameField.instance.GetCustomGridAsList(target, 1, null);

        for (int i = 0; i < targetRingList.Count; ++i) {
            if (targetRingList[i] != null) {
                FieldElementObject objectRef = targetRingList[i].GetObject();
                if (objectRef && objectRef is Character ) {
                    CharacterStateControl resultRef = ((Character)objectRef).characterStateControl;
                    if (resultRef != directTarget) {
                        // Splash damage has no UI prefix and uses the splashed character's
                        // position as its origin.
                        StartCoroutine(resultRef.ReceiveDamage(this, resultRef.characterModelRef.transform.position, splashDamage, "", true, true, true, true, fireEffect));
                    }
                }
            }
        }

        this.activateFX.Deactivate();
        
        yield break;
    }

}
