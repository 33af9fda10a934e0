/*
 * Stun effect that puts the model into its stunned pose, labels the character at each turn begin
 * while turns remain, and counts down at turn end. Removal restores the normal pose only when no
 * Sleep or other Stun effect is left.
 */
using System.Collections;
using System.Collections.Generic;	
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;


public class StunnedEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX stunFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Stun;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.MissATurn;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        stunFX.Activate(character.characterModelRef.gameObject);

        character.characterModelRef.Stunned(true);

        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            MasterAudio.PlaySound(sfxApplyDamage);    
        }

        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        // This uses the smallest stack, so a -1 entry gives -1 and no label is shown. A dead
        // character is left to TargetTurnEnds, which removes the effect.
        if(GetMinDuration() > 0 )
        {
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

    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Flag the player as no longer affected.
        character.persistentStateControl.RemoveEffectFromList(this);

        // This is called after unregistering so this Stun is not counted; a remaining Sleep or
        // other Stun keeps the pose.
        EvaluateShowStunnedAnimations(character);
        
        // Tell the FX cleanup itself.
        stunFX.DeactivateAndDestroy(1f);

        // Destroy the container object.
        if(this.gameObject != null)
        {
            Destroy(this.gameObject);
        }
    }
}
