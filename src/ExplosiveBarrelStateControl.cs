/*
 * Barrel that, once killed, waits half a second and respawns collectibles as Nitrium around its
 * tile. nitriumBlastRadius sets the reach: a negative value skips this, 0 changes only the
 * barrel's own tile, and a larger value changes each tile in the grid of that radius returned by
 * GameField.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ExplosiveBarrelStateControl : DestructibleBarrierStateControl
{
    public int nitriumBlastRadius = 1;

    public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
    {
        base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);

        // The base kill runs first, so the routine only starts after the barrel has been killed.
        if (nitriumBlastRadius >= 0)
            StartCoroutine(DeathRoutine());
    }

    private IEnumerator DeathRoutine()
    {
        yield return new WaitForSeconds(0.5f);

        if (nitriumBlastRadius == 0)
        {
            FieldElement fieldToCheck = characterFieldElement;
            Collectible itemCollectible = fieldToCheck.GetCollectible();
            if (itemCollectible)
            {
                itemCollectible.Spawn(CollectibleType.Nitrium, 0);
                EnvironmentControl.instance.ShowTileChangeFX(fieldToCheck);
            }
        }
        else
        {
            // Null grid entries are skipped, tiles without a collectible are left unchanged, and
            // each changed tile shows the tile change effect.
            List<FieldElement> surroundElements = GameField.instance.GetCustomGridAsList(characterFieldElement, nitriumBlastRadius);
            for (int i = 0; i < surroundElements.Count; i++)
            {
                if (surroundElements[i] != null)
                {
                    Collectible itemCollectible = surroundElements[i].GetCollectible();
                    if (itemCollectible)
                    {
                        System.Array values = System.Enum.GetValues(typeof(CollectibleType));
                        CollectibleType newItemType = (CollectibleType)values.GetValue(UnityEngine.Random.Range(0, values.Length - 1));
                        itemCollectible.Spawn(CollectibleType.Nitrium, 0);
                        EnvironmentControl.instance.ShowTileChangeFX(surroundElements[i]);
                    }
                }
            }
        }

        yield return null;

    }
}
