/*
 * Runs one enemy turn as a coroutine loop that either attacks the closest hostile in range, heals
 * wounded allies through a self-damaging blood pact, or moves. A later pass may face hostiles and
 * heal itself. evaluatedMovement splits the first pass (attack, pact or new path) from the
 * follow-up pass (re-path, face and purify, or wait). Each pass makes one decision and leaves the
 * loop. Hits on a player also start a health power-charge drain that runs alongside the turn.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZealotAngelStateControl : EnemyStateControl
{
	public TriggerStandard bloodFXSource;
	/// <summary>
	/// Supplies one trigger per healed target; when it hands back none, that target is still healed
	/// but shows no blood FX.
	/// </summary>
	public TriggerPool bloodFXTargetPool;

	//MELEE
	protected override IEnumerator EvaluateTurnPhaseCoroutine()
	{
		state = CharacterStateControl.State.EvaluateTurn;
		
		bool running = false;
		while (!running)
		{
			//breathing space
			yield return 0;
			
			//AI requested to end turn
			if ( endTurnRequested )
			{
				turnEnded = true;
				running = true;
			}
			
			//check for incapacitation
			else if ( !IsAlive() )
			{
				turnEnded = true;
				running = true;
			}
			
			//fail-safe
			else if ( MasterControl.instance.currLevelControl.isCompletedOrFailed() )
			{
				turnEnded = true;
				running = true;
			}
			
			//we have actions remaining see what we can do
			else if ( numActionsRemainThisTurn > 0 )
			{
				// Current health as a fraction of max, left at 0 when health is 0 so no attack is
				// made. The float casts avoid integer division: 3 of 20 gives 0.15, below the 0.2
				// an attack needs.
				float attackThreshold = 0.0f;
				if (currHealth > 0)
				{
					attackThreshold = (float)currHealth / (float)currMaxHealth;
				}

				CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange();

				// evaluate movement. Once completed, set the AI to 'turnEnded'.
				if (!evaluatedMovement)
				{
					// The pact is only tried when this stays false.
					bool performedAttack = false;

					// Check if we can attack
					// Principle behaviour is to prioritise attack over movement as often as possible
					if (closestCharacter && attackThreshold > 0.2f && closestCharacter != null && persistentStateControl.CanAttack())
					{
						// Attack!
						yield return StartCoroutine(AttackActionCoroutine(closestCharacter.characterFieldElement, closestCharacter.characterModelRef));

						if (closestCharacter is PlayerStateControl)
						{
							// Started without yield, so the drain runs alongside the rest of the
							// turn.
							StartCoroutine(DrainTargetPowerCharge(closestCharacter as PlayerStateControl, SpecialPower.SpecialType.Health));
						}
						performedAttack = true;
					}

					bool performedSpecial = false;
					// The pact needs both no attack and no hostile in range; a hostile in range
					// that was skipped for low health leads straight to movement instead.
					if (!performedAttack && !closestCharacter)
					{
						List<CharacterStateControl> targetsToHealAndSelf = CheckForSpecialTarget();

						if (targetsToHealAndSelf.Count > 0)
						{
							yield return StartCoroutine(SpecialBloodPact(targetsToHealAndSelf));
							performedSpecial = true;
						}
					}

					// Movement is planned after an attack too; only the pact skips it, since the
					// pact zeroes the remaining actions.
					if (!performedSpecial)
					{
						CreateMovementPath();
					}
					
					evaluatedMovement = true;
					running = true;
				}
				//end turn if we just attacked, just do another, do we want another pause?
				else
				{
					// Cleared first so a stale path from the first pass cannot count as movement
					// in the check below.
					movementPath = null;
						if (persistentStateControl.CanMove())
						{
							CreateMovementPath();
						}

						// No movement? Face the enemy if so.
							if ((movementPath == null || movementPath.Count == 0) )
							{
								// Facing and purify both need the ability to move. Each hostile in
								// turn-list order sets the facing in turn, so the last hostile
								// listed is the one faced.
								if (persistentStateControl.CanMove())
								{
									// Rotate towards enemy
									for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
									{
										if (IsHostile(MasterControl.instance.characterTurnList[i]))
										{
											characterModelRef.SetRotationSpeedMax();
											Vector3 rotationDiff = MasterControl.instance.characterTurnList[i].characterModelRef.transform.position - characterModelRef.transform.position;
											rotationDiff.y = 0;
											characterModelRef.SetRotationFromLookDirection(rotationDiff, false);
									}
								}

								// Special use - purify self
								if (currHealth < currMaxHealth)
								{
									yield return StartCoroutine(ShowPurify());
								}
							}

							turnEnded = true;
						}
						else
						{
							// A fresh path exists, so the turn stays open after a short wait.
							yield return new WaitForSeconds(0.1f);
						}
						
						running = true;
				
				}
			}
			//AI has gone through all of his actions and is done for this turn
			else
			{
				turnEnded = true;
				running = true;
			}
		}
	}

	/// <summary>
	/// Returns every character in the turn list that is not this one, not hostile and below max
	/// health; an empty list when none qualify.
	/// </summary>
	private List<CharacterStateControl> CheckForSpecialTarget()
	{
		List<CharacterStateControl> characters = new List<CharacterStateControl>();

		CharacterStateControl character = null;
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			character = MasterControl.instance.characterTurnList[i];

			if (character != this)
			{
				if (!IsHostile(character))
				{
					if (character.currHealth < character.currMaxHealth)
					{
						characters.Add(character);
					}
				}
			}
		}
		return characters;
	}

	private IEnumerator ShowPurify()
	{
		if (!persistentStateControl.CanUsePower())
		{
			yield break;
		}

		WaitForSeconds pauseForUI = new WaitForSeconds(1.0f);
		yield return pauseForUI;
		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Combat.Purify);
		yield return pauseForUI;
		characterModelRef.ShowSpecialPowerFX(true);
		characterModelRef.animator.CrossFade("SpecialPurify", 0.1f);

		EnvironmentControl.instance.GetHealthFlashFX().transform.position = this.characterModelRef.transform.position;
		yield return pauseForUI;

		ModifyHealth(5, true);  // Need to bypass Statusbar display and apply it this way!
		ShowHealthUIInfo(5, "");

		yield return pauseForUI;
	}

	private IEnumerator SpecialBloodPact(List<CharacterStateControl> targetCharacters)
	{
		WaitForSeconds pauseForUI = new WaitForSeconds(1.0f);
		yield return pauseForUI;
		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterModelRef, I2.Loc.ScriptLocalization.Combat.BloodPact);
		yield return pauseForUI;
		characterModelRef.ShowSpecialPowerFX(true, true);
		characterModelRef.SFX(eSFX.ATTACK_2);

		yield return new WaitForSeconds(1.4f);

		bloodFXSource.transform.position = characterModelRef.transform.position;
		bloodFXSource.transform.position += Vector3.up;
		bloodFXSource.Activate();

		for (int i = 0; i < targetCharacters.Count; i++)
		{
			CharacterStateControl targetCharacter = targetCharacters[i];
			TriggerStandard bloodTrigger = bloodFXTargetPool.GetTrigger();

			if (bloodTrigger)
			{
				bloodTrigger.transform.position = targetCharacter.characterModelRef.transform.position;
				bloodTrigger.transform.position += Vector3.up;
				bloodTrigger.Activate();
			}

			// Heal is 35% of max health, capped at what is missing: max 20 and current 15 gives 7,
			// the total 22 is over 20, so the heal becomes 5 and health is set to 20.
			int HPIncrease = Mathf.RoundToInt(targetCharacter.currMaxHealth * 0.35f);
			int newHealth = targetCharacter.currHealth + HPIncrease;
			if (newHealth > targetCharacter.currMaxHealth)
			{
				HPIncrease = targetCharacter.currMaxHealth - targetCharacter.currHealth;
				newHealth = targetCharacter.currMaxHealth;
			}
			targetCharacter.SetHealth(newHealth);
			targetCharacter.ShowHealthUIInfo(HPIncrease, "");
			numActionsRemainThisTurn = 0;
		}
		yield return new WaitForSeconds(2.4f);

		// Angel damages itself
		int damage = Mathf.RoundToInt(currMaxHealth * 0.2f);
		// Self-damage is 20% of max health rounded, 6 for max 30, started without waiting and with
		// this character as its own source.
		StartCoroutine(ReceiveDamage(this, transform.position, damage, "", false, false, true, false));
	}
}
