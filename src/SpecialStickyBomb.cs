/*
 * Sticky bomb power: the user faces a chosen unit and attaches a TimeBomb persistent effect to it.
 * The bomb carries damage scaled from the user's strength by the target's race. That damage is
 * computed when the bomb is placed and stored in the effect data rather than read later.
 * GetDamageAmount also feeds GetDetailedDamageString with the same per-race values.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStickyBomb : SpecialPowerSelectUnit
{
    public int bomberTimer = 2;

    /// <summary>
    /// Per-race multipliers on GetStrength. For example, strength 8 gives 12 against organic and 10
    /// against mutant.
    /// </summary>
    public float organicStrengthScale = 1.5f;
    public float cyberStrengthScale = 1.5f;
    public float mutantStrengthScale = 1.25f;
    public float obstacleStrengthScale = 1.5f;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StickyBomb;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StickyBomb;
    }
    public override string GetDamageString()
    {
        return global::I2.Loc.ScriptLocalization.Power_Damage.ScalesWithStrengthSplash;
    }

    public override string GetDetailedDamageString()
    {
        // Falls back to the generic strength-splash text when no user is set.
        if (characterStateController != null)
        {
            // OUTSIDER fills <Mutant>, and obstacle damage is not part of this text.
            return global::I2.Loc.ScriptLocalization.Power_Damage.AttributeSplashDetail.Replace("<Organic>", GetDamageAmount(CharacterRace.ORGANIC).ToString()).Replace("<Cyber>", GetDamageAmount(CharacterRace.CYBER).ToString()).Replace("<Mutant>", GetDamageAmount(CharacterRace.OUTSIDER).ToString());
        }
        else
        {
            return GetDamageString();
        }

    }

    protected override IEnumerator PowerAction()
    {

        yield return new WaitForSeconds(0.25f);


        // Facing is skipped when the user targets itself.
        if (targetCharacter != characterStateController)
        {
            Vector3 directionVector = targetCharacter.characterModelRef.transform.position - characterStateController.characterModelRef.transform.position;
            directionVector.y = 0;

            characterStateController.characterModelRef.SetRotationSpeedMax();
            characterStateController.characterModelRef.SetRotationFromLookDirection(directionVector, false);
        }

        characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);
        yield return new WaitForSeconds(0.5f);


        int damageAmount = GetDamageAmount(targetCharacter.characterRace);
        // A new data object per use carries the precomputed damage into the persistent effect.
        TimeBombEffectData tBombRef = new TimeBombEffectData();
        tBombRef.customDamage = damageAmount;

        targetCharacter.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.TimeBomb, 2, tBombRef, true);

        yield return new WaitForSeconds(2);
    }

    /// <summary>
    /// Returns 0 when no user is set or the race is none of the four handled. Otherwise it returns
    /// scale times strength, rounded with Mathf.RoundToInt. For example, strength 5 at 1.25 gives
    /// 6.25, so 6.
    /// </summary>
    public int GetDamageAmount(CharacterRace race)
    {
        if (characterStateController != null)
        {
            if (race == CharacterRace.CYBER) // vs cyber
            {
                return Mathf.RoundToInt(cyberStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.ORGANIC) // vs organic
            {
                return Mathf.RoundToInt(organicStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.OUTSIDER) // vs mutant
            {
                return Mathf.RoundToInt(mutantStrengthScale * characterStateController.GetStrength());
            }
            else if (race == CharacterRace.OBSTACLE) // vs obstacle
            {
                return Mathf.RoundToInt(obstacleStrengthScale * characterStateController.GetStrength());
            }
        }

        return 0;
    }

}
