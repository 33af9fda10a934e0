/*
 * Melee zombie whose optional ambient effect turns on after the base spawn and off before the base
 * death handling.
 */
using UnityEngine;

public class ZombieMelee : ZombieRoot
{
	public TriggerStandard ambientFX;

    public override void Spawn (System.Action callback)
    {
        base.Spawn(callback);

		if (ambientFX)
		{
			ambientFX.Activate ();
		}
    }

	public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (ambientFX)
		{
			ambientFX.Deactivate ();
		}

		base.Killed (positionOfKiller, specialDeathType);	
	}
}
