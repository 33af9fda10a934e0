/*
 * Melee weapon with no behaviour of its own beyond WeaponMelee.
 */
using UnityEngine;




public class WeaponMeleeMonk : WeaponMelee {

}
