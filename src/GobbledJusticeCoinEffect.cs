/*
 * Marks a character as carrying a justice coin and drops the coin when the character dies. Adding
 * shows the coin icon on the health bar. On death the icon is hidden, one justice coin pickup is
 * spawned around the character's field element, and then the base kill handling runs. Cleanup is
 * left empty.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class GobbledJusticeCoinEffect : PersistentTargetedEffect {
    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.GobbledJustice;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.GobbledJustice;
    }

    public override int GetDisplayDuration() {
        return GetMinDuration();
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        character.characterModelRef.uiHealthBar.GobbledJusticeCoin(true);

        yield return null;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
    }

    public override IEnumerator TargetKilled(CharacterStateControl character) {
        character.characterModelRef.uiHealthBar.GobbledJusticeCoin(false);
        PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.JusticeCoin, character.characterFieldElement, 1, 1, 0, false, true);

        yield return StartCoroutine(base.TargetKilled(character));
    }
}
