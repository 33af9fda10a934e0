/*
 * Fails once a player uses a shielding power, and otherwise reports completed. SpecialPowerUsed
 * matches dodge, barrier, reflect, reflect-2 and reflective-barrier powers by their runtime type.
 * Uses with no player attached are ignored.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveNoShields : MissionObjective
{
    /// <summary>
    /// Public, so it can also be set from outside. Nothing here resets it, so once set the
    /// objective stays failed.
    /// </summary>
    public bool shieldPowerUsed = false;

    public override string GetUIMissionName ()
    {
        return ScriptLocalization.ObjectiveName.NoShieldsUsed;
    }

    public override bool CheckIsCompleted ()
    {
        return !shieldPowerUsed;
    }

    public override bool CheckIsFailed ()
    {
        return shieldPowerUsed;
    }

    public override string GetUIMissionProgress ()
    {
        return this.pendingString;
    }

    public override string GetUITextComplete ()
    {
        return this.pendingString;
    }

    public override void SpecialPowerUsed (SpecialPower power, PlayerStateControl playerWhoUsedPower)
    {
        // Subclasses of the listed power classes match too, because the test uses "is".
        if (playerWhoUsedPower != null
            && (power is SpecialDodge || power is SpecialBarrier || power is SpecialReflect || power is SpecialReflect2 || power is SpecialReflectiveBarrier))
        {
            shieldPowerUsed = true;
        }
    }
}
