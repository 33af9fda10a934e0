/// <summary>
/// One gem: colour, size and how many uses it has left. Saved as JSON in the gem inventory.
/// </summary>
[System.Serializable]
public class GemInfo
{
	public Gem.GemColour gemColour;
	public Gem.GemSize gemSize;
	public int currDurability;
	public int maxDurability;

	// Same content, field by field.
	public bool Compare(GemInfo other)
	{
		return other != null && gemColour == other.gemColour && gemSize == other.gemSize
			&& currDurability == other.currDurability && maxDurability == other.maxDurability;
	}
}
