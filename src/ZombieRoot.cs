/*
 * Gives zombies a default death. When the death type is None and the effect is not disabled, the
 * death effect plays and then deactivates the object; every other case goes to the base.
 */
using UnityEngine;

public class ZombieRoot : EnemyRootMotion
{
	public bool disableSpecialDeathFX;
	public ZombieDeathFX deathFXControl;

	public override void Killed (Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (specialDeathType == SpecialDeathType.None && !disableSpecialDeathFX)
		{
            deathFXControl.Activate (() => { gameObject.SetActive(false); });
		}
		else
		{
			base.Killed (positionOfKiller, specialDeathType);
		}
	}
}
