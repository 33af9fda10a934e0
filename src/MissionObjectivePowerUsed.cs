/*
 * Completes once a configured power, identified by powerID, has been used requiredUses times. With
 * onCharacterType Undefined, each paid cost of that power counts. Otherwise each targeting of a
 * character of that type counts, so one use that hits two matching targets adds two. Init looks up
 * the power's display name and the enemy name for the UI text.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class MissionObjectivePowerUsed : MissionObjective
{
    public string powerID;
    public int requiredUses;
    public CharacterType onCharacterType = CharacterType.Undefined;

    /// <summary>
    /// Never reset here, so uses add up over the whole level.
    /// </summary>
    int currentUses = 0;

    string powerName;

    string enemyName;

    public override void Init ()
    {
        base.Init ();

        // Kept as the fallback name when the power resource cannot be loaded.
        powerName = "Power";
        SpecialPower powerModel = Resources.Load<SpecialPower>(SpecialPowerControl.PowerIDToResource(powerID));
        if (powerModel)
        {
            powerName = powerModel.GetPowerName ();
            Debug.Log ("found power name: " + powerName);
        }
        else
        {
            Debug.Log ("couldnt load power resource for: " + powerID);
        }

        // Looked up even when onCharacterType is Undefined, though only the on-enemy templates use
        // it.
        enemyName = GetNameOfCharacter (onCharacterType, false);
    }

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName ();
        }

        // Undefined chooses the generic templates; any specific type chooses the on-enemy
        // templates.
        if (onCharacterType == CharacterType.Undefined)
        {
            // generic use of power
            if (requiredUses == 1)
            {
                return ScriptLocalization.ObjectiveName.UsePowerSingleTime.Replace("<Power>", powerName);
            }
            else
            {
                return ScriptLocalization.ObjectiveName.UsePowerMultipleTimes.Replace("#",requiredUses.ToString()).Replace("<Power>",powerName);
            }
        }
        else
        {
            // use power on enemy type
            if (requiredUses == 1)
            {
                return ScriptLocalization.ObjectiveName.UsePowerSingleTimeOnEnemy.Replace("<Power>", powerName).Replace("<Enemy>",enemyName);
            }
            else
            {
                return ScriptLocalization.ObjectiveName.UsePowerMultipleTimesOnEnemy.Replace("#",requiredUses.ToString()).Replace("<Power>",powerName).Replace("<Enemy>",enemyName);
            }

        }

    }

    public override string GetUIMissionProgress ()
    {
        // With requiredUses 3 and currentUses 1, the text reports 2 more required.
        int remainder = requiredUses - currentUses;
        return ScriptLocalization.ObjectiveProgress.NumMoreRequired.Replace("#", remainder.ToString());
    }


    public override void SpecialPowerCostPaid (SpecialPower power, PlayerStateControl playerWhoUsedPower)
    {
        if (string.IsNullOrEmpty(powerID))
        {
            Debug.LogWarning("SpecialPowerUsed mission objective has no power specified");
        }
        else
        {
            // Only generic objectives count here; typed objectives count through
            // SpecialPowerUsedOnTarget instead.
            if (onCharacterType == CharacterType.Undefined && power.GetPowerID () == powerID)
            {
                // generically use power
                currentUses++;
            }
        }
    }

    public override void SpecialPowerUsedOnTarget (SpecialPower power, CharacterStateControl target)
    {
        if (string.IsNullOrEmpty(powerID))
        {
            Debug.LogWarning("SpecialPowerUsed mission objective has no power specified");
        }
        else 
        {
            // Runs once per target, so a power hitting several matching characters adds one use
            // for each.
            if (onCharacterType != CharacterType.Undefined && power.GetPowerID () == powerID && target.characterType == onCharacterType)
            {
                // use power on enemy type
                currentUses++;
            }
        }
    }

    public override bool CheckIsCompleted ()
    {
        // A value of 0 or less never completes and only logs a warning.
        if (requiredUses > 0)
        {
            if (currentUses >= requiredUses)
            {
                RegisterTurnCompleteLevelActivities ();
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            Debug.LogWarning ("Required uses for mission objective power used is 0.. That doesn't seem right?");
            return false;
        }
    }
}
