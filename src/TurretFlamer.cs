/*
 * Turret variant that only adds a reference to a flame effect trigger.
 */
using UnityEngine;

public class TurretFlamer:Turret
{
	public TriggerStandard flameFX;
}
