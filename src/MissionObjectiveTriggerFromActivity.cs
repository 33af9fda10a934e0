/*
 * Reports completion straight from the public isCompleted flag, which nothing here sets, and never
 * reports failure.
 */
using UnityEngine;

public class MissionObjectiveTriggerFromActivity : MissionObjective
{
    public bool isCompleted = false;

    public override bool CheckIsCompleted ()
    {
        return isCompleted;
    }

    public override bool CheckIsFailed ()
    {
        return false;
    }
}
