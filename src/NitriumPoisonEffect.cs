/*
 * Poisons a character for a flat amount at the start of each of its turns. Adding plays the FX and
 * sound. Turn begin deals DamagePerTurn, plays the sound again and cleans up if the hit was fatal,
 * and turn end counts the duration down. Cleanup stops this component's coroutines, gives the FX a
 * second to fade, removes the effect and destroys its object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NitriumPoisonEffect : PersistentTargetedEffect {

    public TriggerPersistentEffectFX poisonFX;
    /// <summary>
    /// Flat damage per tick, also put into the effect and flavour text in place of "#".
    /// </summary>
    public int DamagePerTurn = 3;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.NitriumPoison;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.DamageEachRound.Replace("#", DamagePerTurn.ToString());
    }

    public override string GetFlavourTextString() {
        return base.GetFlavourTextString().Replace("#", DamagePerTurn.ToString());
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        poisonFX.Activate(character.characterModelRef.gameObject);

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
            yield return StartCoroutine(character.ReceiveDamage(    this,
                                                                    character.transform.position,
                                                                    DamagePerTurn,
                                                                    GetEffectNameForDamage(),
                                                                    false,
                                                                    true,
                                                                    true,
                                                                    true, null, false));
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
        else {
            UpdateDurationAndCheckForDestroy(character);
        }
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        //we do not wish to continue the DOT if this character is removed from the battle
        StopAllCoroutines();
        poisonFX.DeactivateAndDestroy(1f);
        character.persistentStateControl.RemoveEffectFromList(this);
        character.persistentStateControl.RemoveEffectFromList(this);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

}
