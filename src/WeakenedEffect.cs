/*
 * A persistent effect that reports damageScalar, 0.5 by default, through AttackDamageModifier.
 * When added, it plays its visual effect and, if sfxApplyDamage is set, a MasterAudio sound. Each
 * turn start shows its name over the character. If the character is not alive at a turn start or
 * end, it cleans itself up; otherwise turn ends go through UpdateDurationAndCheckForDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class WeakenedEffect : PersistentTargetedEffect
{
    public TriggerPersistentEffectFX weakFX;
    public float damageScalar = 0.5f;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Weaken;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.ReducedDamage;
    }

    public override float AttackDamageModifier()
    {
        return damageScalar;
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        weakFX.Activate(character.characterModelRef.gameObject);

        // A null or empty sound name skips playback.
        if (!string.IsNullOrEmpty(sfxApplyDamage))
        {
            DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxApplyDamage);
        }

        yield break;
    }

    public override IEnumerator TargetPointsCollected(CharacterStateControl character, CollectibleType type, int number = 1)
    {
        yield break;
    }

    public override IEnumerator TargetTurnBegins(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
            yield break;
        }

        character.characterModelRef.DisplayUIInfo(GetEffectName(), false);
    }

    public override IEnumerator TargetTurnEnds(CharacterStateControl character)
    {
        if (!character.IsAlive())
        {
            CleanUpAndDestroy(character);
            yield break;
        }

        UpdateDurationAndCheckForDestroy(character);
    }

    public override void CleanUpAndDestroy(CharacterStateControl character)
    {
        // Removes itself from the character's list, fades the visual over one second, then
        // destroys its own object.
        character.persistentStateControl.RemoveEffectFromList(this);
        weakFX.DeactivateAndDestroy(1f);

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }
}
