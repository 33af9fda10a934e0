// Perk groups, in the order the perk summary cycles through them.
public enum PerkCategory
{
	Stats,
	Health,
	Combat,
	Grid
}
