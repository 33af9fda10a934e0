/*
 * Empty UITransition subclass; all of its behaviour comes from the base class.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGemCraftingResult : UITransition
{
}
