using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// Plays begin, idle, hit and end visuals. It counts down at turn start instead of turn end.
/// </summary>
public class ReflectEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX triggerBegin;
    public TriggerPersistentEffectFX triggerIdle;
    public TriggerPersistentEffectFX triggerHit;
    public TriggerPersistentEffectFX triggerEnd;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.ReflectDamage;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.Reflected;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        
        // Check for, and apply particle effect prefabs.
        if (triggerBegin)
        {
            triggerBegin.Activate(character.characterModelRef.gameObject);
        }
        
        // Wait a little.
        yield return new WaitForSeconds(0.25f);
        
        // Start particle loop.
        if (triggerIdle)
        {
            triggerIdle.Activate(character.characterModelRef.gameObject);
        }
    }

    public override IEnumerator TargetDamaged(CharacterStateControl character)
    {
        if(triggerHit)
        {
            triggerHit.Activate(character.characterModelRef.gameObject);
        }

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
            // Decrease duration by one, check to see if spent if so destroy and unflag effect.
            UpdateDurationAndCheckForDestroy(character);
        }

        yield break;
    }

    /// <summary>
    /// Removal is delayed so the end visual can play. Until then the effect stays in the bearer's
    /// list.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Stop all coroutines.
        StopAllCoroutines();
        // Call coroutine that cleans up and deletes the object.
        StartCoroutine(CleanUpAndDestroyRoutine(character));
    }

    private IEnumerator CleanUpAndDestroyRoutine(CharacterStateControl character)
    {
        // If there is a loop particle active, deactivate the particle.
        if (triggerIdle && triggerIdle.isActivated)
        {
            triggerIdle.Deactivate();
        }
        // Trigger the particle end behaviour.
        if (triggerEnd)
        {
            triggerEnd.Activate(character.characterModelRef.gameObject);
            // The wait applies only when an end visual exists; without one the effect is removed
            // in the same frame.
            yield return new WaitForSeconds(0.5f);
        }

        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);
            
        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
}
