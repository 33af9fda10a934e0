/*
 * Completes once any single move reported through MadeMove covers at least moveLength tiles. The
 * flag is never reset, and each CheckIsCompleted call that sees it registers the round-complete
 * level activities.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveMakeLongMove : MissionObjective
{
    public int moveLength;

    bool isComplete = false;

    public override void MadeMove (int tileCount)
    {
        // Each move is judged on its own; shorter moves never add up.
        if (tileCount >= moveLength)
        {
            isComplete = true;
        }
    }

    public override bool CheckIsCompleted ()
    {
        if (isComplete)
        {
            RegisterRoundCompleteLevelActivities ();
            return true;
        }

        return false;
    }

    public override string GetUIMissionName ()
    {
        return ScriptLocalization.ObjectiveName.MoveLongPath.Replace("#",moveLength.ToString());
    }
}
