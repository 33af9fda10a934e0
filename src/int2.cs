/// <summary>
/// A pair of ints (grid offsets, path lookup keys); compares by value.
/// </summary>
[System.Serializable]
public struct int2 : System.IEquatable<int2>
{
	public int x;
	public int y;

	public int2(int x, int y)
	{
		this.x = x;
		this.y = y;
	}

	public bool Equals(int2 o)
	{
		return x == o.x && y == o.y;
	}

	public override bool Equals(object o)
	{
		return o is int2 && Equals((int2)o);
	}

	public override int GetHashCode()
	{
		return x * 397 ^ y;
	}

	public override string ToString()
	{
		return "(" + x + ", " + y + ")";
	}
}
