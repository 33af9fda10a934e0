/*
 * Requires that the active player characters include every entry of playersNeeded. At a
 * character's turn start, the working list is rebuilt from playersNeeded and one matching entry is
 * removed per active player. Duplicates therefore need that many matching players. Once satisfied
 * the result latches. With checkPlayersOnceAtFirstTurn, only the first turn start is checked and a
 * miss fails the objective; otherwise the check repeats every turn start and never fails.
 */
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

// like the alpha squad levels . must use these players
public class MissionObjectiveSpecifiedPlayersUsed : MissionObjective
{
    public PlayerType[] playersNeeded;
    /// <summary>
    /// When true, the squad is judged once; when false, it is rechecked every turn start until it
    /// matches.
    /// </summary>
    public bool checkPlayersOnceAtFirstTurn = true;

    List<PlayerType> workingNeededPlayers;
    bool checkedRequiredPlayers;
    bool allRequiredPlayersSelected;

    private string generatedMissionName;

    public override void Init ()
    {
        base.Init ();

        // The copy keeps playersNeeded untouched while matched entries are removed from the
        // working list.
        workingNeededPlayers = new List<PlayerType> (playersNeeded);
        checkedRequiredPlayers = false;
        allRequiredPlayersSelected = false;
    }

    public override void CharacterTurnBegins (CharacterStateControl character)
    {
        if (!allRequiredPlayersSelected)
        {
            // The turn-starting character itself is ignored; only the set of active players
            // matters.
            if (!checkPlayersOnceAtFirstTurn || (checkPlayersOnceAtFirstTurn && !checkedRequiredPlayers))
            {
                workingNeededPlayers = new List<PlayerType> (playersNeeded);
                List<PlayerStateControl> activePlayerControllers = MasterControl.instance.GetActivePlayerControllers ();

                // The loop stops early once every required entry has been matched.
                for (int i = 0; !allRequiredPlayersSelected && i < activePlayerControllers.Count; i++)
                {
                    bool found = false;
                    for (int workingPlayerIndex = 0; !found && workingPlayerIndex < workingNeededPlayers.Count; workingPlayerIndex++)
                    {
                        if (activePlayerControllers[i].playerType == workingNeededPlayers[workingPlayerIndex])
                        {
                            found = true;
                            // Removing only the first match means each active player satisfies at
                            // most one requirement.
                            workingNeededPlayers.RemoveAt (workingPlayerIndex);
                        }
                    }

                    // This is tested only inside the loop, so an empty playersNeeded still needs
                    // at least one active player to complete.
                    if (workingNeededPlayers.Count == 0)
                    {
                        allRequiredPlayersSelected = true;
                    }
                }

                checkedRequiredPlayers = true;
            }
        }
    }

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        string temp = "";
        // Two players are joined with " and "; one, three or more are joined with ", ", for
        // example "X, Y, Z".
        if (playersNeeded.Length == 2)
        {
            for (int i = 0; i < playersNeeded.Length; i++)
            {
                // Uses the enum member names as written, not localized names.
                temp += playersNeeded[i].ToString ();
                if (i < playersNeeded.Length - 1)
                {
                    temp += " and ";
                }
            }
        }
        else
        {
            for (int i = 0; i < playersNeeded.Length; i++)
            {
                temp += playersNeeded[i].ToString ();
                if (i < playersNeeded.Length - 1)
                {
                    temp += ", ";
                }
            }

        }

        return "Complete the mission using " + temp;
    }

    public override bool CheckIsCompleted ()
    {
        return allRequiredPlayersSelected;
    }

    public override bool CheckIsFailed ()
    {
        // Failure only applies in once-only mode after that single check misses; repeat-check mode
        // never fails.
        if (checkPlayersOnceAtFirstTurn && checkedRequiredPlayers && !allRequiredPlayersSelected)
        {
            return true;
        }

        return false;
    }
}
