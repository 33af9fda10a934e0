/*
 * Gives attacks a chance to kill instantly, by power level: never at 0, 2% at 1, 4% at 2, 7% at 3
 * or more. Targets immune to sudden death are never killed this way.
 */
using UnityEngine;

public class SpecialAbilityDoc : SpecialAbility
{
    public override bool TestForInstantKill(CharacterStateControl target)
    {
        if (target.immuneToSuddenDeath)
        {
            return false;
        }

        if (powerLevel == 0)
        {
            return false;
        }

        // Random.value lies in 0 to 1, so the roll succeeds when it is at most 0.02.
        if (powerLevel == 1 && UnityEngine.Random.value > 0.02f)
        {
            return false;
        }

        if (powerLevel == 2 && UnityEngine.Random.value > 0.04f)
        {
            return false;
        }

        if (powerLevel >= 3 && UnityEngine.Random.value > 0.07f)
        {
            return false;
        }

        return true;
    }
}
