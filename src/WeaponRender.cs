using UnityEngine;

/// <summary>
/// The visible model of a character's weapon (Weapon.weaponRenderResource): plays its attack
/// effect, glows while a power is armed, falls from the hand when its owner dies.
/// </summary>
public class WeaponRender : MountedWeaponRender
{
	public TriggerStandard weaponActivateFX;
	public TriggerStandard powerDisplayFX;
	// Speed the weapon is thrown away from the killer with, when it has a Rigidbody to fall with.
	public float dropSpeed = 2f;

	protected Weapon weapon;
	Rigidbody body;

	public virtual void Init(Weapon weapon)
	{
		this.weapon = weapon;
		body = GetComponent<Rigidbody>();
		if (body)
		{
			body.isKinematic = true;
		}
	}

	public virtual void WeaponActivate(CharacterStateControl targetCharacter)
	{
		if (weaponActivateFX)
		{
			weaponActivateFX.transform.position = muzzle.position;
			weaponActivateFX.Activate();
		}
	}

	public void PowerDisplayOn()
	{
		if (powerDisplayFX)
		{
			powerDisplayFX.Activate();
		}
	}

	public void PowerDisplayOff()
	{
		if (powerDisplayFX && powerDisplayFX.isActivated)
		{
			powerDisplayFX.Deactivate();
		}
	}

	public virtual void CharacterKilled(Vector3 positionOfKiller)
	{
		AllFXOff();
		if (body)
		{
			// Dropped: leaves the hand and falls away from the killer.
			Transform root = MasterControl.instance && MasterControl.instance.sceneRootObject ? MasterControl.instance.sceneRootObject.transform : null;
			transform.SetParent(root, true);
			Vector3 away = transform.position - positionOfKiller;
			away.y = 0f;
			body.isKinematic = false;
			body.velocity = (away.normalized + Vector3.up) * dropSpeed;
		}
	}

	// Weapon.ResetFromPlayerKilled puts the model back on the attachment point afterwards.
	public virtual void ReviveFromPlayerKilled()
	{
		if (body)
		{
			body.velocity = Vector3.zero;
			body.angularVelocity = Vector3.zero;
			body.isKinematic = true;
		}
		if (weapon && weapon.GetPowerDisplayOn())
		{
			PowerDisplayOn();
		}
	}

	public void CleanupPreDestruction()
	{
		StopAllCoroutines();
		AllFXOff();
	}

	protected virtual void AllFXOff()
	{
		SetFX(weaponActivateFX, false);
		SetFX(powerDisplayFX, false);
	}

	protected static void SetFX(TriggerStandard fx, bool on)
	{
		if (!fx)
		{
			return;
		}
		if (on)
		{
			fx.Activate();
		}
		else if (fx.isActivated)
		{
			fx.Deactivate();
		}
	}
}
