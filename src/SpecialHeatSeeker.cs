/*
 * A power that gathers every hot tile on the grid and fires one projectile that visits them one
 * after another. Hot tiles are burning tiles, flaming barrels, characters with an active
 * burning-soul power, and characters with a fire effect. Beyond the base checks, readiness needs
 * at least one hot tile. On activation the list is sorted with non-obstacle tiles first, then by
 * distance to the caster. Damage starts from a stat times a scale, loses 2 for each target already
 * hit, and never drops below 5.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class SpecialHeatSeeker : SpecialPower
{
	public CharacterStat scaledByStat = CharacterStat.Agility;

	public float damageScale = 1f;

	public ProjectileHeatSeekerHitsAllHeat projectileHeatSeeker;

	private int baseDamage;

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.HeatSeeker;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.HeatSeeker;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetDetailedDamageString()
	{
		return ScriptLocalization.Power_Damage.HPMultipleDiminish.Replace("#", GetBaseDamage().ToString());
	}

	private int GetBaseDamage()
	{
		// The chosen stat times damageScale is rounded to the nearest integer; a stat of 12 with
		// scale 1.5 gives 18.
		return Mathf.RoundToInt((float)characterStateController.GetStat(scaledByStat) * damageScale);
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override bool IsReady()
	{
		if (base.IsReady() && GetNumHotFieldElements() > 0)
		{
			return true;
		}
		return false;
	}

	public override void GetReadyStatus(out ReadyStatusInfo statusInfo)
	{
		ReadyStatusInfo statusInfo2 = default(ReadyStatusInfo);
		// If the base is not ready, its status passes through unchanged; otherwise the result is
		// Ready or NoTarget, depending on whether any hot tile exists.
		if (!base.IsReady())
		{
			base.GetReadyStatus(out statusInfo2);
			statusInfo = statusInfo2;
			return;
		}
		if (GetNumHotFieldElements() > 0)
		{
			statusInfo2.status = ReadyStatus.Ready;
			statusInfo = statusInfo2;
			return;
		}
		statusInfo2.status = ReadyStatus.NoTarget;
		statusInfo = statusInfo2;
	}

	private List<FieldElement> GetHotFieldElements()
	{
		List<FieldElement> list = new List<FieldElement>();
		int gameFieldCols = GameField.instance.GameFieldCols;
		int gameFieldRows = GameField.instance.GameFieldRows;
		for (int i = 0; i < gameFieldCols; i++)
		{
			for (int j = 0; j < gameFieldRows; j++)
			{
				FieldElement fieldElement = GameField.instance.fieldElements[i, j];
				// Empty grid slots are null and are skipped.
				if (!(fieldElement == null))
				{
					// A burning tile is added, and the continue stops it from being added a second
					// time for its occupant.
					if (fieldElement.IsOnFire())
					{
						list.Add(fieldElement);
						continue;
					}
					CharacterStateControl characterStateControl = fieldElement.GetCharacterStateControl();
					if (characterStateControl != null)
					{
						// The occupant checks are exclusive, so each tile appears in the list at
						// most once.
						if (characterStateControl.characterType == CharacterType.FlamingBarrel)
						{
							list.Add(fieldElement);
						}
						else if (characterStateControl.specialPowerControl != null && characterStateControl.specialPowerControl.IsBurningSoulActive())
						{
							list.Add(fieldElement);
						}
						else if (characterStateControl.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire))
						{
							list.Add(fieldElement);
						}
					}
				}
			}
		}
		return list;
	}

	private int GetNumHotFieldElements()
	{
		List<FieldElement> hotFieldElements = GetHotFieldElements();
		if (hotFieldElements != null)
		{
			return hotFieldElements.Count;
		}
		return 0;
	}

	/// <summary>
	/// Returns the occupant of the earliest occupied tile in list order. On the sorted list this is
	/// the target used only to aim the weapon and the attack animation.
	/// </summary>
	private CharacterStateControl GetFirstCharacterInFieldElements(List<FieldElement> fieldElements)
	{
		foreach (FieldElement fieldElement in fieldElements)
		{
			if (fieldElement.GetCharacterStateControl() != null)
			{
				return fieldElement.GetCharacterStateControl();
			}
		}
		return null;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		yield return new WaitForSeconds(0.4f);
		List<FieldElement> sortedHotElements = GetHotFieldElements();
		if (sortedHotElements != null && sortedHotElements.Count > 0)
		{
			// Tiles holding a DestructibleBarrier or Collectible sort after all others. Within
			// each group, tiles are ordered by squared distance to the caster model, which gives
			// the same order as true distance without a square root.
			sortedHotElements.Sort(delegate(FieldElement x, FieldElement y)
			{
				FieldElementObject xObject = x.GetObject();
				FieldElementObject yObject = y.GetObject();
				bool xIsObstacle = xObject is DestructibleBarrier || xObject is Collectible;
				bool yIsObstacle = yObject is DestructibleBarrier || yObject is Collectible;
				if (xIsObstacle && !yIsObstacle)
				{
					return 1;
				}
				if (!xIsObstacle && yIsObstacle)
				{
					return -1;
				}
				float xDistance = (x.GetLocator().transform.position - characterStateController.characterModelRef.transform.position).sqrMagnitude;
				float yDistance = (y.GetLocator().transform.position - characterStateController.characterModelRef.transform.position).sqrMagnitude;
				return xDistance.CompareTo(yDistance);
			});
			HideUI(true);
			CharacterStateControl firstCharacterInFieldElements = GetFirstCharacterInFieldElements(sortedHotElements);
			// If no hot tile has a character on it, the aiming animation is skipped but the
			// projectile still fires.
			if (firstCharacterInFieldElements != null)
			{
				characterStateController.weapon.weaponRender.WeaponActivate(firstCharacterInFieldElements);
				characterStateController.characterModelRef.AttackInit(firstCharacterInFieldElements.characterModelRef);
			}
			yield return new WaitForSeconds(characterStateController.weapon.weaponImpactDelay);
			projectileHeatSeeker.transform.position = characterStateController.characterModelRef.weaponAttachmentPoint.transform.position;
			projectileHeatSeeker.Fired();
			// Computed once before the loop, so every hit starts from the same base value.
			baseDamage = GetBaseDamage();
			foreach (FieldElement item in sortedHotElements)
			{
				// Each hit counted in targetsHitThisAttack lowers damage by 2, with a floor of 5.
				// A base of 14 with 3 counted hits gives 8; with 6 counted hits it gives 5, not 2.
				int damage = baseDamage - projectileHeatSeeker.targetsHitThisAttack * 2;
				if (damage <= 5)
				{
					damage = 5;
				}
				projectileHeatSeeker.Activate(projectileHeatSeeker.transform.position, characterStateController, item, damage, "", 0f, 6);
				// The loop waits frame by frame until the projectile reports inactive, so the
				// flights run one at a time in sorted order.
				while (projectileHeatSeeker.isActive)
				{
					yield return new WaitForEndOfFrame();
				}
				yield return new WaitForSeconds(0.01f);
			}
			yield return new WaitForSeconds(0.5f);
			ShowUI();
		}
		else
		{
			Debug.Log("no hot elements found.");
		}
	}
}
