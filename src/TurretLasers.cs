/*
 * Inherits all its behaviour from TriggerStandard and adds no members.
 */
using UnityEngine;

public class TurretLasers : TriggerStandard
{
}
