/*
 * Mission objective that is met while the counted rounds stay below a target. RoundComplete raises
 * the count, and a flag records whether any character turn began in the current round.
 */
using I2.Loc;
using System;
using UnityEngine;

public class MissionObjectiveTurnCountIsBelow : MissionObjective
{
	// PUBLIC VARS
	public int targetTurnCount;

	// PRIVATE VARS
	private int currentTurnCount = 0;
	private bool hadATurnThisRound = false;

	public override string GetUIMissionName()
	{
		if (hasCustomMissionObjectiveName) {
			return base.GetUIMissionName ();
		} else {
			// e.g. "Complete in 4 turns"
			return ScriptLocalization.ObjectiveName.CompletePrimaryInTurns.Replace("#", targetTurnCount.ToString());
		}
	}
	public override string GetUIMissionProgress()
	{
		int roundsRemaining = targetTurnCount - currentTurnCount;
		if (roundsRemaining == 1)
			return ScriptLocalization.ObjectiveProgress.OneRoundRemains;
		else
			return ScriptLocalization.ObjectiveProgress.MultipleRoundsRemain.Replace("#", roundsRemaining.ToString());
	}
	public override bool CheckIsCompleted()
	{
		// Example with target 4: the objective is met at counts 0 to 3, and at 4 only if no turn
		// has begun since the last counted round.
		if (currentTurnCount < targetTurnCount || (currentTurnCount == targetTurnCount && hadATurnThisRound == false))
		{
			RegisterTurnCompleteLevelActivities();
			return (true);
		}
		return (false);
	}
	public override string GetUITextComplete()
	{
		return (GetUIMissionProgress());
	}
	public override bool CheckIsFailed()
	{
		return (currentTurnCount >= targetTurnCount);
	}
	public override void RoundComplete()
	{
		// Rounds only count while roundCount is above 1, and the turn flag is cleared only on
		// counted rounds.
		if (MasterControl.instance.roundCount > 1)
		{
			currentTurnCount++;
			hadATurnThisRound = false;
		}
	}
	public override void CharacterTurnBegins(CharacterStateControl character)
	{
		hadATurnThisRound = true;
	}
}
