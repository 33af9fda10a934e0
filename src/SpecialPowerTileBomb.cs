/*
 * Turns the collectibles on and around a centre tile into one chosen collectible type, one tile at
 * a time, with a short pause after each change. The public coroutine overload takes any centre
 * element. The parameterless override centres it on the character's own element and waits until it
 * finishes. isActive stays true for the whole conversion.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using DarkTonic.MasterAudio;

public class SpecialPowerTileBomb : SpecialPower 
{
	public CollectibleType tileType;
	
	private const float TIME_BETWEEN_CHANGES = 0.2f;
	
	public override string GetPowerName()
	{
		switch(tileType)
		{
			case CollectibleType.Health: 			return I2.Loc.ScriptLocalization.Power_Name.VitalityRush;
			case CollectibleType.Melee: 			return I2.Loc.ScriptLocalization.Power_Name.StrengthRush;
			case CollectibleType.Ranged: 			return I2.Loc.ScriptLocalization.Power_Name.AgilityRush;
			case CollectibleType.Will: 				return I2.Loc.ScriptLocalization.Power_Name.WillRush;
		}
		
		return "UNHANDLED SPECIAL";	
	}
	
	public override string GetDescription()
	{
		switch(tileType)
		{
			case CollectibleType.Health: 			return I2.Loc.ScriptLocalization.Power_Desc.VitalityRush;
			case CollectibleType.Melee: 			return I2.Loc.ScriptLocalization.Power_Desc.StrengthRush;
			case CollectibleType.Ranged: 			return I2.Loc.ScriptLocalization.Power_Desc.AgilityRush;
			case CollectibleType.Will: 				return I2.Loc.ScriptLocalization.Power_Desc.WillRush;
		}
		
		return "UNHANDLED SPECIAL";	
	}
	
	public override string GetRangeString()
	{
		return FormatRangeString(1);
	}
	
	public override IEnumerator CharacterPowerActivated()
	{
		yield return StartCoroutine(CharacterPowerActivated(characterStateController.characterFieldElement));
	}
	
	/// <summary>
	/// The cost is paid before any tile changes, and the work list comes from GetCustomGridAsList
	/// with a size of 1.
	/// </summary>
	public IEnumerator CharacterPowerActivated(FieldElement characterFieldElement)
	{
		PayCost();	
		isActive = true;
		
		GameField gameField = GameField.instance;
		
		List<FieldElement> fieldElementsToChange = gameField.GetCustomGridAsList(characterFieldElement, 1);
		// Starts at zero so the first element is handled on the first frame.
		float stateTimer = 0.0f;
		
		while(fieldElementsToChange != null && fieldElementsToChange.Count >0)
		{
			stateTimer -= Time.deltaTime;
			
			if(stateTimer <= 0.0f)
			{
				// Process first element;
				if(fieldElementsToChange[0])
				{
					// Change this element into a bombed version
					FieldElementObject fieldElementObject = fieldElementsToChange[0].GetObject();
					
					if(fieldElementObject)
					{
						if (fieldElementObject is Collectible)
						{
							(fieldElementObject as Collectible).Spawn(tileType);
							EnvironmentControl.instance.ShowTileChangeFX(fieldElementsToChange[0]);
							// The pause is set only after an actual change, so null elements and
							// elements without a collectible are removed on consecutive frames
							// without waiting.
							stateTimer = TIME_BETWEEN_CHANGES;
							MasterAudio.PlaySound("FlipTile");
						}
					}				
				}
				
				// The head element is removed whether or not it changed, so each handled step
				// shrinks the list until the loop ends.
				fieldElementsToChange.RemoveAt(0);
			}
			
			yield return 0;
		}
		
		isActive = false;
	}
}
