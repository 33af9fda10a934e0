/*
 * Completes once a single use of the configured power type removes at least targetNumberOfKills
 * living hostiles. SpecialPowerUsed starts a coroutine that counts hostiles, waits for the
 * player's requested power to finish, then counts again. For example, 7 before and 4 after gives a
 * difference of 3, which meets a target of 3. success is never cleared, so one qualifying use
 * completes the objective for good.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;

// eg user must kill at least x number of enemies with a desired power type
public class MissionObjectiveKillWithPowerClass : MissionObjective
{
    public SpecialPower.SpecialType powerType;
    public int targetNumberOfKills;

    private bool success = false;

    public override string GetUIMissionName ()
    {
        if (hasCustomMissionObjectiveName)
        {
            return base.GetUIMissionName();
        }

        return ScriptLocalization.ObjectiveName.DefeatMultipleEnemiesWithPowerType.Replace("#",targetNumberOfKills.ToString()).Replace("<PowerType>",SpecialPower.GetPowerTypeText(powerType));
    }

    public override string GetUIMissionProgress ()
    {
        return this.pendingString;
    }

    public override bool CheckIsCompleted ()
    {
        if (success)
        {
            return true;
        }

        return false;
    }

    public override void SpecialPowerUsed (SpecialPower power, PlayerStateControl playerWhoUsedPower)
    {
        if (power.GetPowerType () == powerType)
        {
            // Each matching use gets its own coroutine, and several can run at once.
            StartCoroutine(TestForEnemiesKilled (playerWhoUsedPower));
        }
    }

    IEnumerator TestForEnemiesKilled (PlayerStateControl playerStateControl)
    {
        // Taken before the power resolves, to serve as the baseline for the difference.
        int currentNumberOfHostiles = CountEnemies (playerStateControl);

        // wait until animations will have completed
        while (playerStateControl.activateRequestedSpecialPower != null)
        {
            yield return null;
        }

        int result = CountEnemies (playerStateControl);

        // Any hostile that appears during the wait lowers this difference, and revived ones do
        // too.
        int diff = currentNumberOfHostiles - result;

        if (diff >= targetNumberOfKills)
        {
            success = true;
        }
    }

    int CountEnemies (PlayerStateControl playerStateControl)
    {
        int result = 0;

        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Obstacles, characters that are not hostile to the player and dead characters are all
            // left out of the count.
            if (MasterControl.instance.characterTurnList[i].characterRace != CharacterRace.OBSTACLE
                && playerStateControl.IsHostile (MasterControl.instance.characterTurnList[i])
                && MasterControl.instance.characterTurnList[i].IsAlive())
            {
                result++;
            }
        }

        return result;
    }
}
