/*
 * Adds nothing to TriggerStandard and behaves exactly like it.
 */
using UnityEngine;

public class TriggerDelayed : TriggerStandard
{

}
