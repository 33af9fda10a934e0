/*
 * Stays completed until any special power has its cost paid, then reports failure for the rest of
 * the level. The hook ignores which power was used and who used it, so a single paid power of any
 * kind is enough to fail.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveNoPowersUsed : MissionObjective
{
    bool powerUsed = false;

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        return ScriptLocalization.ObjectiveName.DontUseAnyPowers;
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
        return !powerUsed;
    }

    public override bool CheckIsFailed ()
    {
        return powerUsed;
    }

    public override void SpecialPowerCostPaid (SpecialPower power, PlayerStateControl playerWhoUsedPower)
    {
        // Set on any paid power, whatever its type or user; the flag is never cleared.
        powerUsed = true;
    }
}
