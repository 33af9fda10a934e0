using I2.Loc;

/// <summary>
/// Gem kinds. Unknown is "not set yet"; Any is a wildcard entry in saved gem lists.
/// </summary>
public static class Gem
{
	public enum GemColour
	{
		Unknown,
		Clear,
		White,
		Red,
		Orange,
		Yellow,
		Green,
		Blue,
		Purple,
		Grey,
		Black,
		Any
	}

	public enum GemSize
	{
		Unknown,
		Chip,
		Shard,
		Crystal,
		Any
	}

	// Which side of a weapon a gem sits on.
	public enum GemMode
	{
		Inactive,
		Offensive,
		Defensive
	}

	// Colours without a term of their own read as their enum name.
	public static string GetLocalizedColour(GemColour colour)
	{
		switch (colour)
		{
			case GemColour.White: return ScriptLocalization.Gem_Colour.White;
			case GemColour.Red: return ScriptLocalization.Gem_Colour.Red;
			case GemColour.Orange: return ScriptLocalization.Gem_Colour.Orange;
			case GemColour.Yellow: return ScriptLocalization.Gem_Colour.Yellow;
			case GemColour.Green: return ScriptLocalization.Gem_Colour.Green;
			case GemColour.Blue: return ScriptLocalization.Gem_Colour.Blue;
			case GemColour.Purple: return ScriptLocalization.Gem_Colour.Purple;
			case GemColour.Black: return ScriptLocalization.Gem_Colour.Black;
			default: return colour.ToString();
		}
	}
}
