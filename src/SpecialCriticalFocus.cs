/*
 * Reuses all SpecialBladeFocus behaviour and replaces only the localized name and description
 * shown for the power.
 */
using UnityEngine;

public class SpecialCriticalFocus : SpecialBladeFocus 
{
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.CriticalFocus;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.CriticalFocus;
	}
}
