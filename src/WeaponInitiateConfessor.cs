/*
 * Ranged weapon with no behaviour of its own beyond WeaponRanged.
 */
using UnityEngine;




public class WeaponInitiateConfessor : WeaponRanged {

}
