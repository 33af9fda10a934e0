/*
 * Self-buff power: pays its cost, gives the user the Strengthened persistent effect for
 * strengthenDuration rounds, then waits one second.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SpecialStrengthBoost : SpecialPower
{
    /// <summary>
    /// Round count passed to the Strengthened effect and formatted by GetDurationString.
    /// </summary>
    public int strengthenDuration = 3;




    public override bool ShouldShowPowerDisplay()
    {
        return isActive;
    }

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.StrengthBoost;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.StrengthBoost;
    }

    public override string GetDamageString()
    {
        // The displayed scale is a literal string, independent of strengthenDuration or any field
        // here.
        return global::I2.Loc.ScriptLocalization.Power_Damage.BoostedAttackPower.Replace("<Scale>", "1.25");
    }

    public override string GetDurationString()
    {
        return FormatRoundDurationString(strengthenDuration);
    }

    public override IEnumerator CharacterPowerActivated()
    {

        PayCost();


        characterStateController.persistentStateControl.AddEffectToCharacter(PersistentStateControl.PersistentEffectType.Strengthened, strengthenDuration, true);


        yield return new WaitForSeconds(1);
    }



}
