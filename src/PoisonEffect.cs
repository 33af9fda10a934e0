using System;
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Deals fixed damage at the start of each of the bearer's turns and counts down at the end of the
/// turn.
/// </summary>
public class PoisonEffect : PersistentTargetedEffect
{

    /// <summary>
    /// Overwritten in AddedToCharacter, so any inspector value is replaced when the effect is
    /// applied.
    /// </summary>
    public int DamagePerTurn = 3;

    public TriggerPersistentEffectFX poisonFX;

    private int defaultDamage = 3;
    
    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Poison;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.DamageEachRound.Replace("#", DamagePerTurn.ToString());
    }

    public override string GetFlavourTextString()
    {
        return base.GetFlavourTextString().Replace("#", DamagePerTurn.ToString());
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        // Check for, and assign custom data if present- you may wish to use this for variables like damage amount etc.
        int damage;
        if (customDataObject != null)
        {
            // With custom data of some other class this cast gives null, and reading the damage
            // would throw.
            PoisonEffectData pd = customDataObject as PoisonEffectData;
            damage = pd.poisonDamage;
        }
        else
        {
            damage = defaultDamage;
        }
        DamagePerTurn = damage;

        poisonFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);    
        }
        yield break;
    }


    /// <summary>
    /// Damage comes at the start of the turn, and the bearer is checked again afterwards because
    /// the poison itself may kill them.
    /// </summary>
    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            // Apply damage.
            yield return StartCoroutine(character.ReceiveDamage(this, character.transform.position, DamagePerTurn, GetEffectNameForDamage(), false));

        
            if (!string.IsNullOrEmpty(sfxApplyDamage))
            {
                MasterAudio.PlaySound(sfxApplyDamage);    
            }

            if (!character.IsAlive())
            {
                CleanUpAndDestroy(character);
            }
        }
        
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

    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Stop all coroutines.
        StopAllCoroutines();
        // Deactivate the particles, tell them to destroy themselves.
        poisonFX.DeactivateAndDestroy(1f);
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);
        character.persistentStateControl.RemoveEffectFromList(this);
            
        // Destroy the container object.
        if(gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}

public class PoisonEffectData : PersistentTargetedEffectData
{
    public int poisonDamage = 0;
}
