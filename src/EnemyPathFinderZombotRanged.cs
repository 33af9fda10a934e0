using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Ranged zombot mover: hunters and ghost flamers line up with the player, others keep their
/// current direction.
/// </summary>
public class EnemyPathFinderZombotRanged : EnemyPathFinder
{
    // function called by the emeny who wants to move
    public override List<FieldElement> GenerateMove()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }
        characterFieldElement = enemyStateControl.characterFieldElement;
        if (enemyStateControl.persistentStateControl.CanAttack())
        {
            if (enemyStateControl is ZombotRangedAdvancedStateControl)
            {
                if ((enemyStateControl as ZombotRangedAdvancedStateControl).isHunting)
                {
                    return GenerateMoveOrthoPlayer();
                }
                else
                {
                    return GenerateMoveCurrentDirection();
                }
            }
            else if (enemyStateControl is EnemyGhostFlamerStateControl)
            {
                return GenerateMoveOrthoPlayer();
            }
            else
            {
                return GenerateMoveCurrentDirection();
            }
        }
        else
        {
            return GenerateMoveTerror();
        }
    }

    /// <summary>
    /// Like the ortho-or-diagonal mover, but only exact row or column alignment marks a step.
    /// </summary>
    public List<FieldElement> GenerateMoveOrthoPlayer()
    {
        // determine which of these possible paths has a row or column that is the same as the player
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        ResetPaths();

        // get all paths from all directions, unless we're already adjacent
        for (int i = 0; i < movementDelegates.Length; ++i)
        {
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], true, true));
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false, true));
        }

        // if the row is messed up, why not just go orthogonal
        CharacterStateControl targetChar = null;

        int higherScorePathId = -1;
        float higherScoreMeasure = 0;

        for (int i = paths.Count - 1; i > -1; --i)
        {
            List<FieldElement> currPath = paths[i];

            // Get the CLOSEST element instead
            int closestObjectId = -1;

            float closestDist = -1;

            for (int j = currPath.Count - 1; j > -1; --j)
            {
                float targetDist;
                targetChar = enemyStateControl.characterVision.ClosestHostileInRange(out targetDist, currPath[j]);
                if (targetChar && targetDist > closestDist)
                {
                    // new index location, we finnaly got somthin!
                    closestDist = targetDist;

                    int targetRow = targetChar.characterFieldElement.FieldElementRow;
                    int targetCol = targetChar.characterFieldElement.FieldElementCol;

                    // attempt to orthogonally align with the player, or at least go diagnol

                    // part of path has same row, or part of path has same column as target
                    // straight shot to target
                    if (currPath[j].FieldElementRow == targetRow || currPath[j].FieldElementCol == targetCol)
                    {
                        closestObjectId = j;
                    }
                }
            }

            // see if we can chop this path down (by making it alot shorter)
            if (closestObjectId > 0 && closestObjectId < currPath.Count - 1 && currPath.Count > 1)
            {

                // erase everything after the closest obj
                int deleteNum = currPath.Count - closestObjectId;
                // Removes everything after the aligned step, keeping it as the new end.
                currPath.RemoveRange(closestObjectId + 1, deleteNum - 1);
                paths[i] = currPath;

                // evaluate changes for new scores
                float finalDist;
                targetChar = enemyStateControl.characterVision.ClosestHostileInRange(out finalDist, currPath[currPath.Count - 1]);
                if (targetChar)
                {
                    if (finalDist > higherScoreMeasure || higherScorePathId == -1)
                    {
                        higherScorePathId = i;
                        higherScoreMeasure = finalDist;
                    }
                }
            }
        }

        // if found path is fiull, return it
        if (higherScorePathId > -1)
        {
            return CleanupPathPerSettings(paths[higherScorePathId]);
        }

        // otherwise, just return the longest path
        return GetLongestPathFromList();
    }
}
