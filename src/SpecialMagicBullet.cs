/*
 * Implements a power that needs no manual targeting. It gathers every valid non-barrier enemy in
 * turn order, spins the slot wheel against the first one, and then chains one projectile hop after
 * another through all of them for the wheel's total damage. IsValidTarget decides who counts, and
 * IsReady and GetReadyStatus apply the same test so the button state matches what activation will
 * find.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class SpecialMagicBullet : SpecialPower
{
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.MagicBullet;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.MagicBullet;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power.RandomTarget;
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.RandomTarget;
	}

	/// <summary>
	/// Immunity is checked first and overrides everything else. A destructible barrier counts only
	/// when flagged isPowerTarget, and any other character counts if it is hostile to the caster.
	/// </summary>
	private bool IsValidTarget(CharacterStateControl characterState)
	{
		if (characterState.immuneToPowers)
		{
			return false;
		}
		if (characterState is DestructibleBarrierStateControl)
		{
			return (characterState as DestructibleBarrierStateControl).isPowerTarget;
		}
		return this.characterStateController.IsHostile(characterState);
	}

	/// <summary>
	/// Returns true only when the base readiness passes and at least one character in the turn list
	/// is a valid target.
	/// </summary>
	public override bool IsReady()
	{
		if (base.IsReady())
		{
			List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
			for (int i = 0; i < characterTurnList.Count; i++)
			{
				if (this.IsValidTarget(characterTurnList[i]))
				{
					return true;
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Defers to the base status whenever the base is not ready. Otherwise it reports Ready on the
	/// first valid target found, or NoTarget when none exists.
	/// </summary>
	public override void GetReadyStatus(out SpecialPower.ReadyStatusInfo statusInfo)
	{
		SpecialPower.ReadyStatusInfo readyStatusInfo = default(SpecialPower.ReadyStatusInfo);
		if (!base.IsReady())
		{
			base.GetReadyStatus(out readyStatusInfo);
			statusInfo = readyStatusInfo;
			return;
		}
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			if (this.IsValidTarget(characterTurnList[i]))
			{
				readyStatusInfo.status = SpecialPower.ReadyStatus.Ready;
				statusInfo = readyStatusInfo;
				return;
			}
		}
		readyStatusInfo.status = SpecialPower.ReadyStatus.NoTarget;
		statusInfo = readyStatusInfo;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		this.PayCost();
		List<CharacterStateControl> enemyCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> friendlyCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			// Barriers are left out of the chain here even when IsValidTarget would accept them as
			// power targets.
			if (!(characterTurnList[i] is DestructibleBarrierStateControl))
			{
				if (this.IsValidTarget(characterTurnList[i]))
				{
					enemyCharacters.Add(characterTurnList[i]);
				}
				else
				{
					friendlyCharacters.Add(characterTurnList[i]);
				}
			}
		}
		// With no enemy the coroutine ends before the UI is hidden, so ShowUI is not needed.
		if (enemyCharacters.Count == 0)
		{
			yield break;
		}
		this.HideUI(true);
		FlashFXControl.instance.FadeToColor(TTEColors.instance.specialUIColorPerPlatform, 0.5f, FlashFXControl.ColorBehaviour.Blend, FlashFXControl.RenderBehaviour.LightmappedGeo, false);
		yield return base.StartCoroutine(this.MagicBullet(enemyCharacters, friendlyCharacters));
		this.ShowUI();
		yield break;
	}

	/// <summary>
	/// enemyCharacters must be non-empty, because element 0 is both the wheel target and the first
	/// hop. Hops follow the list's order, which is turn order.
	/// </summary>
	protected IEnumerator MagicBullet(List<CharacterStateControl> enemyCharacters, List<CharacterStateControl> friendlyCharacters)
	{
		yield return new WaitForSeconds(0.5f);
		yield return base.StartCoroutine(UISlotWheelControl.instance.SpinWheelRoutine(this.characterStateController, enemyCharacters[0], UISlotWheelControl.PowerContext.MAGIC_BULLET));
		this.HideSpecialInfo();
		yield return new WaitForSeconds(0.5f);
		int damage = 5;
		UISlotWheelControl.Result resultType = UISlotWheelControl.instance.resultType;
		SpecialPower.SpecialType spinResultTileType = UISlotWheelControl.instance.spinResultTileType;
		int numTiles = 0;
		List<PersistentStateControl.PersistentEffectType> effects = new List<PersistentStateControl.PersistentEffectType>();
		if (spinResultTileType == SpecialPower.SpecialType.Health)
		{
			effects.Add(PersistentStateControl.PersistentEffectType.Poison);
		}
		else if (spinResultTileType == SpecialPower.SpecialType.Justice)
		{
			effects.Add(PersistentStateControl.PersistentEffectType.TimeBomb);
		}
		else if (spinResultTileType == SpecialPower.SpecialType.Melee)
		{
			effects.Add(PersistentStateControl.PersistentEffectType.Stun);
		}
		else if (spinResultTileType == SpecialPower.SpecialType.Ranged)
		{
			effects.Add(PersistentStateControl.PersistentEffectType.Blind);
		}
		else if (spinResultTileType == SpecialPower.SpecialType.Will)
		{
			effects.Add(PersistentStateControl.PersistentEffectType.Terror);
		}
		// The damage for every hop comes from the wheel, overriding the initial 5.
		damage = UISlotWheelControl.instance.totalAttackDamage;
		if (numTiles == 0)
		{
			effects.Clear();
		}
		this.characterStateController.characterModelRef.AttackInit(enemyCharacters[0].characterModelRef);
		yield return new WaitForSeconds(this.characterStateController.weapon.weaponImpactDelay);
		CharacterStateControl sourceOfProjectile = this.characterStateController;
		CharacterStateControl targetOfProjectile = enemyCharacters[0];
		Vector3 positionOfProjectile = this.characterStateController.weapon.weaponRender.transform.position;
		// Every hop uses the same damage. Each hop starts after the previous projectile goes
		// inactive, fired from the last target's attack transform.
		for (int i = 0; i < enemyCharacters.Count; i++)
		{
			// A projectile is requested for each hop, which requires the weapon to be a
			// WeaponRanged.
			Projectile projectile = (this.characterStateController.weapon as WeaponRanged).GetProjectile();
			for (int j = 0; j < effects.Count; j++)
			{
				projectile.RegisterPersistentEffectForNextHit(effects[j], 0, null);
			}
			projectile.Activate(positionOfProjectile, sourceOfProjectile, targetOfProjectile, damage, "", 0f, 6);
			// The 0.2s pause comes before polling isActive, so the check starts after the
			// projectile has had time to launch.
			yield return new WaitForSeconds(0.2f);
			while (projectile.isActive)
			{
				yield return null;
			}
			if (i + 1 < enemyCharacters.Count)
			{
				sourceOfProjectile = targetOfProjectile;
				targetOfProjectile = enemyCharacters[i + 1];
				positionOfProjectile = sourceOfProjectile.characterModelRef.preferredAttackTransform.position;
			}
		}
		yield return new WaitForSeconds(1f);
		yield break;
	}
}
