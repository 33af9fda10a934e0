/// <summary>
/// How a weapon fights (set per weapon in its prefab, Weapon.weaponClass).
/// </summary>
public enum WeaponClass
{
	Melee,
	Ranged
}
