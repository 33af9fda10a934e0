/*
 * Returns the localized display name for each of the four character stats from the I2 localization
 * terms; any other value gives an empty string.
 */
using I2.Loc;

/// <summary>
/// Localized stat names.
/// </summary>
public static class CharacterStat_Text
{
	public static string GetStatName(CharacterStat stat)
	{
		switch (stat)
		{
			case CharacterStat.Strength: return ScriptLocalization.Stats.Strength;
			case CharacterStat.Agility: return ScriptLocalization.Stats.Agility;
			case CharacterStat.Vitality: return ScriptLocalization.Stats.Vitality;
			case CharacterStat.Willpower: return ScriptLocalization.Stats.Will;
			default: return "";
		}
	}
}
