/*
 * Blinds a character for a set number of turns. Adding plays the FX and sound, and if the
 * character is in its EvaluateTurn state it resets the character's vision at once, so the change
 * applies in the middle of a turn. Each turn begin shows the effect name over the model, each turn
 * end counts the duration down, and either hook cleans up a dead target.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class BlindEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX blindFX;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Blind;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.Blind;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        blindFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }

        // refresh for blind character
        if (character.state == CharacterStateControl.State.EvaluateTurn) {
            character.ResetCharacterVision();
        }

        yield break;
    }
    public override IEnumerator TargetTurnBegins(CharacterStateControl character) {
        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        }
        else {
            // The name appears as UI info over the model at the start of every turn the effect
            // lasts.
            character.characterModelRef.DisplayUIInfo(GetEffectName(), false);
        }
        yield break;
    }
    public override IEnumerator TargetTurnEnds(CharacterStateControl character) {
        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        }
        else {
            UpdateDurationAndCheckForDestroy(character);
        }
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        character.persistentStateControl.RemoveEffectFromList(this);
        // The FX gets one second before it is destroyed.
        blindFX.DeactivateAndDestroy(1f);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }
}
