/*
 * Runs an enemy that, on its turn, first builds a movement path and then, when it acts again,
 * spins in place and fires along two grid lines, getting stronger after each attack it survives.
 * In EvaluateTurnPhaseCoroutine the first pass with actions left calls CreateMovementPath, and a
 * later pass runs RangedAttack if the enemy is in attack mode and may attack. RangedAttack plays
 * the spin, fires the trigger that FireWeapon picks, starts DamageEnemies on either orthogonal or
 * diagonal lines, and then raises currentWeaponLevel through AmplifyDamage. FireWeapon, GetDamage
 * and AmplifyDamage all share currentWeaponLevel.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyEngineAvatarStateControl : EnemyStateControl
{
	/// <summary>
	/// When false, turn evaluation skips the ranged attack but still spends the action. Init clears
	/// it on levels flagged for passive spawning, and SetAttackMode sets it again.
	/// </summary>
	public bool isInAttackMode = true;
	/// <summary>
	/// Indexed by currentWeaponLevel and clamped to the last entry, so level 0 deals 4, level 5
	/// deals 128, and level 6 or higher deals 1024.
	/// </summary>
	private int[] damageLevels = new int[]
	{
		4,
		8,
		16,
		32,
		64,
		128,
		1024
	};
	public TriggerStandard deathFX;
	private EngineAvatar avatarModel;
	/// <summary>
	/// Starts at 0 and rises by one after each ranged attack that the avatar survives. It selects
	/// both the weapon trigger in FireWeapon and the damage entry in GetDamage.
	/// </summary>
	private int currentWeaponLevel;

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		// FireWeapon reaches the small, medium and large weapon triggers through this reference.
		this.avatarModel = (this.characterModelRef as EngineAvatar);
		LevelControlSpecialData component = MasterControl.instance.currLevelControl.GetComponent<LevelControlSpecialData>();
		// The level may not carry the component, so the Unity object check guards the flag read.
		if (component && component.avatarsSpawnPassive)
		{
			this.SetPatrolMode();
		}
	}

	public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
	{
		// The death effect is placed at the weapon attachment point before the base kill logic
		// runs.
		this.deathFX.transform.position = this.characterModelRef.weaponAttachmentPoint.position;
		this.deathFX.Activate();
		base.KillCharacter(killerIfKnown, positionOfKiller, specialDeathType, informCharacterModel);
	}

	private void FireWeapon()
	{
		// Levels 0–1 use the small trigger, levels 2–3 the medium one, and level 4 and up the
		// large one.
		if (this.currentWeaponLevel < 2)
		{
			this.avatarModel.weaponTriggerSmall.Activate();
		}
		else if (this.currentWeaponLevel < 4)
		{
			this.avatarModel.weaponTriggerMed.Activate();
		}
		else
		{
			this.avatarModel.weaponTriggerLarge.Activate();
		}
	}

	private int GetDamage()
	{
		// Example: level 9 gives min(9, 6) = 6, which is 1024 damage.
		return this.damageLevels[Mathf.Min(this.currentWeaponLevel, this.damageLevels.Length - 1)];
	}

	protected IEnumerator RangedAttack()
	{
		// The integer Range(1, 10) yields 1 to 9, and 1 to 5 count as orthogonal, so the chance is
		// 5 in 9.
		bool ortho = UnityEngine.Random.Range(1, 10) <= 5;
		float lerp = 0f;
		float speed = 0.1f;
		float diagonalOffset = ortho ? 0f : 45f;
		Vector3 currentEuler = this.characterModelRef.transform.rotation.eulerAngles;
		Vector3 targetEuler = currentEuler;
		// The target yaw is absolute, so the spin lands on yaw 0 (1080) or 45 (1125) whatever the
		// start. For example, starting at 90 and going to 1125 sweeps 1035 degrees.
		targetEuler.y = 1080f + diagonalOffset;
		bool hasFired = false;
		DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget("EngineAvatarSpin", 1f, null, 0f, null, null);
		while (lerp < 1f)
		{
			// The spin accelerates by deltaTime per frame during its first half, then decelerates
			// with a floor of 0.1, so it eases in and out.
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			this.characterModelRef.transform.rotation = Quaternion.Euler(Vector3.Lerp(currentEuler, targetEuler, lerp));
			if (lerp < 0.5f)
			{
				speed += Time.deltaTime;
			}
			else
			{
				speed = Mathf.Clamp(speed - Time.deltaTime, 0.1f, float.PositiveInfinity);
			}
			// The weapon fires once, near the end of the spin; hasFired stops it firing again on
			// later frames above 0.97.
			if (lerp > 0.97f && !hasFired)
			{
				hasFired = true;
				this.FireWeapon();
			}
			yield return null;
		}
		// Damage is started without waiting for it, so its impact delay overlaps the 0.75 s pause
		// that follows.
		base.StartCoroutine(this.DamageEnemies(ortho));
		yield return new WaitForSeconds(0.75f);
		// After a diagonal spin the yaw reads 45. Adding 315 reaches 360, which returns the model
		// to an axis-aligned facing.
		if (!ortho)
		{
			currentEuler = this.characterModelRef.transform.rotation.eulerAngles;
			targetEuler = currentEuler;
			targetEuler.y += 315f;
			speed = 1f;
			lerp = 0f;
			while (lerp < 1f)
			{
				lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
				this.characterModelRef.transform.rotation = Quaternion.Euler(Vector3.Lerp(currentEuler, targetEuler, lerp));
				yield return null;
			}
		}
		// The weapon level only rises if the avatar survived the attack, but the end phase below
		// runs either way.
		if (this.IsAlive())
		{
			yield return base.StartCoroutine(this.AmplifyDamage());
		}
		yield return base.StartCoroutine(base.EndPhaseCoroutine());
		yield break;
	}

	private IEnumerator DamageEnemies(bool ortho)
	{
		// The two lines are appended into one list in order, either Up then Left or UpLeft then
		// UpRight from the avatar's cell.
		List<FieldElement> affectedFieldElements = new List<FieldElement>();
		if (ortho)
		{
			List<FieldElement> fieldElementEntireLine = GameField.instance.GetFieldElementEntireLine(GameFieldArrow.ArrowDirection.Up, this.characterFieldElement.FieldElementRow, this.characterFieldElement.FieldElementCol);
			List<FieldElement> fieldElementEntireLine2 = GameField.instance.GetFieldElementEntireLine(GameFieldArrow.ArrowDirection.Left, this.characterFieldElement.FieldElementRow, this.characterFieldElement.FieldElementCol);
			for (int i = 0; i < fieldElementEntireLine.Count; i++)
			{
				affectedFieldElements.Add(fieldElementEntireLine[i]);
			}
			for (int j = 0; j < fieldElementEntireLine2.Count; j++)
			{
				affectedFieldElements.Add(fieldElementEntireLine2[j]);
			}
		}
		else
		{
			List<FieldElement> fieldElementEntireLine3 = GameField.instance.GetFieldElementEntireLine(GameFieldArrow.ArrowDirection.UpLeft, this.characterFieldElement.FieldElementRow, this.characterFieldElement.FieldElementCol);
			List<FieldElement> fieldElementEntireLine4 = GameField.instance.GetFieldElementEntireLine(GameFieldArrow.ArrowDirection.UpRight, this.characterFieldElement.FieldElementRow, this.characterFieldElement.FieldElementCol);
			for (int k = 0; k < fieldElementEntireLine3.Count; k++)
			{
				affectedFieldElements.Add(fieldElementEntireLine3[k]);
			}
			for (int l = 0; l < fieldElementEntireLine4.Count; l++)
			{
				affectedFieldElements.Add(fieldElementEntireLine4[l]);
			}
		}
		int count = affectedFieldElements.Count;
		// An empty list skips the impact wait, the damage and the one-second hold.
		if (affectedFieldElements != null && count > 0)
		{
			Vector3 position = this.characterModelRef.gameObject.transform.position;
			// Waiting weaponImpactDelay lines up the hits with the weapon effect fired during the
			// spin.
			float seconds = this.weapon.weaponImpactDelay;
			yield return new WaitForSeconds(seconds);
			bool encounteredBarrier = false;
			for (int index = 0; index < count; index++)
			{
				// Hitting a Barrier stops processing of the whole combined list, which includes
				// any cells of the second line not yet reached.
				if (encounteredBarrier)
				{
					break;
				}
				FieldElement fieldElement = affectedFieldElements[index];
				FieldElementObject @object = fieldElement.GetObject();
				if (@object is Character)
				{
					CharacterStateControl characterStateControl = (@object as Character).characterStateControl;
					// Dead characters, the avatar itself, other Engine_Avatars, Logic_Gates and
					// Malware_Spikes are skipped. Damage is read from GetDamage at impact time,
					// before AmplifyDamage raises the level.
					if (characterStateControl.IsAlive() && characterStateControl != this && characterStateControl.characterType != CharacterType.Engine_Avatar && characterStateControl.characterType != CharacterType.Logic_Gate && characterStateControl.characterType != CharacterType.Malware_Spike)
					{
						base.StartCoroutine(characterStateControl.ReceiveDamage(this.weapon, this.characterModelRef.transform.position, this.GetDamage(), "", true, true, true, true, null, false));
						TriggerStandard laserImpactFX = EnvironmentControl.instance.GetLaserImpactFX();
						laserImpactFX.transform.position = characterStateControl.characterModelRef.preferredAttackTransform.position;
						laserImpactFX.Activate();
					}
					// This check sits outside the damage condition, so a Barrier blocks the rest
					// of the list whether or not it took damage.
					if (characterStateControl.characterType == CharacterType.Barrier)
					{
						encounteredBarrier = true;
					}
				}
			}
			yield return new WaitForSeconds(1f);
		}
		yield return null;
	}

	private IEnumerator AmplifyDamage()
	{
		// The level is raised before the UI notice, so GetDamage already reflects it during the
		// pauses.
		this.currentWeaponLevel++;
		yield return new WaitForSeconds(0.5f);
		UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterModelRef, I2.Loc.ScriptLocalization.Combat.DamageIncreased, false);
		yield return new WaitForSeconds(1f);
		yield return null;
	}

	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		this.state = CharacterStateControl.State.EvaluateTurn;
		bool finishedEvaluateTurn = false;
		while (!finishedEvaluateTurn)
		{
			// The loop yields first, so every decision is made at least one frame after entry.
			yield return 0;
			if (this.endTurnRequested)
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (!this.IsAlive())
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (MasterControl.instance.currLevelControl.isCompletedOrFailed())
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
			else if (this.numActionsRemainThisTurn > 0)
			{
				// The first pass only builds the path and ends the evaluation. A later pass, with
				// evaluatedMovement already set, reaches the attack branch.
				if (!this.evaluatedMovement)
				{
					this.evaluatedMovement = true;
					this.CreateMovementPath();
					finishedEvaluateTurn = true;
				}
				else
				{
					if (this.isInAttackMode && this.persistentStateControl.CanAttack())
					{
						yield return base.StartCoroutine(this.RangedAttack());
					}
					// The attack branch uses up all remaining actions even when the attack was
					// skipped for patrol mode or because attacking was not allowed.
					this.numActionsRemainThisTurn = 0;
					finishedEvaluateTurn = true;
				}
			}
			else
			{
				this.turnEnded = true;
				finishedEvaluateTurn = true;
			}
		}
		yield break;
	}

	protected override void CreateMovementPath()
	{
		base.CreateMovementPath();
		// If the base path ends on a cell holding a Character, that last cell is removed so the
		// path stops one cell short. For example, a path of 4 cells ending on a player becomes 3.
		if (this.movementPath.Count > 0 && this.movementPath[this.movementPath.Count - 1].GetObject() is Character)
		{
			this.movementPath.RemoveAt(this.movementPath.Count - 1);
		}
	}

	public void SetPatrolMode()
	{
		this.isInAttackMode = false;
	}

	public void SetAttackMode()
	{
		this.isInAttackMode = true;
		// The "Alerted" notice appears 1.5 s after the switch, without blocking the caller.
		base.StartCoroutine(this.AlertCombatModeRoutine());
	}

	private IEnumerator AlertCombatModeRoutine()
	{
		yield return new WaitForSeconds(1.5f);
		UIPowerInfoSwipe.instance.ActivateOnCharacter(this.characterModelRef, I2.Loc.ScriptLocalization.Combat.Alerted, false);
		yield return new WaitForSeconds(1f);
		yield break;
	}
}
