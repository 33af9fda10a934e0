/*
 * Builds a melee enemy's path. With at least two cells, the first cell and every cell holding a
 * collectible are forced to drop Nitrium once, then the first cell is removed; shorter paths are
 * cleared.
 */
using UnityEngine;

public class ZombieMeleeStateControl : EnemyStateControl
{
    protected override void CreateMovementPath()
    {
        movementPath = enemyPathFinder.GenerateMove();

        if (movementPath.Count >= 2)
        {
            for (int i = 0; i < movementPath.Count; i++)
            {
                if (movementPath[i].GetCollectible() || (i == 0))
                {
                    movementPath[i].ForceCollectibleSpawnType(CollectibleType.Nitrium, FieldElement.ForceCollectible.Once);
                }
            }

            movementPath.RemoveAt(0);
        }
        else
        {
            movementPath.Clear();
        }
    }
}
