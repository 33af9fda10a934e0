/*
 * Declares an empty UITransition subclass that adds nothing to its base.
 */
using UnityEngine;

public class UIWeaponInfoLegacy : UITransition
{
    
}
