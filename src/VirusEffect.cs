/*
 * A persistent effect that deals DamagePerTurn damage to its character at the start of each of
 * that character's turns and replays its visual effect. Its localized name and texts replace #
 * with the damage amount. If the character is not alive at a turn start or end, the effect cleans
 * itself up instead. Otherwise each turn end goes through the base class's
 * UpdateDurationAndCheckForDestroy.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class VirusEffect : PersistentTargetedEffect
{
    public int DamagePerTurn = 3;
    public TriggerPersistentEffectFX virusFX;

    public override string GetEffectName()
    {
        return I2.Loc.ScriptLocalization.Effect_Name.Virus;
    }

    public override string GetEffectText()
    {
        return I2.Loc.ScriptLocalization.Effect_Text.DamageEachRound.Replace("#", DamagePerTurn.ToString());
    }

    public override string GetFlavourTextString()
    {
        return base.GetFlavourTextString().Replace("#", DamagePerTurn.ToString());
    }

    public override IEnumerator AddedToCharacter(CharacterStateControl character)
    {
        virusFX.Activate(character.characterModelRef.gameObject);
        yield break;
    }

    /// <summary>
    /// Collecting points does nothing for this effect.
    /// </summary>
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

        // Waits for the damage coroutine to finish, then moves the effect to the character's
        // locator and replays it. The effect then holds for one second before this coroutine ends.
        yield return StartCoroutine(character.ReceiveDamage(this, character.transform.position, DamagePerTurn, GetEffectNameForDamage(), false));
        virusFX.transform.position = character.characterFieldElement.GetLocator().position;
        virusFX.Activate(character.characterModelRef.gameObject);
        yield return new WaitForSeconds(1f);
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
        // Stops coroutines started on this effect first, so a pending damage step or wait does not
        // continue after removal.
        StopAllCoroutines();
        virusFX.DeactivateAndDestroy(1f);
        character.persistentStateControl.RemoveEffectFromList(this);

        if (gameObject != null)
        {
            Destroy(gameObject);
        }
    }

    public override IEnumerator TargetAttackInit(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    public override IEnumerator TargetAttackExecuted(CharacterStateControl character, CharacterStateControl attackThisCharacter)
    {
        yield break;
    }
}
