/*
 * Finds the longest straight line from the enemy's tile that runs across collectible tiles and
 * ends on a hostile character. One line is traced per movement delegate. Each line starts with the
 * enemy's own tile, grows through tiles with collectibles, and stops at the first character (which
 * it includes), an invalid position or an empty tile. Lines ending on a hostile compete, and the
 * longest wins.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZealotBladePathFinder : EnemyPathFinder
{
    public List<FieldElement> CreateDirectPathToFurthestEnemy()
    {
        // Refreshed before tracing, since the line builder starts from this field.
        characterFieldElement = enemyStateControl.characterFieldElement;
        ResetPaths();

        bool characterOnFire = enemyStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire) || enemyStateControl.characterFieldElement.IsOnFire();

        // Draw paths to possible directions
        for (int i = 0; i < movementDelegates.Length; i++)
        {
            paths.Add(GenerateStraightLineToHostile(movementDelegates[i], characterOnFire));
        }

        // Now decide what is the most favorable path to take
        int furthestDistance = 0;
        int furthestDistanceExists = -1;
        for (int i = 0; i < paths.Count; i++)
        {
            var object2Encounter = paths[i][paths[i].Count - 1].GetCharacter();
            if (object2Encounter && enemyStateControl.IsHostile(object2Encounter.characterStateControl))
            {
                // Strict comparison keeps the earlier delegate on ties, so lengths 4 and 4 pick
                // the first. The result is null when no line ends on a hostile.
                if (furthestDistanceExists == -1 || furthestDistance < paths[i].Count) // if path is longer
                {
                    furthestDistanceExists = i;
                    furthestDistance = paths[i].Count;
                }
            }
        }

        // Apply the chosen path
        if (furthestDistanceExists != -1)
        {
            return paths[furthestDistanceExists];
        }

		return null;
    }

    private List<FieldElement> GenerateStraightLineToHostile(MoveOneStep movementDelegate, bool characterOnFire)
    {
        List<FieldElement> paths = new List<FieldElement>();

        paths.Add(characterFieldElement);
        int testCol = characterFieldElement.FieldElementCol;
        int testRow = characterFieldElement.FieldElementRow;

        Character characterRef = null;
        Collectible collectibleRef = null;

        int newCol, newRow;
        movementDelegate(testCol, testRow, out newCol, out newRow);

        bool positionIsValid = isValidPos(newCol, newRow, paths, out characterRef, out collectibleRef, characterOnFire);

        // Caps the steps so the walk stops even if positions keep proving valid.
        int maxAttempts = 1000;
        while (positionIsValid)
        {
            maxAttempts--;
            if (maxAttempts <= 0)
            {
                Debug.LogWarning("Over " + 1000 + " moves made through grid without finding complete path.. What's happened?");
                return paths;
            }

            // The first step is validated both before the loop and here again; this result
            // decides.
            positionIsValid = isValidPos(newCol, newRow, paths, out characterRef, out collectibleRef, characterOnFire);
            if (!positionIsValid)
            {
                return paths;
            }

            if (characterRef)
            {
                paths.Add(gameFieldRef.fieldElements[newCol, newRow]);
                return paths;
            }
            else if (collectibleRef)
            {
                paths.Add(gameFieldRef.fieldElements[newCol, newRow]);
                testCol = newCol;
                testRow = newRow;
                movementDelegate(testCol, testRow, out newCol, out newRow);
            }
            else
            {
                // The line ends without a character at its end, so the caller passes it over.
                return paths;   // An empty tile was found - not finding a possible hostile target
            }
        }
        return paths;
    }
}
