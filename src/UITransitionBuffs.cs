/*
 * An empty UITransition subclass whose behaviour comes entirely from its base class.
 */
using UnityEngine;

public class UITransitionBuffs : UITransition
{
}
