/// <summary>
/// Tile collectibles. Level files name them (Enum.Parse). The random re-rolls pick from
/// Enum.GetValues with an exclusive upper bound of Length - 1, so Ace, the last value, is never
/// rolled while Nitrium can be.
/// </summary>
public enum CollectibleType
{
	Health,
	Melee,
	Ranged,
	Will,
	Nitrium,
	Ace
}
