/// <summary>
/// Perk groups, in the order the perk summary cycles through them.
/// </summary>
public enum PerkCategory
{
	Stats,
	Health,
	Combat,
	Grid
}
