/*
 * Miss-chance effect: while it is attached, each AttackDamageModifier call rolls against
 * missChance and returns 0 for a miss or 1 for a normal hit. It shows its FX and name each turn
 * begin, counts down at turn end, and removes itself when spent, stopping its FX after
 * unregistering.
 */
using System;
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class ShakenEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX shakenFX;

    [Range(0f, 1f)]
    public float missChance = 0.5f;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Shaken;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text._50pcChanceToMiss;
    }

    public override float AttackDamageModifier()
    {
        // Random.value lies in [0, 1] and the test is inclusive, so missChance 0.5 misses about
        // half the time and 1 always misses. Every call makes a new roll, so callers should call
        // this once per attack.
        if (UnityEngine.Random.value <= missChance)
        {
            return 0f;
        }

        return 1f;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        shakenFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);    
        }

        yield break;
    }

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }



    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        if(!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            // This is only a floating label; the miss itself happens in AttackDamageModifier.
            character.characterModelRef.DisplayUIInfo(GetEffectName());    

        }
        
        yield break;
    }

    public override IEnumerator TargetTurnEnds(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            // Decrease duration by one, check to see if spent if so destroy and unflag effect.
            UpdateDurationAndCheckForDestroy(character);
        }

        yield break;
    }

    private void DamagePlayer(CharacterStateControl character)
    {
        
    }

    /// <summary>
    /// The effect unregisters first, then the FX fades over one second on its own before this
    /// object is destroyed.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // Tell the FX cleanup itself.
        shakenFX.DeactivateAndDestroy(1f);

        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    public override IEnumerator TargetAttackInit(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public override IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }
}
