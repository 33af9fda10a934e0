/*
 * Sleep effect that puts the character model into its stunned pose when applied, counts down at
 * turn end, and ends early as soon as the character takes damage. It has no turn-begin override,
 * so the base class only removes it from a dead character at that point.
 */
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class SleepEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX sleepFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Sleep;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.MissATurn;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        sleepFX.Activate(character.characterModelRef.gameObject);

        character.characterModelRef.Stunned(true);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);    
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

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }

    /// <summary>
    /// Any damage wakes the character: the label is shown and the effect is removed at once,
    /// whatever turns remain.
    /// </summary>
    public override IEnumerator TargetDamaged(CharacterStateControl character)
    {
        // stops it!
        character.characterModelRef.DisplayUIInfo("Woken");
        CleanUpAndDestroy(character);
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // This runs after the removal above so this effect no longer counts; the pose is kept if a
        // Stun effect is still on the character.
        EvaluateShowStunnedAnimations(character);

        // Tell the FX cleanup itself.
        sleepFX.DeactivateAndDestroy(1f);

        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
}
