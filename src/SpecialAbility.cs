/*
 * Base class for passive character abilities. Init stores the owning character and power level.
 * The virtual hooks return neutral results (no attack bonus, no ricochet target, no instant kill,
 * nothing on damage) until a subclass overrides them.
 */
using UnityEngine;

public abstract class SpecialAbility : MonoBehaviour
{
    protected int powerLevel;
    protected CharacterStateControl characterStateControl;

    public int GetPowerLevel()
    {
        return powerLevel;
    }

    public virtual void Init(CharacterStateControl characterStateControl, int powerLevel)
    {
        this.characterStateControl = characterStateControl;
        this.powerLevel = powerLevel;
    }

    public virtual float CalculateAttackPercentBonus(Character attackThisCharacter)
    {
        return 0;
    }

    public virtual CharacterStateControl GetRicochetTarget(CharacterStateControl currentTarget)
    {
        return null;
    }

    public virtual bool TestForInstantKill(CharacterStateControl target)
    {
        return false;
    }

    public virtual void CharacterInflictedDamage(CharacterStateControl target, int damageAmount)
    {

    }

    /// <summary>
    /// Changes only the level; the owner set by Init stays the same.
    /// </summary>
    public void DebugSetAbilityLevel(int level)
    {
        powerLevel = level;
    }
}
