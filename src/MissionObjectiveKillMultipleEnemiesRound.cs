/*
 * Counts qualifying kills within one round and completes once targetKillCount is reached before
 * RoundComplete resets the counter. Unlike the per-turn variant, CharacterKilled counts deaths no
 * matter whose turn it is. For untyped objectives it also counts DestructibleLifeSupport
 * characters. Each death ends with a CheckIsCompleted call, which shows the objective's own UI
 * name as a popup the first time it is true. isComplete is never cleared, so completion persists
 * across later rounds.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class MissionObjectiveKillMultipleEnemiesRound : MissionObjective
{
    [Header("Kill enemies per ROUND")]
    public int targetKillCount;
    public CharacterType requiredEnemyType = CharacterType.Undefined;

    /// <summary>
    /// Cleared by RoundComplete, so only kills from the current round add up.
    /// </summary>
    int currentKillCount = 0;
    bool isComplete = false;

    public string characterTargetName;
    public string characterTargetNameKey;

    /// <summary>
    /// Limits the popup to the first true result of CheckIsCompleted.
    /// </summary>
    bool shownCompleteMessage = false;

    public override bool CheckIsCompleted ()
    {
        if (isComplete)
        { 
            if (!shownCompleteMessage)
            {
                shownCompleteMessage = true;

                // Uses GetUIMissionName, so a custom objective name is what appears in the popup.
                string s = GetUIMissionName();
                UISpecialInfo.instance.ActivateThenHideAtEndOfFrame(s, popUpMessageDisplayTime);
            }

            // Called each time the check finds the objective complete, not only once.
            RegisterTurnCompleteLevelActivities ();
            return true;	
        }

        return false;
    }

    private string GetTargetName (bool plural)
    {
        string targetName = "";

        // The localization key wins when set, with "Plural" appended for plural. An empty lookup
        // falls back to the generic name for requiredEnemyType.
        if (!string.IsNullOrEmpty(characterTargetNameKey))
        {
            if (!plural)
                targetName = ScriptLocalization.Get("CharacterName/" + characterTargetNameKey) ;
            else
                targetName = ScriptLocalization.Get("CharacterName/" + characterTargetNameKey + "Plural");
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

        // Exactly 1 picks the singular template; any other count, including 0, picks the
        // multiple-enemy template.
        bool plural = targetKillCount != 1;
        string targetName = GetTargetName (plural);

        if (plural)
        {
            return ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesIn1Round.Replace("#", targetKillCount.ToString()).Replace("<Enemies>", targetName);
        }
        else
        {
            return ScriptLocalization.ObjectiveName.DefeatSingleEnemyIn1Round.Replace("<Enemy>", targetName);;
        }
    }

    public override string GetUIMissionProgress ()
    {
        return this.pendingString;
    }

    public override void CharacterKilled (CharacterStateControl character)
    {

        // Friendlies and barriers are rejected before the generic match, so Undefined only counts
        // EnemyStateControl deaths here.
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
        else if (requiredEnemyType == CharacterType.Undefined)
        {
            // Untyped objectives also accept DestructibleLifeSupport deaths, which are not
            // EnemyStateControl and would otherwise be skipped above.
            if (character.characterType == CharacterType.DestructibleLifeSupport)
            {
                currentKillCount++;

                if (currentKillCount >= targetKillCount)
                {
                    isComplete = true;
                }
            }
        }

        // OnCompleted is called on every death that happens while the objective is complete.
        if (CheckIsCompleted())
        {
            OnCompleted ();
        }
    }


    public override void RoundComplete ()
    {
        base.RoundComplete ();

        // The per-round counter resets here while isComplete is left unchanged.
        currentKillCount = 0;
    }
}
