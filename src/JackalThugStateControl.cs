/*
 * Jackal thug enemy that gives its model head type 0. Decontaminate flashes the health FX at its
 * square's locator and, if its weapon is a WeaponMeleeJackalElite, passes the call on to that
 * weapon.
 */
using UnityEngine;

public class JackalThugStateControl : EnemyStateControl
{
	protected override void CreateCharacter()
	{
		base.CreateCharacter();
		((Gangster)(object)characterModelRef).SetHeadType(0);
	}

	public void Decontaminate()
	{
		TriggerStandard healthFX = EnvironmentControl.instance.GetHealthFlashFX();
		if (healthFX)
		{
			healthFX.transform.position = ((Component)characterFieldElement.GetLocator()).transform.position;
			healthFX.Activate();
		}
		if (weapon != null && weapon is WeaponMeleeJackalElite)
		{
			(weapon as WeaponMeleeJackalElite).Decontaminate();
		}
	}
}
