/*
 * Takes one action away from a character for as long as the effect lasts and gives it back on
 * cleanup. Adding plays the drained FX and sound and lowers both the per-turn allowance and the
 * actions left this turn. Each turn end either cleans up a dead target or counts the duration
 * down. Cleanup restores the action, removes the effect from the character's list and destroys its
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109

public class ActionDrainEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX drainedFX;
    public TriggerStandard activateFX;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.Action_Drained;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.Action_Drained;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        drainedFX.Activate(character.characterModelRef.gameObject);

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }

        //get action
        //change their stats
        //when we run the clean up get their action back
        if (character.numActionsAllowedPerTurn > 0) {
            character.numActionsAllowedPerTurn--;
            character.numActionsRemainThisTurn--;
        }

        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        // Gives back one action only while the allowance is below 6, so an allowance of 1 returns
        // to 2 but 6 stays at 6.
        if (character.numActionsAllowedPerTurn < 6) {
            character.numActionsAllowedPerTurn++;
            character.numActionsRemainThisTurn++;
        }

        character.persistentStateControl.RemoveEffectFromList(this);
        drainedFX.DeactivateAndDestroy(0f);

        // The object is destroyed last, after the effect is off the list and its FX is told to go.
        if (gameObject!=null) {
            Destroy(gameObject);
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
}
