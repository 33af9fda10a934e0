/*
 * Completes after targetTurnCount rounds have been counted, provided at least one
 * PlayerStateControl is alive. RoundComplete counts only once roundCount passes roundAddedOn and
 * then checks for completion right away, calling OnCompleted whenever it succeeds. When added
 * mid-level through AddedAsNewPrimary, counting is pushed two rounds past the current round. The
 * objective never fails.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveSurviveNTurns : MissionObjective
{
    public int targetTurnCount;
    /// <summary>
    /// When set, this localized text replaces the normal progress text, even if showStatusUpdate is
    /// false.
    /// </summary>
    public string optionalCustomStatusKey;
    public bool showStatusUpdate = true;

    /// <summary>
    /// The default of 1 means counting starts once roundCount passes 1.
    /// </summary>
    int roundAddedOn = 1;

    int currentTurnCount = 0;

    public override void RoundComplete()
    {
        // If added at round 4, roundAddedOn becomes 6, so the first counted call is the one where
        // roundCount is 7.
        if (MasterControl.instance.roundCount > roundAddedOn)
        {
            currentTurnCount++;
            if (CheckIsCompleted ())
            {
                OnCompleted ();
            }
        }
    }

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        return ScriptLocalization.ObjectiveName.SurviveRounds.Replace("#", targetTurnCount.ToString());
    }

    public override string GetUIMissionProgress ()
    {
        if (!string.IsNullOrEmpty (optionalCustomStatusKey))
        {
            return ScriptLocalization.Get(optionalCustomStatusKey);
        }

        if (!showStatusUpdate)
        {
            return "";
        }
        else
        {
            int remainder = targetTurnCount - currentTurnCount;
            // A remainder of 1, 0 or below shows the single-round text.
            if (remainder > 1)
            {
                return ScriptLocalization.ObjectiveProgress.MultipleRoundsRemain.Replace("#", remainder.ToString());
            }
            else
            {
                return ScriptLocalization.ObjectiveProgress.OneRoundRemains;
            }
        }
    }

    public override string GetUIStatusUpdate ()
    {
        if (showStatusUpdate)
        {
            int remainder = targetTurnCount - currentTurnCount;
            if (remainder > 1)
            {
                return ScriptLocalization.ObjectiveProgress.SurviveNumMoreRounds.Replace("#", remainder.ToString());
            }
            else
            {
                return ScriptLocalization.ObjectiveProgress.SurviveOneMoreRound;
            }
        }
        else
        {
            return "";
        }
    }

    public override bool CheckIsCompleted ()
    {
        bool anyPlayerAlive = false;
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Any living player in the turn list is enough for success; dead players don't block
            // it.
            if (MasterControl.instance.characterTurnList[i] is PlayerStateControl && MasterControl.instance.characterTurnList[i].IsAlive ())
            {
                anyPlayerAlive = true;
            }
        }

        if (currentTurnCount >= targetTurnCount && anyPlayerAlive)
        {
            RegisterRoundCompleteLevelActivities ();
            return true;
        }

        return false;
    }

    public override bool CheckIsFailed ()
    {
        // Losing every player does not register as failure here; it only keeps completion from
        // happening.
        return false;
    }

    public override void AddedAsNewPrimary ()
    {
        // The extra 2 rounds keep the current and following round from counting toward the target.
        roundAddedOn = MasterControl.instance.roundCount + 2;
    }
}
