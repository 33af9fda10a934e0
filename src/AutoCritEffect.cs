/*
 * Marks a character for an automatic critical hit and ends itself after that character's next
 * executed attack. Adding plays a one-off burst at the model's position and a persistent FX on the
 * weapon attachment point. The attack hook then calls cleanup, which removes the effect from the
 * list, tears the FX down at once and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 109
public class AutoCritEffect : PersistentTargetedEffect {
    public TriggerPersistentEffectFX autoCritFX;
    public TriggerStandard activateFX;

    public override string GetEffectName() {
       return I2.Loc.ScriptLocalization.Effect_Name.AutoCrit;
    }

    public override string GetEffectText() {
       return I2.Loc.ScriptLocalization.Effect_Text.NotDefinedEnemiesOnly;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character) {
        // A character without a weapon attachment point gets no persistent FX, though the burst
        // below still plays.
        if (character.characterModelRef.weaponAttachmentPoint) {
            autoCritFX.Activate(character.characterModelRef.weaponAttachmentPoint.gameObject);
        }

        activateFX.transform.position = character.characterModelRef.transform.position;
        activateFX.Activate();

        if (!string.IsNullOrEmpty(sfxApplyDamage)) {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }



        yield break;
    }

    public override IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter) {
        // Removal runs on the first executed attack, so the effect lasts only until then.
        CleanUpAndDestroy(character);
        yield break;
    }

    public override void CleanUpAndDestroy(CharacterStateControl character) {
        //cleanup the things added to the character
        //destroy this effect
        character.persistentStateControl.RemoveEffectFromList(this);
        autoCritFX.DeactivateAndDestroy(0f);


        if (gameObject!=null) {
            Destroy(gameObject);
        }
    }
}
