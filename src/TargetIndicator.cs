/*
 * Declares a subclass of TriggerStandard that adds no members and keeps all of its behaviour.
 */
using UnityEngine;

public class TargetIndicator : TriggerStandard
{
   
}
