/*
 * Tracks kills made within one player turn and completes once targetKillCount qualifying
 * characters die in that turn. CharacterKilled acts only while the current character is a player.
 * It skips friendlies and, for untyped objectives, barriers, then counts matching deaths and calls
 * CheckIsCompleted right away. TurnComplete resets the counter but leaves isComplete set, so once
 * reached the objective stays complete. CheckIsCompleted raises the localized popup only on its
 * first true result.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class MissionObjectiveKillMultipleEnemies : MissionObjective
{
    [Header("Kill enemies per TURN")]
    public int targetKillCount;
    /// <summary>
    /// Undefined means any EnemyStateControl death counts, with barriers excluded.
    /// </summary>
    public CharacterType requiredEnemyType = CharacterType.Undefined;

    /// <summary>
    /// Reset by TurnComplete, so kills never carry over from one turn to the next.
    /// </summary>
    int currentKillCount = 0;
    bool isComplete = false;

    public string characterTargetName;
    public string characterTargetNameKey;

    /// <summary>
    /// Keeps the popup to one showing, even though CheckIsCompleted keeps returning true on later
    /// calls.
    /// </summary>
    bool shownCompleteMessage = false;

    public override bool CheckIsCompleted ()
    {
        if (isComplete)
        { 
            if (!shownCompleteMessage)
            {
                shownCompleteMessage = true;

                // With targetKillCount 3, "#" becomes "3" and "<Enemies>" becomes the plural
                // target name.
                string p = ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesIn1Turn.Replace("#", targetKillCount.ToString()).Replace("<Enemies>", GetTargetName(targetKillCount > 1));

                UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(p, popUpMessageDisplayTime);
            }

            // Runs on every call that finds the objective complete, not only the first.
            RegisterTurnCompleteLevelActivities ();
            return true;	
        }

        return false;
    }

    private string GetTargetName (bool plural)
    {
        string targetName = "";

        // Tries the localization key first, appending "Plural" when plural. An empty result falls
        // back to the generic name for requiredEnemyType.
        if (!string.IsNullOrEmpty(characterTargetNameKey))
        {
            if (!plural) targetName = ScriptLocalization.Get("CharacterName/" + characterTargetNameKey) ;
            else targetName = ScriptLocalization.Get("CharacterName/" + characterTargetNameKey + "Plural");
        }

        if (string.IsNullOrEmpty(targetName))
        {
            targetName = GetNameOfCharacter (requiredEnemyType, plural);
        }

        return targetName;
    }

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        // A count of exactly 1 uses the singular template; any other count, including 0, uses the
        // multiple-enemy template.
        bool plural = targetKillCount != 1;
        string targetName = GetTargetName (plural);

        if (plural)
        {
            return ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesIn1Turn.Replace("#", targetKillCount.ToString()).Replace("<Enemies>", targetName);
        }
        else
        {
            return ScriptLocalization.ObjectiveName.DefeatSingleEnemyIn1Turn.Replace("<Enemy>", targetName);;
        }
    }

    public override string GetUIMissionProgress ()
    {
        return this.pendingString;
    }

    public override void CharacterKilled (CharacterStateControl character)
    {
        // Deaths during a non-player character's turn are ignored completely, including the
        // completion check below.
        if (MasterControl.instance.currCharacter is PlayerStateControl)
        {
            if (character.characterType == CharacterType.Player_Char)
            {
                // don't count friendlies
                return;
            }
            else if (requiredEnemyType == CharacterType.Undefined && character.characterType == CharacterType.Barrier)
            {
                // don't count barriers
                return;
            }
            else if (character.characterType == requiredEnemyType || (requiredEnemyType == CharacterType.Undefined && character is EnemyStateControl ))
            {
                currentKillCount++;

                if (currentKillCount >= targetKillCount)
                {
                    isComplete = true;
                }
            }
            else if (requiredEnemyType == CharacterType.Gobbler)
            {
                bool isGobbler = character.IsAGobbler();
                if (isGobbler)
                {
                    currentKillCount++;

                    if (currentKillCount >= targetKillCount)
                    {
                        isComplete = true;
                    }
                }
            }

            // Checked after every player-turn death, so OnCompleted is called whenever
            // CheckIsCompleted returns true.
            if (CheckIsCompleted())
            {
                OnCompleted ();
            }
        }
    }


    public override void TurnComplete ()
    {
        base.TurnComplete ();

        // Only the per-turn counter resets; isComplete keeps its value.
        currentKillCount = 0;
    }
}
