/*
 * A bleed attack that only supplies its own localized name, description and damage text; all
 * behaviour comes from SpecialBleedAttack.
 */
using I2.Loc;

public class SpecialKnifeHand : SpecialBleedAttack
{
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.KnifeHand;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.KnifeHand;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.AttackPlusStrength;
	}
}
