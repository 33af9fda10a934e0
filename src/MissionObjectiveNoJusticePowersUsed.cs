/*
 * Stays completed as long as no Justice-type power has been used, and flips to failed permanently
 * after the first one. SpecialPowerUsed checks only the power type, so a Justice power used by
 * anyone, and reported to this objective, trips the flag.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveNoJusticePowersUsed : MissionObjective
{
    /// <summary>
    /// Latches true and is never cleared, so failure cannot be undone.
    /// </summary>
    bool justicePowerUsed = false;

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        return ScriptLocalization.ObjectiveName.DontUseJusticePowers;
    }

    public override string GetUIMissionProgress ()
    {
        return this.pendingString;
    }

    public override string GetUITextComplete ()
    {
        return this.pendingString;
    }

    public override bool CheckIsCompleted ()
    {
        return !justicePowerUsed;
    }

    public override bool CheckIsFailed ()
    {
        return justicePowerUsed;
    }

    public override void SpecialPowerUsed (SpecialPower power, PlayerStateControl playerWhoUsedPower)
    {
        if (power.GetPowerType () == SpecialPower.SpecialType.Justice)
        {
            justicePowerUsed = true;
        }
    }
}
