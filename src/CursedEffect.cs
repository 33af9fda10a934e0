/*
 * Counts a character down to death, then deals damage equal to its current health. While the
 * remaining duration is above zero, each turn begin shows the turns left over the model and then
 * lowers the duration. On the turn begin where it reads zero, the lethal hit lands and the effect
 * cleans itself up. Both the text and the displayed duration come from the minimum remaining
 * duration.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class CursedEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX deathCharacterFX;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Cursed;
    }
    public override string GetEffectText() {
        // Uses the singular text for one round; otherwise the count replaces "#".
        if (GetMinDuration() == 1) {
           return I2.Loc.ScriptLocalization.Effect_Text.WillDieIn1Round;
        }
        return I2.Loc.ScriptLocalization.Effect_Text.WillDieInXRounds.Replace("#", GetMinDuration().ToString());
    }
    public override int GetDisplayDuration() {
        return GetMinDuration();
    }
    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        deathCharacterFX.Activate(character.characterModelRef.gameObject);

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
        if (character.IsAlive()) {
            // The effect is destroyed after the lethal damage: the damage runs on this effect, and a
            // destroy stops it.
            if (GetMinDuration() == 0) {
                // Damage equals the character's current health exactly.
                int dmg = character.currHealth;
                // The knockback point is one unit in front of the model, along its forward
                // direction.
                Vector3 knockBackVector = character.characterModelRef.transform.position + character.characterModelRef.transform.forward;
                yield return StartCoroutine(character.ReceiveDamage(this,
                                                                    knockBackVector,
                                                                    dmg,
                                                                    GetEffectNameForDamage(),
                                                                    true,
                                                                    false,
                                                                    true,
                                                                    true,
                                                                    null, true));
                CleanUpAndDestroy(character);
            }
            else {
                string uiInfoString = "";

                // The message uses the value read before DecreaseDuration runs below, so the
                // lowered count first shows at the next turn begin.
                int cursedDuration = GetMinDuration();
                if (cursedDuration == 1) {
                    uiInfoString = "DEATH IN\n1 TURN";
                }
                else {
                    uiInfoString = "DEATH IN\n" + cursedDuration + " TURNS";
                }

                character.characterModelRef.DisplayUIInfo(uiInfoString, false);
                DecreaseDuration();
            }
        }
        else {
            // A dead target is removed without the lethal hit.
            CleanUpAndDestroy(character);
        }


    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        character.persistentStateControl.RemoveEffectFromList(this);
        deathCharacterFX.DeactivateAndDestroy(1f);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }


}
