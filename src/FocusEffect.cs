/*
 * Raises a character's critical chance by a fixed amount for a number of turns. Adding plays the
 * FX and sound. Each turn begin shows the effect name over the model, each turn end counts the
 * duration down, and either hook cleans up a dead target. The bonus is exposed through
 * GetExtraCriticalChance, and the attack hooks are overridden to do nothing, so attacking does not
 * end the effect.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class FocusEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX focusFX;
    /// <summary>
    /// Added critical chance as a fraction, 0.25 by default.
    /// </summary>
    public float criticalChance = 0.25f;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Focus;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.CriticalChanceIncreased;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        focusFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }

        yield break;
    }
    /// <summary>
    /// Overridden to do nothing when points are collected.
    /// </summary>
    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1) {
        yield break;
    }
    public override IEnumerator TargetTurnBegins(CharacterStateControl character) {
        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        }
        else
        {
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

    void DamagePlayer(CharacterStateControl character) {
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        character.persistentStateControl.RemoveEffectFromList(this);
        // The FX gets one second before it is destroyed.
        focusFX.DeactivateAndDestroy(1f);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

    public override IEnumerator TargetAttackInit(CharacterStateControl character, CharacterStateControl attackThisCharacter) {
        yield break;
    }

    public override IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter) {
        yield break;
    }

    /// <summary>
    /// Returns the configured fraction with no scaling.
    /// </summary>
    public override float GetExtraCriticalChance() {
        return criticalChance;
    }

}
