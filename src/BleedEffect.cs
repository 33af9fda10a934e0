/*
 * Damages a character at the start of each of its turns, sized from its maximum health or from
 * supplied data. The per-turn amount is fixed once, when the effect is added. It comes from a
 * BleedEffectData if one was supplied, and otherwise from the health scalar, halved for player
 * characters on Easy. Turn begin applies the damage and replays the FX, turn end counts the
 * duration down, and either hook cleans up once the target is dead.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Optional setup data; its bleedDamage replaces the computed per-turn damage.
/// </summary>
public class BleedEffectData : PersistentTargetedEffectData {
    public int bleedDamage;
}

public class BleedEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX bleedFX;
    /// <summary>
    /// Fraction of the target's maximum health dealt each turn when no custom data is given.
    /// </summary>
    public float damageScalar = 0.10f;
    /// <summary>
    /// Shown in the effect and flavour text through the "#" placeholder, and overwritten when the
    /// effect is added.
    /// </summary>
    public int DamagePerTurn = 3;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Bleed;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.DamageEachRound.Replace("#", DamagePerTurn.ToString());
    }

    public override string GetFlavourTextString() {
        return base.GetFlavourTextString().Replace("#", DamagePerTurn.ToString());
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        bleedFX.Activate(character.characterModelRef.gameObject);

        // Custom data takes priority over the health-based formula.
        if (this.customDataObject != null) {
            int customBleedDamage = (this.customDataObject as BleedEffectData).bleedDamage;
            DamagePerTurn = customBleedDamage;
        }
        else {
            bool easyMod = false;
            if (SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy
                        && (character is PlayerStateControl)) {
                easyMod = true;
            }

            float damageModifier = damageScalar;

            if (easyMod) {
                damageModifier = damageScalar * 0.5f;
            }

            // For example, a maxHealth of 40 gives 4 per turn, or 2 for a player on Easy; a
            // maxHealth of 4 gives 0.4, which rounds to 0 and is then raised to the minimum of 1.
            int dmg = Mathf.RoundToInt(character.maxHealth * damageModifier);
            dmg = System.Math.Max(1, dmg);
            DamagePerTurn = dmg;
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
                                                                null, true));

            bleedFX.transform.position = character.characterFieldElement.GetLocator().position;
            // Replays the bleed FX on the model after each tick, placed at the field element's
            // locator.
            bleedFX.Activate(character.characterModelRef.gameObject);

            // The tick itself can kill, so life is checked again after the damage.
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
        // The FX is given one second to wind down before it is destroyed.
        bleedFX.DeactivateAndDestroy(1f);
        character.persistentStateControl.RemoveEffectFromList(this);

        if (gameObject != null) {
            Destroy(gameObject);
        }
    }

}
