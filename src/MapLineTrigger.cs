/*
 * Declares a TriggerStandard subclass with no members, so it behaves just like its base.
 */
using UnityEngine;

public class MapLineTrigger : TriggerStandard 
{
}
