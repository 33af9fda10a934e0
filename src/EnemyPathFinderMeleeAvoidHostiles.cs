using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// Melee mover that switches to fleeing or healing paths when health drops below a threshold or no
/// hostile characters are left.
/// </summary>
public class EnemyPathFinderMeleeAvoidHostiles : EnemyPathFinder
{
    // for our base character, some melee behavior:
    // + path towards the target, weighting paths to STAY away from hostiles (hostiles being non allied, or untrusted allied characters)
    //      if at any point the usesHealthAV variable is TRUE, and our health is low - attempt to move as far away from the threat as possible
    //      picking paths that minimize the number of hostiles in its path?

    // non-markup vars
    [Range(0f, 1f)]
    public float startsAvoidingBelowThisHealth = 1.0f;
    /// <summary>
    /// With false, an enemy with no countable hostile characters left keeps doing plain melee moves.
    /// </summary>
    public bool avoidWhenNoOtherHostilesPresent = false;
    /// <summary>
    /// Overrides both the health threshold and the no-hostiles rule.
    /// </summary>
    public bool alwaysAvoidHostiles = false;

    // function called by the emeny who wants to move
    public override List<FieldElement> GenerateMove()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }


        characterFieldElement = enemyStateControl.characterFieldElement;
        if (!enemyStateControl.persistentStateControl.CanAttack())
        {
            // can't see player, but we CAN see an empty block if we have the vision to do so
            return GenerateMoveTerror();
        }


        // if avoid behavior isn't activated, fall back to melee movement
        int numHostiles = 0;
        // Counts characters that are hostile to this enemy, skipping lieutenants and
        // obstacles.
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; ++i)
        {
            // don't count obstacles, or jackal lieutenants
            if (enemyStateControl.IsHostile(MasterControl.instance.characterTurnList[i]) &&
                !(MasterControl.instance.characterTurnList[i] is JackalLieutenantStateControl) && 
              MasterControl.instance.characterTurnList[i].characterRace != CharacterRace.OBSTACLE)
            {
                ++numHostiles;
            }
        }

        float healthPercent = 0;
        // Zero or negative health leaves the percent at 0, which also avoids dividing by a zero
        // max health.
        if (enemyStateControl.currHealth > 0)
        {
            healthPercent = ((float)enemyStateControl.currHealth / (float)enemyStateControl.currMaxHealth);
        }

        if (!alwaysAvoidHostiles)
        {
            // With the default threshold of 1.0, any damage at all triggers avoidance; e.g. 9 of
            // 10 health gives 0.9, which is below 1.0.
            if (healthPercent >= startsAvoidingBelowThisHealth ||
                !avoidWhenNoOtherHostilesPresent && numHostiles == 0)
            {
                // just do a melee move
                return GenerateMoveMelee();
            }
        }

        // generate paths for movement
        ResetPaths();

        // get all paths from all directions, unless we're already adjacent
        for (int i = 0; i < movementDelegates.Length; ++i)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false, true));
        }

        // if we found a healthy path, take it
        int numHealthy = 0;
        int higherHealthPathId = PathWithHighestHealth(out numHealthy);

        // A healthy path is only taken while damaged; at full health it falls through to fleeing.
        if (numHealthy > 0 && enemyStateControl.currHealth < enemyStateControl.currMaxHealth)
        {
            // Returned without CleanupPathPerSettings, unlike the flee path below.
            return paths[higherHealthPathId];
        }

        // no healthy path (or don't need healing) - move as far away as possible
        int higherScorePathId, lowerScorePathId;
        float higherScoreMeasure, lowerScoreMeasure;
        PathInRelationToPlayer(out higherScorePathId, out higherScoreMeasure, out lowerScorePathId, out lowerScoreMeasure);


        return CleanupPathPerSettings(paths[higherScorePathId]);
    }
}
