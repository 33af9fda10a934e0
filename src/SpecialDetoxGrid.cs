/*
 * Implements a power that turns every Nitrium tile on the grid into another random tile type.
 * IsReady adds the requirement that at least one Nitrium tile exists, which GridHasNitriumTiles
 * checks. CharacterPowerActivated pays the cost up front, plays the activation FX, then walks the
 * grid replacing tiles one at a time with a short delay after each.
 */
using UnityEngine;
using System.Collections;

public class SpecialDetoxGrid : SpecialPower
{
	public TriggerStandard activateFX;
	
	private const float TIME_BETWEEN_CHANGES = 0.05f;
	
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.DetoxEnvironment;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.DetoxEnvironment;
	}
	
	public override bool IsReady()
	{
		if (base.IsReady() && GridHasNitriumTiles()) {
			return true;
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns at the first Nitrium collectible found; empty cells and cells without a collectible
	/// are skipped.
	/// </summary>
	private bool GridHasNitriumTiles() {
		GameField gameField = GameField.instance;
		int numCols = gameField.GameFieldCols;
		int numRows = gameField.GameFieldRows;
		for (int row=0; row < numRows; row++) {
			for (int col=0; col < numCols; col++) {
				FieldElement fieldElement = gameField.fieldElements[col, row];
				if (fieldElement != null) {
					Collectible collectible = fieldElement.GetCollectible();
					if (collectible && collectible.type == CollectibleType.Nitrium) {
						return true;
					}
				}
			}
		}
		
		return false;
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		// deduct power points
		PayCost();
		
		// The FX is optional; PayCost above has already run, before the 1.5 s activation delay.
		if (activateFX) {
			activateFX.transform.position = characterStateController.characterModelRef.transform.position;
			activateFX.Activate();
		}
		
		yield return new WaitForSeconds(1.5f);
		
		HideUI(true);
		
		// replace every nitrium tile with a random other type
		GameField gameField = GameField.instance;
		int numCols = gameField.GameFieldCols;
		int numRows = gameField.GameFieldRows;
		// Row-major walk in which each replaced tile adds TIME_BETWEEN_CHANGES, so 6 Nitrium tiles
		// add 0.3 s before the final 2 s wait.
		for (int row=0; row < numRows; row++) {
			for (int col=0; col < numCols; col++) {
				FieldElement fieldElement = gameField.fieldElements[col, row];
				if (fieldElement != null) {
					Collectible collectible = fieldElement.GetCollectible();
					if (collectible && collectible.type == CollectibleType.Nitrium) {
						System.Array types = System.Enum.GetValues(typeof(CollectibleType));
						// The exclusive upper bound of Length - 1 leaves out Ace, the last value, as
						// the other re-rolls do; Nitrium itself is rolled again.
						CollectibleType newType;
						do {
							newType = (CollectibleType)types.GetValue(Random.Range(0, types.Length - 1));
						} while (newType == CollectibleType.Nitrium);
						collectible.Spawn(newType, 0f);
						EnvironmentControl.instance.ShowTileChangeFX(fieldElement);
						DarkTonic.MasterAudio.MasterAudio.PlaySound("Tactical Scramble Tile");
						
						yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
					}
				}
			}
		}
		
		yield return new WaitForSeconds(2f);
		
		ShowUI();
	}
	
}
