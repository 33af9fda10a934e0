/// <summary>
/// Melee weapon with no behaviour of its own beyond WeaponMelee.
/// </summary>
public class WeaponGhostHammer : WeaponMelee {

}
