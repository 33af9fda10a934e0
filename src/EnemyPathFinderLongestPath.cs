using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Always walks the longest available path, unless movement or attack is blocked.
/// </summary>
public class EnemyPathFinderLongestPath : EnemyPathFinder
{
    // function called by the emeny who wants to move
    public override List<FieldElement> GenerateMove()
    {
        // Set before the checks so terror movement also sees the current tile.
        characterFieldElement = enemyStateControl.characterFieldElement;
        if (!enemyStateControl.persistentStateControl.CanMove())
        {
            return new List<FieldElement>();
        }
        if (!enemyStateControl.persistentStateControl.CanAttack())
        {
            // can't see player, but we CAN see an empty block if we have the vision to do so
            return GenerateMoveTerror();
        }

        characterFieldElement = enemyStateControl.characterFieldElement;

        return GenerateMoveLongest();
    }
}
