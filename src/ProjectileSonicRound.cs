/*
 * Replaces the impact of the inherited laser. It plays the impact effect at the target's attack
 * point, then damages the target and each other character in the size-1 grid around it. Every one
 * of them gets Weaken and Shaken with a value of 3 each. Splash damage comes from sonicBarrageRef
 * by victim race when that is set, and otherwise equals the direct damage.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ProjectileSonicRound : ProjectileLaser
{
    public SpecialSonicBarrage sonicBarrageRef;

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        impactFX.transform.position = GetAttackPositionFromFieldElement(target).position;
        impactFX.transform.rotation = Quaternion.identity;
        impactFX.Activate();

        // One array is shared by the direct hit and every splash call.
        PersistentEffectSetupData[] effectData = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Weaken, 3),
             new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Shaken, 3)};
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        if (targetCharacter)
        {
            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effectData));
        }

        //affects every target in the area, not the just target player unlike everyone else
        // - Weaken
        // - Laser Damage
        // - Shaken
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
                        int splashDamage;
                        // Without a barrage reference, each splash victim takes the full hit
                        // damage rather than a scaled share.
                        if (sonicBarrageRef != null)
                        {
                            splashDamage = sonicBarrageRef.GetDamageAmount(csc.characterRace);
                        }
                        else
                        {
                            splashDamage = damage;
                        }
                        // Unlike the other splash projectiles, splash hits use the shooter's
                        // position as their origin and keep damageUIPrefix.
                        StartCoroutine(csc.ReceiveDamage(this, source.characterModelRef.transform.position, splashDamage, damageUIPrefix, true, true, true, true, effectData));
                    }
                }
            }
        }

        yield break;
    }
}
