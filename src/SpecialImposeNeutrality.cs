/*
 * After a delay, walks the grid and respawns each collectible according to its quadrant. In the
 * first half of rows, left columns become Health and right columns Melee; in the second half, left
 * columns become Ranged and right columns Will. Each changed tile gets an effect, a sound and a
 * short pause. Pickups on every visited tile are destroyed, and isActive is true only during the
 * sweep.
 */
using System;
using System.Collections;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class SpecialImposeNeutrality : SpecialPower
{
	private float TIME_BETWEEN_CHANGES = 0.05f;

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.ImposeNeutrality;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.ImposeNeutrality;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		yield return new WaitForSeconds(1.5f);
		isActive = true;
		GameField gameField = GameField.instance;
		int numCols = gameField.GameFieldCols;
		int numRows = gameField.GameFieldRows;
		for (int i = 0; i < numRows; i++)
		{
			for (int j = 0; j < numCols; j++)
			{
				// fieldElements is indexed [column, row], so looping rows on the outside sweeps
				// the grid row by row.
				FieldElement currFieldElement = gameField.fieldElements[j, i];
				if (currFieldElement == null)
				{
					continue;
				}
				Collectible collectible = currFieldElement.GetCollectible();
				if (collectible)
				{
					Enum.GetValues(typeof(CollectibleType));
					CollectibleType col = CollectibleType.Health;
					// On a 6-by-6 grid, row 1 column 4 becomes Melee and row 3 column 2 becomes
					// Ranged. With an odd size, the middle row or column falls in the second half,
					// because integer division rounds down.
					col = ((i < gameField.GameFieldRows / 2) ? ((j >= gameField.GameFieldCols / 2) ? CollectibleType.Melee : CollectibleType.Health) : ((j >= gameField.GameFieldCols / 2) ? CollectibleType.Will : CollectibleType.Ranged));
					collectible.Spawn(col);
					EnvironmentControl.instance.ShowTileChangeFX(currFieldElement);
					MasterAudio.PlaySound("Tactical Scramble Tile");
					yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
				}
				if (currFieldElement.pickups.Count <= 0)
				{
					continue;
				}
				for (int k = 0; k < currFieldElement.pickups.Count; k++)
				{
					currFieldElement.pickups[k].DestroyMe();
				}
			}
		}
		isActive = false;
	}
}
