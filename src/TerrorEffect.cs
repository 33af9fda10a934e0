/*
 * Terror effect that shows FX and plays a sound on apply, shows a label at each turn begin and
 * counts down at turn end; it changes no stats itself. It removes itself when its duration is
 * spent or when the character has died.
 */
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class TerrorEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX terrorFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Terror;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.Terrified;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        terrorFX.Activate(character.characterModelRef.gameObject);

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
            character.characterModelRef.DisplayUIInfo(GetEffectName());
        }
        yield break;
    }

    /// <summary>
    /// A dead character's effect is removed without a countdown; otherwise one turn is taken off
    /// and the effect is destroyed when no turns remain.
    /// </summary>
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

    /// <summary>
    /// The order is unregister, fade the FX over one second, then destroy this object; the FX
    /// cleans itself up so it can outlive this object.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // Tell the FX cleanup itself.
        terrorFX.DeactivateAndDestroy(1f);

        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
}
