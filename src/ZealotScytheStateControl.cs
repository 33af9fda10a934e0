using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Ranged enemy that alternates turns between a Ranged power drain and setting up an overwatch that
/// strikes hostiles entering its range.
/// </summary>
public class ZealotScytheStateControl : EnemyStateControl
{
	public float weaponRangeOverwatch	=	1.0f;
	public int overwatchStrength		=	15;

	private bool canDoOverwatch;

	public bool specialOn
	{
		get; private set;
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// Overwatch from the previous turn is dropped at the start of the scythe's next turn.
		if (specialOn)
		{
			DeactivateSpecialPower(true);
			yield return new WaitForSeconds(1.5f);
		}

		yield return StartCoroutine(base.StartPhaseCoroutine());
	}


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
				// evaluate movement. Once completed, set the AI to 'turnEnded'.
				if (!evaluatedMovement)
				{
					evaluatedMovement = true;
					CreateMovementPath();
					running = true;
				}
				//end turn if we just attacked, just do another, do we want another pause?
				else
				{
					// Attack / Move
					CharacterStateControl closestCharacter = characterVision.ClosestHostileInRange();
					if (closestCharacter != null && persistentStateControl.CanAttack())
					{
						// Attack!
						yield return StartCoroutine(AttackActionCoroutine(closestCharacter.characterFieldElement, closestCharacter.characterModelRef));

						// The drain only happens on turns where the overwatch is not due, so the
						// two alternate.
						if ( closestCharacter is PlayerStateControl && !canDoOverwatch)
						{
							StartCoroutine(DrainTargetPowerCharge(closestCharacter as PlayerStateControl, SpecialPower.SpecialType.Ranged));
						}
					}
					else
					{
						// no possible attack and no possible movement, end turn early
						turnEnded = true;
						running = true;
					}

					// Do overwatch check after regular attack, as it takes place after an ATTACK INDEPENDENT of a powercharge attack
					// Validate range check + free overwatchStrength, then do Overwatch!
					if (canDoOverwatch && persistentStateControl.CanAttack() && CheckOverwatchAreaClear())
					{
						yield return StartCoroutine(ActivateSpecialPower());
					}

					// Move
					if (movementPath == null || movementPath.Count == 0 || !persistentStateControl.CanMove() )
					{
						turnEnded = true;
					}
					else
					{
						yield return new WaitForSeconds(0.5f);
					}

					// Toggle alternation that determines wether to do overwatch
					canDoOverwatch = !canDoOverwatch;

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

	private bool CheckOverwatchAreaClear( )
	{
		// Check if there is anyone around us
		List<FieldElement> fieldElementsArea = GameField.instance.GetCustomGridAsList(characterFieldElement, (int)weaponRangeOverwatch);
		for (int i = 0; i < fieldElementsArea.Count; i++)
		{
			if (fieldElementsArea[i].GetCharacterStateControl() != null)
			{
				if (IsHostile(fieldElementsArea[i].GetCharacterStateControl()))
				{
					return false;
				}
			}
		}
		return true;
	}

	public override void CheckForOverwatchAgainstTarget(CharacterStateControl targetCharacter, ref List<MasterControl.OverWatchAction> overwatchAction)
	{
		if (specialOn)
		{
			// Barriers never trigger the overwatch strike.
			if ( IsHostile(targetCharacter) && !(targetCharacter is DestructibleBarrierStateControl) )
			{
				if (characterVision.ObjectInRange(targetCharacter.characterFieldElement))
				{
					overwatchAction.Add(new MasterControl.OverWatchAction(SpecialPowerAction));
				}
			}
		}
	}

	private IEnumerator SpecialPowerAction(CharacterStateControl targetCharacter)
	{
		Vector3 diff = targetCharacter.characterModelRef.transform.position - characterModelRef.transform.position;
		diff.y = 0;
		characterModelRef.SetRotationFromLookDirection(diff, false);
		characterModelRef.SetRotationSpeedMax();
		characterModelRef.animator.CrossFade("SpecialAttack", 0.05f);

		WeaponRenderZealotScythe scytheRenderer = weapon.weaponRender as WeaponRenderZealotScythe;
		scytheRenderer.attackFX.Activate();
		scytheRenderer.ShowImpactFXOnCharacter(targetCharacter);

		PersistentEffectSetupData[] persistentEffectParams = new PersistentEffectSetupData[]
				{ new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Bleed, true)};        

		// The strike deals overwatchStrength damage and applies Bleed.
		StartCoroutine(targetCharacter.ReceiveDamage(weapon, characterModelRef.transform.position, overwatchStrength, "",
									true, true, true, true, persistentEffectParams));

		// Character rotation preference
		bool targetRotatesWhenMoving = false;
		targetRotatesWhenMoving = targetCharacter.characterModelRef.rotatesWhenMoving;
		// Turned off during the 360 degree spin so movement does not override the rotation, then
		// restored.
		targetCharacter.characterModelRef.rotatesWhenMoving = false;

		float lerp = 0;
		float speed = (1.0f / 0.3f) * 1;
		Vector3 startRotation = targetCharacter.characterModelRef.transform.eulerAngles;
		Vector3 endRotation = startRotation;
		// Adding 360 makes the lerp spin the target one full turn in about 0.3 seconds.
		endRotation.y += 360.0f;

		// Rotate Character
		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			targetCharacter.characterModelRef.transform.eulerAngles = Vector3.Lerp(startRotation, endRotation, lerp);
			yield return null;
		}

		// Restore characters rotation preference
		targetCharacter.characterModelRef.rotatesWhenMoving = targetRotatesWhenMoving;
		yield return new WaitForSeconds(0.2f);

		// Turn off FX on character
		DeactivateSpecialPower(false);

		yield return new WaitForSeconds(2.0f);
	}

	private IEnumerator ActivateSpecialPower()
	{
		if (!persistentStateControl.CanUsePower())
		{
			yield break;
		}
		
		characterModelRef.SFX(eSFX.ATTACK_2);
		specialOn = true;
		characterModelRef.animator.CrossFade("Special", 0.1f);
		(weapon.weaponRender as WeaponRenderZealotScythe).attackFX.Activate();
		yield return new WaitForSeconds(0.25f);
		// Vision is narrowed to the overwatch range and kept active so hostiles entering it are
		// detected.
		characterVision.SetCustomViewDistance(weaponRangeOverwatch);
		characterVision.ForceKeepActive(true);

	}

	private void DeactivateSpecialPower(bool handleAnimation)
	{
		characterModelRef.StopSFX(eSFX.ATTACK_2);
		specialOn = false;
		characterVision.ResetViewDistance();
		characterVision.ForceKeepActive(false);
		characterVision.Deactivate(0.1f);
		if (handleAnimation)
		{
			characterModelRef.animator.CrossFade("Idle", 0.3f);
		}

		(weapon.weaponRender as WeaponRenderZealotScythe).attackFX.Deactivate();
	}
}
