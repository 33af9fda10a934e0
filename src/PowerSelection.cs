/*
 * Holds one chosen power name per category and looks it up by special-power type. A type with no
 * matching field gets an empty string.
 */
using UnityEngine;

[System.Serializable]
public class PowerSelection
{
	public string melee;
	public string ranged;
	public string heart;
	public string will;
	public string justice;
	
	public string GetPower(SpecialPower.SpecialType t)
	{
		if (t == SpecialPower.SpecialType.Melee)
			return melee;
		else if (t == SpecialPower.SpecialType.Ranged)
			return ranged;
		else if (t == SpecialPower.SpecialType.Health)
			return heart;
		else if (t == SpecialPower.SpecialType.Will)
			return will;
		else if (t == SpecialPower.SpecialType.Justice)
			return justice;
		
		return "";
	}
	
	
	/// <summary>
	/// Only melee, ranged, heart and will must be non-empty; justice is not checked.
	/// </summary>
	public bool allCategoriesFilled
	{
		get
		{
			if (string.IsNullOrEmpty (melee))
				return false;
			
			if (string.IsNullOrEmpty (ranged))
				return false;
			
			if (string.IsNullOrEmpty (heart))
				return false;
			
			if (string.IsNullOrEmpty (will))
				return false;
			
			return true;
		}
	}
}
