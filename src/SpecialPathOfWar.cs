/*
 * Sweeps the whole game field once and flips every collectible tile of one type into its paired
 * type. It pauses between flips so each change shows with its effect and sound. The pairs are
 * Health with Melee and Ranged with Will. tileType names the type that tiles become, and it also
 * picks the localized name and description. isActive stays true for the whole sweep.
 */
using System.Collections;

using UnityEngine;

public class SpecialPathOfWar : SpecialPower {
	/// <summary>
	/// The pause after each flip; a sweep that changes 10 tiles takes 2 seconds.
	/// </summary>
	private const float TIME_BETWEEN_CHANGES = 0.2f;
	public CollectibleType tileType;
	
	//COMMON STRINGS
	//Use these properties to localize description strings
	public override string GetPowerName(){
		switch (tileType) {
		case CollectibleType.Health:
			return I2.Loc.ScriptLocalization.Power_Name.PathOfPeace;
		case CollectibleType.Melee:
			return I2.Loc.ScriptLocalization.Power_Name.PathOfWar;
		case CollectibleType.Ranged:
			return I2.Loc.ScriptLocalization.Power_Name.PathOfAction;
		case CollectibleType.Will:
			return I2.Loc.ScriptLocalization.Power_Name.PathOfThought;
		default:
			return "UNHANDLED SPECIAL";
		}
	}
	
	public override string GetDescription(){
		switch (tileType) {
		case CollectibleType.Health:
			return I2.Loc.ScriptLocalization.Power_Desc.PathOfPeace;
		case CollectibleType.Melee:
			return I2.Loc.ScriptLocalization.Power_Desc.PathOfWar;
		case CollectibleType.Ranged:
			return I2.Loc.ScriptLocalization.Power_Desc.PathOfAction;
		case CollectibleType.Will:
			return I2.Loc.ScriptLocalization.Power_Desc.PathOfThought;
		default:
			return "UNHANDLED SPECIAL";
		}
	}
	
	public override string GetRangeString() {
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
	//---------------------------------------

	public override IEnumerator CharacterPowerActivated(){
		//Invoked on character when it activates power
		//CALL THIS to charge the characters power cost and update things before power begins
		PayCost();
		isActive = true;

		GameField gameField = GameField.instance;
		int numCols = gameField.GameFieldCols;
		int numRows = gameField.GameFieldRows;

		// Scans row by row, with columns inside each row. The array is indexed [column, row], and
		// cells that are empty or hold no collectible are skipped.
		for(int r = 0; r < numRows; r++){
			for(int c = 0; c < numCols; c++){
				FieldElement f = gameField.fieldElements[c,r];
				if (f != null){
					Collectible col = f.GetCollectible();
					if (col){
						if (ChangeCollectible(col.type)){
							col.Spawn(GetCounterPart(col.type), 0);
							EnvironmentControl.instance.ShowTileChangeFX(f);
							DarkTonic.MasterAudio.MasterAudio.PlaySound("FlipTile");
							yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
						}
					}
				}
			}
		}

		isActive = false;

	}

	/// <summary>
	/// Returns true only for the partner of tileType, e.g. a Health power turns only Melee tiles. A
	/// tileType outside the four paired types changes nothing.
	/// </summary>
	private bool ChangeCollectible(CollectibleType type) {
		if (tileType == CollectibleType.Health) {
			return type == CollectibleType.Melee;
		} else if (tileType == CollectibleType.Melee) {
			return type == CollectibleType.Health;
		} else if (tileType == CollectibleType.Ranged) {
			return type == CollectibleType.Will;
		} else {
			return tileType == CollectibleType.Will && type == CollectibleType.Ranged;
		}
	}

	/// <summary>
	/// Swaps within each pair. The final fallback is not reached from the sweep, because
	/// ChangeCollectible only lets paired types through.
	/// </summary>
	private CollectibleType GetCounterPart(CollectibleType type) {

		if (type == CollectibleType.Health) {
			return CollectibleType.Melee;
		} else if (type == CollectibleType.Melee) {
			return CollectibleType.Health;
		} else if (type == CollectibleType.Ranged) {
			return CollectibleType.Will;
		} else if (type == CollectibleType.Will) {
			return CollectibleType.Ranged;
		} else {
			return CollectibleType.Health;
		}
	}

}
