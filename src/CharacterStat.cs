/// <summary>
/// A character's four stats; None means "no stat required" (Weapon.requiredStatType).
/// </summary>
public enum CharacterStat
{
	None,
	Strength,
	Agility,
	Vitality,
	Willpower
}
