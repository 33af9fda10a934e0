/*
 * Gives a chance for an attack to ricochet, by power level: 10% at 1, 20% at 2, 30% at 3 or more.
 */
using System.Collections.Generic;
using UnityEngine;

public class SpecialAbilityWolf : SpecialAbility
{
    public override CharacterStateControl GetRicochetTarget(CharacterStateControl currentTarget)
    {
        if (powerLevel == 0)
        {
            return null;
        }

        if (powerLevel == 1 && UnityEngine.Random.value > 0.1f)
        {
            return null;
        }

        if (powerLevel == 2 && UnityEngine.Random.value > 0.2f)
        {
            return null;
        }

        if (powerLevel >= 3 && UnityEngine.Random.value > 0.3f)
        {
            return null;
        }

        List<CharacterStateControl> potentialTargets = new List<CharacterStateControl>();

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Candidates are characters in the turn list that are hostile to the owner, excluding
            // the one just hit.
            if (characterStateControl.IsHostile(MasterControl.instance.characterTurnList[i]) && MasterControl.instance.characterTurnList[i] != currentTarget)
            {
                potentialTargets.Add(MasterControl.instance.characterTurnList[i]);
            }
        }

        if (potentialTargets.Count > 0)
        {
            // Random.Range with ints excludes the upper bound, so any candidate can be picked with
            // equal chance.
            return potentialTargets[UnityEngine.Random.Range(0, potentialTargets.Count)];
        }

        // Returns null when the roll succeeds but no other hostile character exists.
        return null;
    }
}
