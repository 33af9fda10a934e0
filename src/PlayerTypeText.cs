using I2.Loc;

/// <summary>
/// Localized names of the playable characters.
/// </summary>
public static class PlayerTypeText
{
	public static string GetPlayerName(PlayerType type)
	{
		switch (type)
		{
			case PlayerType.Rose: return ScriptLocalization.CharacterName.Rose;
			case PlayerType.Wolf: return ScriptLocalization.CharacterName.Wolf;
			case PlayerType.Seven: return ScriptLocalization.CharacterName.Seven;
			case PlayerType.Doc: return ScriptLocalization.CharacterName.Doc;
			case PlayerType.Servitor: return ScriptLocalization.CharacterName.Servitor;
			case PlayerType.Prime: return ScriptLocalization.CharacterName.Prime;
			default: return "";
		}
	}

	// The possessive form ("Rose's") lives under the irregular keys Roses, Wolfs, Sevens and Docs;
	// characters without such a key use their name.
	public static string GetPlayerNamePossessive(PlayerType type)
	{
		switch (type)
		{
			case PlayerType.Rose: return ScriptLocalization.CharacterName.Roses;
			case PlayerType.Wolf: return ScriptLocalization.CharacterName.Wolfs;
			case PlayerType.Seven: return ScriptLocalization.CharacterName.Sevens;
			case PlayerType.Doc: return ScriptLocalization.CharacterName.Docs;
			default: return GetPlayerName(type);
		}
	}
}
