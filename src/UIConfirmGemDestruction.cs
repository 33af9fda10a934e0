/*
 * Declares a confirmation transition with no behaviour beyond what UITransition provides.
 */
using UnityEngine;

public class UIConfirmGemDestruction : UITransition
{
}
