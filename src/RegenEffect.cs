/*
 * Heal-over-time effect: at the start of each of the character's turns it flashes a pooled heal
 * FX, plays the sound and restores health. It then counts down at turn end and removes itself when
 * spent. The heal amount is recomputed every turn, from custom data when present or else from the
 * character's current max health.
 */
using I2.Loc;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class RegenEffect : PersistentTargetedEffect
{
    /// <summary>
    /// This is overwritten on every turn begin, so an inspector value is never used for healing.
    /// </summary>
    [Header("Heal amount set at runtime")]
    public int healAmount = 0;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Regen;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text._20pcOfMaxHealthEachRound;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        ShowFX(character);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);   
        }

        yield break;
    }

    private void ShowFX(CharacterStateControl character)
    {
        // The particles come from a shared pool and are moved onto the character model each time.
        TriggerStandard regenParticles = EnvironmentControl.instance.GetHealthFlashFX();
        regenParticles.transform.position = character.characterModelRef.transform.position;
        regenParticles.Activate();
    }


    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        if(!character.IsAlive())
        {
            CleanUpAndDestroy(character);
        }
        else
        {
            ShowFX(character);

            if (!string.IsNullOrEmpty(sfxApplyDamage))
            {
                MasterAudio.PlaySound(sfxApplyDamage);   
            }

            // Check for custom values.
            if (customDataObject != null)
            {
                RegenEffectData red = customDataObject as RegenEffectData;
                healAmount = red.customRegenAmount;
            }
            else
            {
                // The default heal is 20% of current max health rounded to the nearest integer;
                // for example, 47 max health gives 9.4, so 9 is healed.
                healAmount = (int)Mathf.Round(character.currMaxHealth * 0.2f);
            }
            character.ModifyHealth(healAmount, false);
            character.ShowHealthUIInfo(healAmount, GetEffectNameForDamage());
            
        }   

        // This one-second pause runs on both branches, including after cleanup of a dead
        // character, so the caller's turn flow waits before continuing.
        yield return new WaitForSeconds(1f);
        
    }

    public override IEnumerator TargetTurnEnds(CharacterStateControl character)
    {
        
        // Healing at turn begin and counting down at turn end means a duration of 3, applied
        // before a turn begins, gives three heals before removal.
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
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);
            
        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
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

public class RegenEffectData : PersistentTargetedEffectData
{
    public int customRegenAmount = 0;
}
