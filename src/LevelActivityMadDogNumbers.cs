/*
 * Keeps the MadDog collectible board in step with the rounds. From the second round on, the check
 * passes once every turn-list character is in its End phase. The activity then removes Nitrium
 * pickups, respawns collectibles and switches the board to the next pattern.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityMadDogNumbers : LevelActivity
{
    public CollectibleSwitcher collectibleSwitcher;

	/// <summary>
	/// Starts at -1 so the first update shows pattern 0.
	/// </summary>
	int currentRound = -1;

	public override bool CheckMidLevelActivation()
	{
		if ( MasterControl.instance.roundCount > 0 )
		{
			bool allCharactersOut = true;
			for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
			{
				// An empty turn list also counts as all characters out.
				if ( MasterControl.instance.characterTurnList[i].currTurnPhase != CharacterStateControl.TurnPhase.End )

				{
					allCharactersOut = false;
				}
			}

			return allCharactersOut;
		}
		return false;
	}

	public override IEnumerator StartActivity()
    {
        //=============== Update Board
        ClearNitriumFromBoard();

        yield return new WaitForSeconds(0.5f);

        UpdateBoardWithRoundNumber();

        yield return new WaitForSeconds(0.5f);
    }


    public void UpdateBoardWithRoundNumber()
    {
		// The pattern shown is the stored value plus one, and the stored value is then resynced to
		// roundCount. Example: with roundCount 3 at the call, the next call shows pattern 4.
		currentRound++;

        collectibleSwitcher.SwitchBoardToPattern(currentRound);

		currentRound = MasterControl.instance.roundCount;
	}


    public void ClearNitriumFromBoard()
    {
        //=============== Remove any existing Nitrium pickups from the board
        for (int col = 0; col < GameField.instance.GameFieldCols; col++)
        {
            for (int row = 0; row < GameField.instance.GameFieldRows; row++)
            {
                FieldElement tile = GameField.instance.GetElement(col, row);

                if (tile)
                {
                    Collectible col1 = tile.GetCollectible();
                    if (col1)
                    {
                        if ( col1.type == CollectibleType.Nitrium )
                        {
                            // Only Nitrium pickups are removed from their tiles; other collectible
                            // types are left in place.
                            tile.RemoveObject();
                            col1.PickedUp();
                        }
                    }
                }
            }
        }

        // Respawning runs once, after the whole grid has been cleared.
        CollectibleControl.instance.RespawnCollectibles();
    }
}
