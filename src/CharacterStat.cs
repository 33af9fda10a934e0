// A character's four stats; None means "no stat required" (Weapon.requiredStatType).
public enum CharacterStat
{
	None,
	Strength,
	Agility,
	Vitality,
	Willpower
}
