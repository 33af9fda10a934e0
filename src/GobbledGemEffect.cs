/*
 * Holds the gems a character has swallowed and drops them back onto the field when it dies. Adding
 * starts an empty list and shows the icon on the health bar. PickedUpGem then appends each gem, so
 * it must run after AddedToCharacter. On death the icon is hidden, one chip for each stored gem
 * colour is spawned around the character's field element, and the list is cleared before the base
 * kill handling runs.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class GobbledGemEffect : PersistentTargetedEffect {
    public List<GemInfo> gobbledGems;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Gobbled_Gem;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.Gobbled_Gem;
    }

    public override int GetDisplayDuration() {
        return GetMinDuration();
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        gobbledGems = new List<GemInfo>();

        character.characterModelRef.uiHealthBar.GobbledGem(true);

        yield return null;
    }

    /// <summary>
    /// Left empty, so cleanup neither removes nor destroys this effect.
    /// </summary>
    public override void CleanUpAndDestroy(CharacterStateControl character) {
    }

    public override IEnumerator TargetKilled(CharacterStateControl character) {
        character.characterModelRef.uiHealthBar.GobbledGem(false);

        if (gobbledGems != null && gobbledGems.Count > 0) {

            List<Gem.GemColour> gemsToSpawn = new List<Gem.GemColour>();
            for (int i = 0; i < gobbledGems.Count; i++) {
                gemsToSpawn.Add(gobbledGems[i].gemColour);
            }

            PickupControl.instance.SpawnGemsAroundPosition(Gem.GemSize.Chip, gemsToSpawn, character.characterFieldElement, 2, 0.33f, true);

            // Cleared so the same gems cannot be dropped a second time.
            gobbledGems.Clear();
        }

        yield return StartCoroutine(base.TargetKilled(character));
    }

    public void PickedUpGem(GemInfo gemInfo) {
        gobbledGems.Add(gemInfo);
    }
}
