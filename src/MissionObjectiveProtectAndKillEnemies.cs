/*
 * Guards a protected character type and also demands kills of killEnemyType. CharacterKilled feeds
 * two counters: deaths of the protected character and kills of the enemy type. The objective
 * completes while deaths stay within numberAllowedToDie and kills reach requiredKillCount, and it
 * fails as soon as deaths exceed that allowance. For a Player_Char target, Init replaces
 * friendName with that player's name.
 */
using UnityEngine;
using I2.Loc;

public class MissionObjectiveProtectAndKillEnemies : MissionObjective
{
    public CharacterType protectCharacterType;
    public PlayerType playerToProtect = PlayerType.Undefined;
    /// <summary>
    /// The default display name is replaced in Init only when protecting a player character.
    /// </summary>
    public string friendName = "the medical supplies";
    public string friendNameKey;
    /// <summary>
    /// With 0, the first protected death fails the objective; with 1, the second one does.
    /// </summary>
    public int numberAllowedToDie;

    public CharacterType killEnemyType;
    public int requiredKillCount;

    int friendsKilled = 0;
    int currentKillCount = 0;

    /// <summary>
    /// Builds its key from friendNameKey, so the result depends on that key being set.
    /// </summary>
    public string localisedFriendName { get { return ScriptLocalization.Get ("ObjectiveDataFriendName/" + friendNameKey); } }

    public override void Init ()
    {
        base.Init ();

        if (protectCharacterType == CharacterType.Player_Char)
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

        return ScriptLocalization.ObjectiveName.ProtectTheGarden;
    }

    public override bool CheckIsCompleted ()
    {
        if ((friendsKilled <= numberAllowedToDie) && currentKillCount >= requiredKillCount)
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
        if (protectCharacterType != CharacterType.Undefined)
        {
            // Player targets are matched by playerType, so only the chosen player counts, not any
            // player.
            if (protectCharacterType == CharacterType.Player_Char && character is PlayerStateControl)
            {
                if ((character as PlayerStateControl).playerType == playerToProtect)
                {
                    friendsKilled ++;
                }
            }
            else if (character.characterType == protectCharacterType)
            {
                friendsKilled ++;
            }
        }
        else
        {
            Debug.LogWarning ("MissionObjectiveProtectForNTurns - needs a characterType defined");
        }

        // This check is separate from the protection check above, so if killEnemyType equals
        // protectCharacterType, one death feeds both counters.
        if (character.characterType == killEnemyType)
        {
            currentKillCount ++;
        }
    }
}
