using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Picks one of three movement strategies per turn from pathingBehaviour, which SetBehaviour
/// switches at runtime.
/// </summary>
public class EnemyPathfinderKurtz : EnemyPathFinder
{
    public enum KurtzPathingBehavior
    {
        MELEE_ATACK,
        SUPPORT_FRIENDLY,
        COWARD
    }
    public KurtzPathingBehavior pathingBehaviour;   // dynamic to kurtz, switches depending on if shes considered alone or not

    public void SetBehaviour(KurtzPathingBehavior behave)
    {
        pathingBehaviour = behave;
    }

    public override List<FieldElement> GenerateMove()
    {
        // No move at all when movement is blocked, before any strategy runs.
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        // Refreshed every call so the strategies path from the current tile.
        characterFieldElement = enemyStateControl.characterFieldElement;
        if (pathingBehaviour == KurtzPathingBehavior.MELEE_ATACK)
        {
            return GenerateMoveMelee();
        }
        else if (pathingBehaviour == KurtzPathingBehavior.SUPPORT_FRIENDLY)
        {
            return GenerateMoveAdjacentFriendly();
        }
        else if (pathingBehaviour == KurtzPathingBehavior.COWARD)
        {
            return GenerateMoveCoward();
        }

        // Reached only if pathingBehaviour holds a value outside the three listed.
        return base.GenerateMove();  // else call base
    }


    /// <summary>
    /// Flees along the path that scores best against the player; when attack is not possible it
    /// falls back to terror movement instead.
    /// </summary>
    public List<FieldElement> GenerateMoveCoward()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        characterFieldElement = enemyStateControl.characterFieldElement;

        if (!enemyStateControl.persistentStateControl.CanAttack())
        {
            return GenerateMoveTerror();
        }

        // Paths is shared state, so it is cleared before the four direction paths are added.
        ResetPaths();

        // get all paths from all directions, unless we're already adjacent
        for (int i = 0; i < movementDelegates.Length; ++i)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false, true));
        }

        // then evaluate them against relationship to target and return best score
        // for evaluation, we want to know the longest health one the player, so we can move as far away as possible while staying healthy
        int higherHealthPathId, lowerScorePathId;
        float higherScoreMeasure, lowerScoreMeasure;
        // Only the higher-scoring id is used; the lower outputs are required by the signature but
        // ignored.
        PathInRelationToPlayer(out higherHealthPathId, out higherScoreMeasure, out lowerScorePathId, out lowerScoreMeasure);

        return CleanupPathPerSettings(paths[higherHealthPathId]);
    }
}
