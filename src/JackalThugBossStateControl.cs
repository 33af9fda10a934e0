/*
 * Boss enemy controller that layers three powers on the usual evaluation loop: a one-time self
 * heal at a quarter of max health, a fire bomb thrown at a random active player when no hostile is
 * adjacent, and a fire blade strike on a random adjacent hostile. Two cooldown counters drop in
 * StartPhaseCoroutine and are reset when their power fires. DoSpecialPowers reports through
 * didSpecialPower whether a power took the pass. Spawning can be a teleport-in, Despawn plays a
 * teleport-out, and reaching minimum health registers the killed activity at most once.
 */
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class JackalThugBossStateControl : EnemyStateControl
{
	public LevelActivitySpikeKilled activityWhenKilled;
	public int initialTurnsBeforeVitalStrike = 2;
	public int subsequentTurnsBeforeVitalStrike = 3;
	public int initialTurnsBeforeDanceOfDeath = 2;
	public int subsequentTurnsBeforeDanceOfDeath = 3;
	public int poisonStrikeDamage = 5;
	public int poisonStrikePoisonForTurns = 3;
	public int spinAttackDamage = 10;
	private bool hasUsedHealPower;
	private int turnsBeforeVitalStrike;
	private int turnsBeforeDanceOfDeath;
	public bool teleportsIntoSpawn;
	public TriggerStandard poisonBladeFX;
	public TriggerStandard teleportOutFX;
	public TriggerStandard teleportInFX;
	public ProjectileMolotov fireBombProjectile;
	public TriggerStandard fireBladeImpactFX;
	/// <summary>
	/// Cleared at the start of each DoSpecialPowers call, so readers see only that call's result.
	/// </summary>
	private bool didSpecialPower;
	/// <summary>
	/// Fixed at Init as half of max health, rounded up. For example, a max of 45 heals 23.
	/// </summary>
	private int healAmount;
	/// <summary>
	/// Guards OnReachedMinimumHealth so the killed activity is registered only once.
	/// </summary>
	private bool activitiesTriggered;

	protected override void CreateCharacter()
	{
		base.CreateCharacter();
		((Gangster)(object)characterModelRef).SetHeadType(-1);
	}

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		if (activityWhenKilled)
		{
			activityWhenKilled.Init(this);
		}
		healAmount = Mathf.CeilToInt((float)currMaxHealth * 0.5f);
		hasUsedHealPower = false;
		turnsBeforeVitalStrike = initialTurnsBeforeVitalStrike;
		turnsBeforeDanceOfDeath = initialTurnsBeforeDanceOfDeath;
		// SetParent keeps the world scale by adjusting the local scale, so the earlier local scale
		// is saved and restored after reparenting.
		if (poisonBladeFX)
		{
			Vector3 localScale = poisonBladeFX.transform.localScale;
			poisonBladeFX.transform.SetParent(characterModelRef.weaponAttachmentPoint);
			poisonBladeFX.transform.localPosition = new Vector3(-0.184f, -0.013f, 0.131f);
			poisonBladeFX.transform.localScale = localScale;
		}
	}

	/// <summary>
	/// Callback handed to the model's Spawn on the teleport path. It marks the character spawned
	/// once the model finishes.
	/// </summary>
	private void SpawnComplete()
	{
		characterModelRef.HealthBarActivate();
		if (weapon)
		{
			weapon.CharacterSpawnComplete();
		}
		isSpawned = true;
	}

	internal override void SpawnInit()
	{
		// The teleport path shows the model and the teleport-in FX itself instead of using the
		// base spawn.
		if (teleportsIntoSpawn)
		{
			state = State.Spawn;
			((Component)characterModelRef).gameObject.SetActive(true);
			if (teleportInFX)
			{
				teleportInFX.transform.position = ((Component)characterModelRef).transform.position;
				teleportInFX.Activate();
			}
			characterModelRef.Spawn(SpawnComplete);
		}
		else
		{
			base.SpawnInit();
		}
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// This method has no yield, so the decrements run as soon as it is called. Counters can go
		// below zero and powers test <= 0. For example, an initial value of 2 becomes 0 at the
		// second start phase.
		turnsBeforeVitalStrike--;
		turnsBeforeDanceOfDeath--;
		return base.StartPhaseCoroutine();
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = State.EvaluateTurn;
		bool finishedEvaluateTurn = false;
		while (!finishedEvaluateTurn)
		{
			yield return 0;
			if (endTurnRequested)
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (!IsAlive())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			if (numActionsRemainThisTurn <= 0)
			{
				turnEnded = true;
				finishedEvaluateTurn = true;
				continue;
			}
			// Powers are tried before any movement or attack decision.
			yield return StartCoroutine(DoSpecialPowers());
			// The first evaluation with actions left only builds a path and returns, even if a
			// power just fired.
			if (!evaluatedMovement && numActionsRemainThisTurn > 0)
			{
				evaluatedMovement = true;
				CreateMovementPath();
				finishedEvaluateTurn = true;
				continue;
			}
			// On later evaluations, powers get a second call when the first call fired nothing.
			if (!didSpecialPower)
			{
				yield return StartCoroutine(DoSpecialPowers());
			}
			if (!didSpecialPower && !finishedEvaluateTurn)
			{
				CharacterStateControl nearestEnemyController = characterVision.ClosestHostileInRange();
				if (nearestEnemyController != null && persistentStateControl.CanAttack())
				{
					yield return StartCoroutine(AttackActionCoroutine(nearestEnemyController.characterFieldElement, nearestEnemyController.characterModelRef));
				}
				else
				{
					// Clearing the path first means the empty check below reflects only a freshly
					// built path, including when movement isn't allowed.
					movementPath = null;
					if (persistentStateControl.CanMove())
					{
						CreateMovementPath();
					}
					if (movementPath == null || movementPath.Count == 0)
					{
						// With no path to follow, the remaining actions are dropped and the turn
						// ends.
						numActionsRemainThisTurn = 0;
						turnEnded = true;
					}
					else
					{
						yield return new WaitForSeconds(0.5f);
					}
				}
			}
			finishedEvaluateTurn = true;
		}
	}

	public override void OnReachedMinimumHealth()
	{
		if (!activitiesTriggered)
		{
			activitiesTriggered = true;
			MasterControl.instance.RegisterTurnCompleteActivity(activityWhenKilled);
		}
	}

	/// <summary>
	/// Removes the boss from its field element first, then plays the Special animation. After one
	/// second it shows the teleport-out FX, hides the model, reports the kill and clears the damage
	/// FX and UI.
	/// </summary>
	public IEnumerator Despawn()
	{
		state = State.Killed;
		characterFieldElement.RemoveObject();
		characterModelRef.animator.CrossFade("Special", 0.1f);
		yield return new WaitForSeconds(1f);
		if (teleportOutFX)
		{
			teleportOutFX.transform.position = ((Component)characterModelRef).transform.position;
			teleportOutFX.Activate();
		}
		((Component)characterModelRef).gameObject.SetActive(false);
		MasterControl.instance.CharacterKilled(this);
		characterModelRef.SetDamageFX(false);
		characterModelRef.DeactivateAndDisableUI();
		persistentStateControl.TargetKilled(this);
		RespawnCollectibles(0.5f);
	}

	/// <summary>
	/// Plays the animation and the UI banner, waits about 1.75 seconds in total, then flashes the
	/// health FX and adds healAmount.
	/// </summary>
	private IEnumerator HealSelf()
	{
		characterModelRef.animator.CrossFade("Special", 0.1f);
		yield return new WaitForSeconds(0.75f);
		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.Heal.ToUpper(), false);
		yield return new WaitForSeconds(1f);
		TriggerStandard healthFX = EnvironmentControl.instance.GetHealthFlashFX();
		if (healthFX)
		{
			healthFX.transform.position = ((Component)characterModelRef).transform.position;
			healthFX.Activate();
		}
		ModifyHealth(healAmount);
	}

	private IEnumerator FireBombAttack()
	{
		List<PlayerStateControl> potentialTargets = MasterControl.instance.GetActivePlayerControllers();
		// Random.Range with int arguments excludes the upper bound, so every index in the list can
		// be picked.
		PlayerStateControl attackTarget = potentialTargets[Random.Range(0, potentialTargets.Count)];
		Vector3 lookDirection = (attackTarget.characterModelRef.transform.position - ((Component)this).transform.position).normalized;
		characterModelRef.SetRotationFromLookDirection(lookDirection);
		characterModelRef.animator.Play("Throw");
		yield return new WaitForSeconds(0.05f);
		if (fireBombProjectile)
		{
			fireBombProjectile.Activate(characterModelRef.weaponAttachmentPoint.position, this, attackTarget, 10);
		}
		yield return new WaitForSeconds(0.25f);
	}

	/// <summary>
	/// Spins the model four full turns over about one second (speed 1 per second). Damage is dealt
	/// once, when progress passes 0.2. Lerping Euler angles rather than quaternions keeps all 1440
	/// degrees of rotation instead of taking the shortest path. rotatesWhenMoving is turned off
	/// during the spin and restored afterwards.
	/// </summary>
	private IEnumerator SpinAttack()
	{
		Vector3 currentEuler = ((Component)characterModelRef).transform.rotation.eulerAngles;
		Vector3 targetEuler = currentEuler;
		targetEuler.y += 1440f;
		bool rotation = characterModelRef.rotatesWhenMoving;
		characterModelRef.rotatesWhenMoving = false;
		float lerp = 0f;
		float speed = 1f;
		characterModelRef.animator.CrossFade("Attack", 0.01f);
		characterModelRef.ShowSpecialPowerFX(true, false);
		bool damagedSurroundingCharacters = false;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			if (!damagedSurroundingCharacters && lerp > 0.2f)
			{
				DamageSurroundingCharacters();
				damagedSurroundingCharacters = true;
			}
			((Component)characterModelRef).transform.rotation = Quaternion.Euler(Vector3.Lerp(currentEuler, targetEuler, lerp));
			yield return null;
		}
		characterModelRef.rotatesWhenMoving = rotation;
		yield return new WaitForSeconds(1f);
	}

	private void DamageSurroundingCharacters()
	{
		// Collects every character other than this one within a one-square grid. There is no
		// hostility check, so friendly characters in range are hit too.
		List<FieldElement> squaresInRange = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
		List<CharacterStateControl> adjacentCharacters = new List<CharacterStateControl>();
		if (squaresInRange != null)
		{
			for (int i = 0; i < squaresInRange.Count; i++)
			{
				if (squaresInRange[i].GetCharacter())
				{
					CharacterStateControl characterController = squaresInRange[i].GetCharacter().characterStateControl;
					if (characterController != null && characterController != this)
					{
						adjacentCharacters.Add(characterController);
					}
				}
			}
		}
		for (int j = 0; j < adjacentCharacters.Count; j++)
		{
			// The damage coroutines are started without waiting, so all targets take damage in
			// parallel.
			StartCoroutine(adjacentCharacters[j].ReceiveDamage(weapon, ((Component)characterModelRef).transform.position, spinAttackDamage));
		}
	}

	private IEnumerator FireStrike(CharacterStateControl target)
	{
		// The blade FX is only toggled when the weapon render is a WeaponRenderBasicSword.
		WeaponRenderBasicSword basicSwordRender = ((weapon.weaponRender is WeaponRenderBasicSword) ? (weapon.weaponRender as WeaponRenderBasicSword) : null);
		if (basicSwordRender)
		{
			basicSwordRender.FireBladeFX(true);
		}
		characterModelRef.animator.CrossFade("Special", 0.1f);
		yield return new WaitForSeconds(0.75f);
		characterModelRef.AttackInit(target.characterModelRef);
		yield return new WaitForSeconds(0.2f);
		// The hit carries a Fire persistent effect lasting poisonStrikePoisonForTurns turns, on
		// top of poisonStrikeDamage.
		PersistentEffectSetupData[] persistentEffects = new PersistentEffectSetupData[1]
		{
			new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Fire, poisonStrikePoisonForTurns)
		};
		// The impact FX waits until the damage coroutine has finished.
		yield return StartCoroutine(target.ReceiveDamage(weapon, ((Component)this).transform.position, poisonStrikeDamage, "", true, true, true, true, persistentEffects));
		if (fireBladeImpactFX)
		{
			fireBladeImpactFX.transform.position = target.characterModelRef.preferredAttackTransform.position;
			fireBladeImpactFX.Activate();
		}
		yield return new WaitForSeconds(1f);
		if (basicSwordRender)
		{
			basicSwordRender.FireBladeFX(false);
		}
	}

	private IEnumerator DoSpecialPowers()
	{
		didSpecialPower = false;
		if (!persistentStateControl.CanUsePower())
		{
			yield break;
		}
		// The heal fires once, when health is at most a quarter of max. For example, with a max of
		// 80 it fires at 20 or below and restores 40. It ends the turn but doesn't spend an
		// action.
		if (!hasUsedHealPower && !didSpecialPower && (float)currHealth <= (float)currMaxHealth * 0.25f)
		{
			yield return StartCoroutine(HealSelf());
			hasUsedHealPower = true;
			didSpecialPower = true;
			turnEnded = true;
		}
		int numAdjacentEnemies = 0;
		List<FieldElement> squaresInRange = GameField.instance.GetCustomGridAsList(characterFieldElement, 1);
		List<CharacterStateControl> nearbyEnemies = new List<CharacterStateControl>();
		if (squaresInRange != null)
		{
			for (int i = 0; i < squaresInRange.Count; i++)
			{
				// Only hostile, not-killed characters in the one-square grid count as adjacent.
				if (squaresInRange[i].GetCharacter() != null && IsHostile(squaresInRange[i].GetCharacter().characterStateControl) && squaresInRange[i].GetCharacter().characterStateControl.state != CharacterStateControl.State.Killed)
				{
					nearbyEnemies.Add(squaresInRange[i].GetCharacter().characterStateControl);
					numAdjacentEnemies++;
				}
			}
		}
		// The fire bomb needs an expired cooldown and no adjacent hostile. It is skipped if the
		// heal already fired in this call.
		if (!didSpecialPower && turnsBeforeDanceOfDeath <= 0 && numAdjacentEnemies == 0)
		{
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.FireGrenade.ToUpper(), false);
			yield return new WaitForSeconds(1f);
			numActionsRemainThisTurn--;
			turnsBeforeDanceOfDeath = subsequentTurnsBeforeDanceOfDeath;
			yield return StartCoroutine(FireBombAttack());
			yield return new WaitForSeconds(1f);
			turnEnded = true;
			didSpecialPower = true;
		}
		// The fire blade needs at least one adjacent hostile, so it never fires in the same call
		// as the fire bomb.
		if (!didSpecialPower && turnsBeforeVitalStrike <= 0 && numAdjacentEnemies > 0)
		{
			turnsBeforeVitalStrike = subsequentTurnsBeforeVitalStrike;
			numActionsRemainThisTurn--;
			UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, ScriptLocalization.Power_Name.FireBlade.ToUpper(), false);
			yield return new WaitForSeconds(1f);
			// nearbyEnemies grows in step with numAdjacentEnemies, so the list is non-empty here.
			yield return StartCoroutine(FireStrike(nearbyEnemies[Random.Range(0, nearbyEnemies.Count)]));
			turnEnded = true;
			didSpecialPower = true;
		}
	}
}
