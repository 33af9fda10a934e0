/*
 * Holds as completed until any PlayerStateControl takes damage. From then on CheckIsCompleted
 * returns false and CheckIsFailed returns true for the rest of the level. Damage to other
 * characters has no effect.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveNoDamage : MissionObjective
{
    bool wasDamaged = false;

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        return ScriptLocalization.ObjectiveName.TakeNoDamage;
    }

    public override string GetUITextComplete ()
    {
        return this.pendingString;
    }

    public override bool CheckIsCompleted ()
    {
        if (wasDamaged)
        {
            return false;
        }

        return true;
    }

    public override bool CheckIsFailed ()
    {
        return wasDamaged;
    }

    public override void CharacterDamaged(CharacterStateControl character)
    {
        // The base handling runs before the player check, so it also sees damage to non-player
        // characters.
        base.CharacterDamaged (character);

        if (character is PlayerStateControl)
        {
            wasDamaged = true;
        }
    }
}
