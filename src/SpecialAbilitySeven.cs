/*
 * Heals the owner by the damage it deals, with a chance set by power level: 10% at 1, 20% at 2,
 * 30% at 3 or more. Damage to barriers never triggers it. On success it plays a leech effect from
 * the target, then heals and shows text. For example, a 12-damage hit at level 2 has a 20% chance
 * to heal 12.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialAbilitySeven : SpecialAbility
{
    public override void CharacterInflictedDamage(CharacterStateControl target, int damageAmount)
    {
        if (target is DestructibleBarrierStateControl)
        {
            return;
        }

        if (powerLevel == 0)
        {
            return;
        }

        if (powerLevel == 1 && UnityEngine.Random.value > 0.1f)
        {
            return;
        }

        if (powerLevel == 2 && UnityEngine.Random.value > 0.2f)
        {
            return;
        }

        if (powerLevel >= 3 && UnityEngine.Random.value > 0.3f)
        {
            return;
        }

        StartCoroutine(ShowSpecialFX(target, damageAmount));
    }

    IEnumerator ShowSpecialFX(CharacterStateControl target, int damageAmount)
    {
        PlayerSeven playerSeven = characterStateControl.characterModelRef as PlayerSeven;
        if (playerSeven)
        {
            // The heal waits until the 0.75 s leech effect coroutine has finished.
            yield return StartCoroutine(playerSeven.ShowLeechFX(target.characterModelRef, 0.75f));
            characterStateControl.ModifyHealth(damageAmount, true);
            characterStateControl.ShowHealthUIInfo(damageAmount);
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.VitalityDrain, false);
        }
        else
        {
            // If the owner's model is not a PlayerSeven, no effect plays and no healing happens.
            Debug.LogWarning("This script expects the characterStateController reference to be Seven!");
        }
    }
}
