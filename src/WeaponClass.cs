// How a weapon fights (set per weapon in its prefab, Weapon.weaponClass).
public enum WeaponClass
{
	Melee,
	Ranged
}
