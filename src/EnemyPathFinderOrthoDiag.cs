using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Moves to a tile sharing a row, column or diagonal with the closest hostile it can see, then
/// trims the path there.
/// </summary>
public class EnemyPathFinderOrthoDiag : EnemyPathFinder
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
            return GenerateMoveOrthoOrDiagToPlayer();
        }

        // otherwise, we can't attack, so generate terror movement
        return GenerateMoveTerror();
    }

    public List<FieldElement> GenerateMoveOrthoOrDiagToPlayer()
    {
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }

        ResetPaths();

        // get all paths from all directions, unless we're already adjacent
        for (int i = 0; i < movementDelegates.Length; ++i)
        {
            // Two candidates per direction, one with the first flag true and one false, so paths
            // holds twice as many entries as movementDelegates.
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], true, true));
            paths.Add(GenerateBestPathFromDirection(movementDelegates[i], false, true));
        }

        // choose which is on an orthogonal line with us
        // determine which of these possible paths has a row or column that is the same as the player

        // if the row is messed up, why not just go orthogonal
        CharacterStateControl targetChar = null;

        int higherScorePathId = -1;
        float higherScoreMeasure = 0;

        // For each path, remembers the step where the hostile distance is largest and the step is
        // aligned with the target.
        for (int i = paths.Count - 1; i > -1; --i)
        {
            List<FieldElement> currPath = paths[i];

            // Get the CLOSEST element instead
            int closestObjectId = -1;

            // Starts at -1 so the first seen hostile always counts, even at distance 0.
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
                    // otherwise, as close to diagnals as possible
                    else if (Utilities.IsDiagonal(new Vector2((float)targetChar.characterFieldElement.FieldElementRow,
                        (float)targetChar.characterFieldElement.FieldElementCol),
                        new Vector2((float)currPath[j].FieldElementRow, (float)currPath[j].FieldElementCol)))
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
                // Keeps steps 0..closestObjectId; e.g. Count 6 and id 2 removes 3 steps from index
                // 3, leaving 3.
                currPath.RemoveRange(closestObjectId + 1, deleteNum - 1);
                paths[i] = currPath;

                // evaluate changes for new scores
                float finalDist;
                targetChar = enemyStateControl.characterVision.ClosestHostileInRange(out finalDist, currPath[currPath.Count - 1]);
                if (targetChar)
                {
                    // Prefers the trimmed path whose end is farthest from the closest hostile.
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
            // Only trimmed paths can win; if none was trimmed, the longest path is used.
            return CleanupPathPerSettings(paths[higherScorePathId]);
        }

        // otherwise, just return the longest path
        return GetLongestPathFromList();
    }
}
