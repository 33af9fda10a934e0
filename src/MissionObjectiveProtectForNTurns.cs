/*
 * Requires a protected character type to survive for forTurns counted rounds while its deaths stay
 * within numberAllowedToDie. RoundComplete advances the counter, skipping calls made while
 * roundCount is 1 or less. CharacterKilled tallies deaths of the protected type, or of the chosen
 * player when protecting Player_Char. The objective fails the moment deaths exceed the allowance
 * and completes once enough rounds have been counted without that.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveProtectForNTurns : MissionObjective
{
    public CharacterType targetCharacterType;
    public int forTurns;
    public PlayerType playerToProtect = PlayerType.Undefined;
    public string friendName = "the medical supplies";
    public string friendNameKey;
    public int numberAllowedToDie;

    /// <summary>
    /// Despite the name, this advances once per completed round, never per character turn.
    /// </summary>
    int turnCounter = 0;
    int friendsKilled = 0;

    public string localisedFriendName { get { return ScriptLocalization.Get ("ObjectiveDataFriendName/" + friendNameKey); } }

    public override void Init ()
    {
        base.Init ();

        if (targetCharacterType == CharacterType.Player_Char)
        {
            friendName = PlayerTypeText.GetPlayerName (playerToProtect);
        }
    }

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        return ScriptLocalization.ObjectiveName.ProtectFriendForMultipleTurns.Replace("#",forTurns.ToString()).Replace("<Friend>",friendName);
    }

    public override string GetUIMissionProgress ()
    {
        int remainder = forTurns - turnCounter;
        // A remainder of 1, 0 or less falls through to the single-turn text.
        if (remainder > 1)
        {
            return ScriptLocalization.ObjectiveProgress.MultipleTurnsRemain.Replace("#", remainder.ToString());
        }
        else
        {
            return ScriptLocalization.ObjectiveProgress.OneTurnRemains;
        }
    }

    public override string GetUIStatusUpdate ()
    {
        // With forTurns 4 and turnCounter 1 the remainder is 3, which selects the multi-round
        // text.
        int remainder = forTurns - turnCounter;
        if (remainder > 1)
        {
            return ScriptLocalization.ObjectiveProgress.ProtectFriendForNumMoreRounds.Replace("#", remainder.ToString()).Replace("<Friend>",friendName);
        }
        else
        {
            return ScriptLocalization.ObjectiveProgress.ProtectFriendForOneMoreRound.Replace("<Friend>",friendName);
        }
    }

    public override bool CheckIsCompleted ()
    {
        // Deaths are checked alongside the round count, so a failed objective can never also be
        // completed.
        if ((friendsKilled <= numberAllowedToDie) && turnCounter >= forTurns)
        {
            RegisterTurnCompleteLevelActivities ();
            return true;
        }

        return false;
    }

    public override bool CheckIsFailed ()
    {
        return friendsKilled > numberAllowedToDie;
    }

    public override void CharacterKilled (CharacterStateControl character)
    {
        if (targetCharacterType != CharacterType.Undefined)
        {
            // For Player_Char targets only the configured playerType counts; other player deaths
            // are ignored.
            if (targetCharacterType == CharacterType.Player_Char && character is PlayerStateControl)
            {
                if ((character as PlayerStateControl).playerType == playerToProtect)
                {
                    friendsKilled ++;
                }
            }
            else if (character.characterType == targetCharacterType)
            {
                friendsKilled ++;
            }
        }
        else
        {
            Debug.LogWarning ("MissionObjectiveProtectForNTurns - needs a characterType defined");
        }
    }

    public override void RoundComplete ()
    {
        // RoundComplete calls while roundCount is 1 or less don't add to the counter.
        if (MasterControl.instance.roundCount > 1)
        {
            // dont count the first round. its a freebe
            turnCounter++;
        }
    }
}
