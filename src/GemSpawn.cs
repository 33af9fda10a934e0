/// <summary>
/// Serializable data pairing a gem colour with a count; a zero amount counts as empty.
/// </summary>
[System.Serializable]
public class GemSpawn
{
    public Gem.GemColour colour;
    public int amount;

    public bool IsEmpty()
    {
        return (amount == 0);
    }
}


[System.Serializable]
public class GemQuantity
{
    public int quanity;
    public Gem.GemColour gemColour;
}
