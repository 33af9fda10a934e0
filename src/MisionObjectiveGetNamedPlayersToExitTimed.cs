/*
 * The objective is met when every listed player in the turn list has exited, with deaths also
 * counting when countKOAsExit is true. It fails once more rounds end than turnLimit allows.
 * turnLimit itself is counted down, so with turnLimit 2 the objective fails after the third round
 * ends.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

#pragma warning disable 0219
#pragma warning restore 0219

public class MisionObjectiveGetNamedPlayersToExitTimed : MissionObjective {

	public List<PlayerType> playersToEscape;		// eg: rose and holydog
	public int turnLimit;
	public bool countKOAsExit = true;		

	private int turnCounter;
	private bool exitsUnlocked;


    /// <summary>
    /// Returns an empty name unless a custom name key is set.
    /// </summary>
    public override string GetUIMissionName()
    {
		if(hasCustomMissionObjectiveName) {
			return base.GetUIMissionName();
		}
        return "";
    }

    public override string GetUIMissionProgress()
    {
        // Only one or two listed players have localised progress text; any other count returns a
        // fixed literal.
        if(playersToEscape.Count == 1) {
			var str1 = ScriptLocalization.ObjectiveProgress.GetOnePlayerToExit;
            str1 = str1.Replace("<Player>", PlayerTypeText.GetPlayerName(playersToEscape[0]));
            return str1;
        }
        else if(playersToEscape.Count == 2) {
			var str2 = ScriptLocalization.ObjectiveProgress.GetTwoPlayersToExit;
            str2 = str2.Replace("<Player1>", PlayerTypeText.GetPlayerName(playersToEscape[0]));
            str2 = str2.Replace("<Player2>", PlayerTypeText.GetPlayerName(playersToEscape[1]));
            return str2;
        }
        return "PLACEHOLDER, unhandled UIMissionProgress string";


    }


    public override string GetUIStatusUpdate() {
        return GetUIMissionProgress();
    }

    public override bool CheckIsCompleted()
    {
		bool isDone = true;
		// Unlisted characters and listed types missing from the turn list don't affect the result;
		// if none is present, it reports done.
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
			if(MasterControl.instance.characterTurnList[i] is PlayerStateControl) {
				PlayerStateControl p = MasterControl.instance.characterTurnList[i] as PlayerStateControl;
				if(playersToEscape.Contains(p.playerType)) {

					if(countKOAsExit) {
						// type must be exited or killed	
						if(p.state != CharacterStateControl.State.Killed && p.state != CharacterStateControl.State.Exited) {
							isDone = false;
							// The continue skips the exit-only check below, which applies only
							// when KOs don't count.
							continue;
						}
					}

					// type must be exited	
					if(!countKOAsExit && p.state != CharacterStateControl.State.Exited) {
						isDone = false;
					}
				}
			}
			
		}

		if(isDone) {
			RegisterTurnCompleteLevelActivities();
		}

        return isDone;
    }

	public override void RoundComplete () {
		turnLimit--;
	}

    public override bool CheckIsFailed()
    {
		return (turnLimit < 0);
    }

}
