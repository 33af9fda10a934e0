/*
 * Throws a volley of child blade projectiles at randomly chosen hostile characters anywhere on the
 * field. Init collects the projectiles once, and IsReady and GetReadyStatus scan the turn list for
 * a hostile, non-immune, non-barrier character. Activation builds a weighted target pool, fans the
 * blades out around the owner and waits until every blade reports it is in place. It then assigns
 * targets one by one, using the shared targets list to cut damage when several blades pick the
 * same character.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBladeStorm : SpecialPower
{
	public CharacterStat scaledByStat = CharacterStat.Agility;
	public float damageScale = 0.5f;
	/// <summary>
	/// At 0, repeat hits on a target keep full damage; at 1, the full reduction applies; values in
	/// between blend the two.
	/// </summary>
	[Range(0,1)]
	[Header("Set to 1 and if all blades hit a single character the last blade will do max 1 damage.")]
	public float damageReductionForMultipleHits = 1f;

	private ProjectileBladeStorm[] projectiles;
	/// <summary>
	/// Targets already assigned in the current volley; cleared before each launch and read by
	/// GetNumBladesTargeting.
	/// </summary>
	private List<CharacterStateControl> targets;

	public override void Init(CharacterStateControl characterStateController)
	{
		base.Init(characterStateController);

		projectiles = GetComponentsInChildren<ProjectileBladeStorm>();

		targets = new List<CharacterStateControl>();
	}

	public override bool ShouldShowPowerDisplay()
	{
		if(isActive)
		{
			return true;
		}

		return false;
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BladeStorm;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BladeStorm;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.ScalesWithAgility;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override bool IsReady()
	{
		if(base.IsReady())
		{
			for(int i=0; i<MasterControl.instance.characterTurnList.Count; i++)
			{
				if(!(MasterControl.instance.characterTurnList[i] is DestructibleBarrierStateControl))
				{
					if(!MasterControl.instance.characterTurnList[i].immuneToPowers && characterStateController.IsHostile(MasterControl.instance.characterTurnList[i]))
					{
						return true;
					}
				}
			}
		}

		return false;
	}

	public override string GetDetailedDamageString()
	{
		return ScriptLocalization.Power_Damage.PerKnife.Replace("#", GetDamage().ToString());
	}

	protected int GetDamage()
	{
		// Per-blade base damage, e.g. Agility 20 × 0.5 = 10.
		return Mathf.RoundToInt(characterStateController.GetStat(scaledByStat) * damageScale);
	}

	int GetNumBladesTargeting(CharacterStateControl testTarget)
	{
		int result = 0;

		for(int i=0; i<targets.Count; i++)
		{
			if(targets[i] == testTarget)
			{
				result++;
			}
		}

		return result;
	}

	public override void GetReadyStatus(out ReadyStatusInfo statusInfo)
	{
		ReadyStatusInfo info = new ReadyStatusInfo();

		if(!base.IsReady())
		{
			base.GetReadyStatus(out info);

			statusInfo = info;

			return;
		}

		// Same scan as IsReady, but when the base checks pass and no hostile qualifies, it reports
		// NoTarget instead of a plain false.
		for(int i=0; i<MasterControl.instance.characterTurnList.Count; i++)
		{
			if(!(MasterControl.instance.characterTurnList[i] is DestructibleBarrierStateControl))
			{
				if(!MasterControl.instance.characterTurnList[i].immuneToPowers && characterStateController.IsHostile(MasterControl.instance.characterTurnList[i]))
				{
					info.status = ReadyStatus.Ready;

					statusInfo = info;

					return;
				}
			}
		}

		info.status = ReadyStatus.NoTarget;

		statusInfo = info;

		return;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		List<CharacterStateControl> hostileCharacters = new List<CharacterStateControl>();

		for(int i=0; i<MasterControl.instance.characterTurnList.Count; i++)
		{
			bool add = true;

			//Hover mines count.
			if(MasterControl.instance.characterTurnList[i] is DestructibleBarrierStateControl && !(MasterControl.instance.characterTurnList[i] is HoverMineStateControl))
			{
				add = false;
			}

			if(MasterControl.instance.characterTurnList[i].immuneToPowers)
			{
				add = false;
			}

			if(add && characterStateController.IsHostile(MasterControl.instance.characterTurnList[i]))
			{
				hostileCharacters.Add(MasterControl.instance.characterTurnList[i]);

				//Triple the chances of hitting healthier enemies. 
				if(MasterControl.instance.characterTurnList[i].currHealth >= MasterControl.instance.characterTurnList[i].currMaxHealth * 0.5f)
				{
					hostileCharacters.Add(MasterControl.instance.characterTurnList[i]);
					hostileCharacters.Add(MasterControl.instance.characterTurnList[i]);
				}
			}
		}

		if(hostileCharacters.Count > 0)
		{
			HideUI(true);

			float delay = 0f;

			//Move blades into position around productor.
			{
				// The circle holds one more point than there are blades; only the first
				// projectiles.Length points are used.
				Vector3[] positions = Utilities.CreateVectorCircle(projectiles.Length + 1, 0.75f);

				for(int i=0; i<positions.Length; i++)
				{
					positions[i] += characterStateController.characterModelRef.transform.position;
					positions[i].y += 2f;

					Utilities.DrawCross(positions[i], Color.cyan, 10f);
				}

				yield return new WaitForSeconds(0.4f); //Hide UI

				characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

				yield return new WaitForSeconds(0.2f); //Hide UI

				for(int i=0; i<projectiles.Length; i++)
				{
					projectiles[i].MoveToInitialPosition(characterStateController.characterModelRef.weaponAttachmentPoint.position, positions[i]);
				}
			}

			//Wait for all projectiles to be in their positions.
			{
				bool allComplete = false;

				// Polls once per frame; the coroutine does not continue until every blade has
				// reached its starting point.
				while(!allComplete)
				{
					allComplete = true;

					for(int i=0; i<projectiles.Length; i++)
					{
						if(!projectiles[i].inInitialPosition)
						{
							allComplete = false;

							break;
						}
					}

					yield return null;
				}
			}

			//Project projectiles.
			delay = 0f;

			targets.Clear();

			for(int i=0; i<projectiles.Length; i++)
			{
				CharacterStateControl target = hostileCharacters[Random.Range(0, hostileCharacters.Count)];
				int damage = GetDamage();

				{
					//Number of times this target has been assigned as the target of another blade.
					float k = GetNumBladesTargeting(target);

					//Get percentage of the blades with this target. 
					float percentage = k / projectiles.Length;

					//Invert :)
					percentage = 1f - percentage;

					// k is counted before this blade is added, so the first blade on a target gets
					// full damage. Example with 5 blades, base 10 and reduction 1: a third blade
					// on the same target has k = 2, percentage 1 − 2/5 = 0.6, so damage is 6. With
					// reduction 0.5 the scale is Lerp(1, 0.6, 0.5) = 0.8, so damage is 8.
					targets.Add(target);

					//Damage scale determined by the value settable in the inspector. 
					float damageScale = 1f * percentage;

					//Damage sale can be affected by the 'damageReductionForMultipleHits' value. 
					damageScale = Mathf.Lerp(1f, damageScale, damageReductionForMultipleHits);

					damage = Mathf.RoundToInt(damageScale * damage);

					// Every blade deals at least 1 damage, however many blades share its target.
					damage = Mathf.Max(1, damage);

					projectiles[i].Activate(projectiles[i].transform.position, characterStateController, target, damage, "", delay);
				}

				// Blades launch 0.05 s apart, so 5 blades start at 0, 0.05, 0.1, 0.15 and 0.2 s.
				delay += 0.05f;
			}

			// Fixed wait for the volley to play out before the UI returns; projectile completion
			// is not checked here.
			yield return new WaitForSeconds(2f);

			ShowUI();
		}
	}
}
