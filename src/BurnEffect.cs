/*
 * Burns a character for a flat amount at the start of each of its turns. Adding plays the fire FX
 * and sound. Turn begin deals DamagePerTurn, plays the sound again and cleans up if the hit was
 * fatal. The duration is counted down at turn end only when infiniteDuration is off, so by default
 * this class removes the effect only once it finds the target dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class BurnEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX burnFX;
    /// <summary>
    /// When true, turn end never counts the duration down.
    /// </summary>
    public bool infiniteDuration = true;
    /// <summary>
    /// Flat damage per tick, also put into the effect and flavour text in place of "#", so the
    /// default 3 reads as 3.
    /// </summary>
    public int DamagePerTurn = 3;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Fire;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.DamageEachRound.Replace("#", DamagePerTurn.ToString());
    }

    public override string GetFlavourTextString() {
        return base.GetFlavourTextString().Replace("#", DamagePerTurn.ToString());
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        burnFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }



        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character) {

        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        }
        else {
            //apply damage
            yield return StartCoroutine(character.ReceiveDamage(this,
                                                                character.transform.position,
                                                                DamagePerTurn,
                                                                GetEffectNameForDamage(),
                                                                false,
                                                                true,
                                                                true,
                                                                true,
                                                                null,
                                                                true));
            if (!string.IsNullOrEmpty(sfxApplyDamage)) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
            }

            // The tick can kill, so life is checked again after it.
            if (!character.IsAlive()) {
                CleanUpAndDestroy(character);
            }
        }
    }

    public override IEnumerator TargetTurnEnds(CharacterStateControl character) {

        if (!character.IsAlive()) {
            CleanUpAndDestroy(character);
        }
        else if (!infiniteDuration) {
            UpdateDurationAndCheckForDestroy(character);
        }
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        character.persistentStateControl.RemoveEffectFromList(this);
        burnFX.DeactivateAndDestroy(1f);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }
}
