/*
 * Changes only the impact of the inherited grenade. The direct hit and each other character in the
 * size-1 grid around the target are damaged with a Blind effect, then the impact and flight
 * effects are switched. Flight, splashDamage and both effect triggers come from ProjectileGrenade.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Grenade that blinds: the direct hit for blindDurationHit, the one-tile splash for blindDurationSplash.
/// </summary>
public class ProjectileRiotGrenade : ProjectileGrenade
{
    public int blindDurationHit;
    public int blindDurationSplash;

    protected override IEnumerator AtTargetRoutine(Vector3 startPosition, CharacterStateControl source, FieldElement target, int damage, string damageUIPrefix)
    {
        CharacterStateControl targetCharacter = target.GetCharacterStateControl();
        // Built before the null check, but it is used only when a character stands on the target
        // element.
        var effectData = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Blind, blindDurationHit) };
        if (targetCharacter)
        {
            StartCoroutine(targetCharacter.ReceiveDamage(this, source.characterModelRef.transform.position, damage, damageUIPrefix, true, true, true, true, effectData));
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
                    if(csc != targetCharacter)
                    {
                        // Each splash victim gets its own effect array with blindDurationSplash,
                        // plus the fixed inherited splashDamage rather than a share of the hit
                        // damage.
                        StartCoroutine(csc.ReceiveDamage(this, csc.characterModelRef.transform.position, this.splashDamage, "", true, true, true, true, new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Blind, blindDurationSplash) }));
                    }
                }
            }
        }

        impactFX.transform.position = target.GetLocator().position;
        impactFX.Activate();

        activateFX.Deactivate();

        yield break;
    }
}
