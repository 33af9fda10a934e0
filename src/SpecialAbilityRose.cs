/*
 * Gives a flanking attack bonus when the owner attacks from behind the target. Barriers and level
 * 0 get nothing. The flag from the last call can be read through GetDidBackstabAttack.
 */
using UnityEngine;

public class SpecialAbilityRose : SpecialAbility
{
    bool didBackstabAttack = false;

    public override float CalculateAttackPercentBonus(Character attackThisCharacter)
    {
        // Reset on every call so the flag only reflects the latest attack.
        didBackstabAttack = false;

        if (powerLevel == 0 || attackThisCharacter.characterStateControl is DestructibleBarrierStateControl)
        {
            return 0;
        }

        Vector3 backstabDirection = (attackThisCharacter.transform.position - characterStateControl.characterModelRef.transform.position).normalized;
        // The direction runs from attacker to target, so a dot above 0.2 with the target's forward
        // means the target faces away. An attacker directly behind gives 1.
        if (Vector3.Dot(backstabDirection, attackThisCharacter.transform.forward) > 0.2f)
        {
            UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateControl.characterModelRef, I2.Loc.ScriptLocalization.Combat.Flanking, false);
            didBackstabAttack = true;
            return CalculateBonus();
        }

        return 0;
    }

    private float CalculateBonus ()
    {
		if (powerLevel == 1)
		{
            return 0.1f;
		}

		if (powerLevel == 2)
		{
            return 0.25f;
		}

        // Level 1 gives 10%, level 2 gives 25%, and any other level reaching here gives 50%.
        return 0.5f;
    }

    public bool GetDidBackstabAttack()
    {
        return didBackstabAttack;
    }
}
