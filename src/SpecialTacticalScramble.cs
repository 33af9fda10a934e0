/*
 * Tactical scramble power: after paying its cost and a pause, it visits every field cell. The
 * visiting order comes from index arrays produced by Utilities.RandomIntArray for rows and
 * columns. Each collectible found is respawned as a random type with a tile FX and sound, and each
 * cell's pickups are destroyed. isActive stays true for the whole walk.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public class SpecialTacticalScramble : SpecialPower
{
    /// <summary>
    /// Pause after each respawned collectible. For example, a board with 30 collectibles takes
    /// about 1.5 s.
    /// </summary>
    private float TIME_BETWEEN_CHANGES = 0.05f;

    public override string GetPowerName()
    {
        return global::I2.Loc.ScriptLocalization.Power_Name.ImposeChaos;
    }

    public override string GetDescription()
    {
        return global::I2.Loc.ScriptLocalization.Power_Desc.ImposeChaos;
    }

    public override string GetRangeString()
    {
        return global::I2.Loc.ScriptLocalization.Power.UnlimitedRange;
    }

    public override IEnumerator CharacterPowerActivated()
    {
        PayCost();

        yield return new WaitForSeconds(1.5f);


        isActive = true;


        GameField gameField = GameField.instance;

        int numCols = gameField.GameFieldCols;
        int numRows = gameField.GameFieldRows;


        int[] randCols = Utilities.RandomIntArray(numCols);
        int[] randRows = Utilities.RandomIntArray(numRows);


        for (int r = 0; r < numRows; r++)
        {
            for (int c = 0; c < numCols; c++)
            {
                // The arrays act as index maps, so their entries must be valid column and row
                // indices.
                FieldElement currFieldElement = gameField.fieldElements[randCols[c], randRows[r]];


                Collectible collectible;

                // Null cells are skipped entirely.
                if (currFieldElement != null)
                {
                    collectible = currFieldElement.GetCollectible();

                    if (collectible)
                    {
                        Array types = Enum.GetValues(typeof(CollectibleType));

                        // Integer Random.Range excludes its max, so indices run from 0 to
                        // types.Length - 2. For example, five types yield 0 to 3.
                        CollectibleType randType = (CollectibleType)types.GetValue(UnityEngine.Random.Range(0, types.Length - 1));

                        collectible.Spawn(randType, 0);

                        EnvironmentControl.instance.ShowTileChangeFX(currFieldElement);

                        MasterAudio.PlaySound("Tactical Scramble Tile");

                        yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
                    }

                    // Pickups are destroyed whether or not the cell held a collectible.
                    if (currFieldElement.pickups.Count > 0)
                    {
                        for (int i = 0; i < currFieldElement.pickups.Count; i++)
                        {
                            currFieldElement.pickups[i].DestroyMe();
                        }
                    }
                }

            }


        }


        isActive = false;
    }




}
