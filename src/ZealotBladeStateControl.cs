using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Melee enemy that can charge along a straight line of collectibles into the furthest hostile for
/// double damage.
/// </summary>
public class ZealotBladeStateControl : EnemyStateControl
{
	// Path length check
	public const int minPathDistanceForSpecial = 3;	

	// If attack was performed within path, should we block drain action?
	private bool didPerformPathAttack;

	public bool specialAttackActive
	{
		get; private set;
	}

	protected override IEnumerator StartPhaseCoroutine()
	{
		// Reset every turn so only a charge made this turn blocks the power drain.
		didPerformPathAttack = false;
		return base.StartPhaseCoroutine();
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
					// Evaluate path to give us the best chance for a critical hit on our target
					List<FieldElement> bladePath = ((ZealotBladePathFinder)enemyPathFinder).CreateDirectPathToFurthestEnemy();
					
					// If path exists, now check if we can also attack and a long range
					if (bladePath != null && bladePath.Count >= minPathDistanceForSpecial && persistentStateControl.CanMove() && persistentStateControl.CanAttack())
					{
						didPerformPathAttack = true;
						yield return StartCoroutine(CreateBladePath(bladePath));
					}
					else
					{
						CreateMovementPath();
					}
					evaluatedMovement = true;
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

						// A turn that already used the charge does not also drain the player's
						// Will charge.
						if ( !didPerformPathAttack && closestCharacter is PlayerStateControl)
						{
							StartCoroutine(DrainTargetPowerCharge(closestCharacter as PlayerStateControl, SpecialPower.SpecialType.Will));
						}

					}
					else
					{
                        CreateMovementPath();

                        // No usable path ends the turn instead of waiting for a move that will not
                        // happen.
                        if (movementPath == null || movementPath.Count == 0)
                        {
                            turnEnded = true;
                        }
                        else
                        {
						    yield return new WaitForSeconds(0.5f);
                        }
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
	/// Runs the charge: collects tiles along the line, slides to the tile before the target, then
	/// hits for double damage.
	/// </summary>
	private IEnumerator CreateBladePath(List<FieldElement> path)
	{
		ZealotBlade zealotBladeCharacter = characterModelRef as ZealotBlade;
		Collectible collectibleRef;

		// Sanity checks, though this is expected to be pre-checked
		if (path.Count < minPathDistanceForSpecial)
		{
			yield break;
		}

		// These scenarios should ideally be check'd before this action executes!
		FieldElement elementDestination = path[path.Count - 2];
		Character attackTarget = path[path.Count - 1].GetCharacter();

		if (elementDestination == null || attackTarget == null)
		{
			yield break;
		}

		// Activate
		numActionsRemainThisTurn = 0;
		evaluatedMovement = true;

		specialAttackActive = true;
		zealotBladeCharacter.SpecialBegin();

		// Lets do the rotation towards the direction
		Vector3 startPosition = characterFieldElement.GetLocator().position;
		Vector3 endPosition = elementDestination.GetLocator().position;

		characterModelRef.SetRotationSpeedMax();
		characterModelRef.SetRotationFromLookDirection(endPosition - startPosition, false);

		// Delay between path steps
		WaitForSeconds delayTime = new WaitForSeconds(0.2f);

		// Collect everything on the path for later
		for (int i = 0; i < path.Count; i++)
		{
			collectibleRef = path[i].GetCollectible();
			if (collectibleRef)
			{
				collectibleRef.Spawn(CollectibleType.Melee, 0);
				EnvironmentControl.instance.ShowTileChangeFX(path[i]);
			}
			yield return delayTime;
		}

		// Animate forward
		yield return new WaitForSeconds(0.1f);

		zealotBladeCharacter.SpecialRun();

		float distFrom = (startPosition - endPosition).magnitude;
		// Slide time scales with distance: 4 units gives speed 10 per second, about 0.1s.
		float distMoveFrameSpeed = 1.0f / (0.025f * distFrom);
		float lerp = 0.0f;

		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * distMoveFrameSpeed);
			characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
			yield return null;
		}

		// Trail FX off
		zealotBladeCharacter.specialAttackFX.Deactivate();

		// Do the attack strength now and deliver to target!
		int attackStrength = CalculateFinalAttackValue(attackTarget.characterStateControl);
		// Charge hits double the normal attack, e.g. 12 becomes 24.
		attackStrength = Mathf.RoundToInt(attackStrength * 2.0f);
		characterModelRef.AttackInit(attackTarget);

		float delay = weapon.weaponImpactDelay;
		// Impact delay is zeroed only for this hit so damage lands immediately, then the weapon's
		// delay is restored.
		weapon.weaponImpactDelay = 0.0f;
		weapon.CharacterAttackInit(attackTarget.characterStateControl, attackStrength);
		weapon.weaponImpactDelay = delay;

		// Pickup the final collectible
		collectibleRef = elementDestination.GetCollectible();
		if (collectibleRef)
		{
			collectibleRef.PickedUp();
		}

		// Set ZealotBlade as the position representative
		elementDestination.RemoveObject();
		characterFieldElement.RemoveObject();
		SetCharacterFieldElement(elementDestination);
		yield return StartCoroutine(elementDestination.PlaceObject(characterModelRef, false));

		EnvironmentControl.instance.activeObjectFX.transform.position = elementDestination.GetLocator().position;

		// Collect pickups on the final path now.
		WaitForSeconds delayBetweenPickups = new WaitForSeconds(0.1f);
		for (int i = 0; i < path.Count; i++)
		{
			Collectible item = path[i].GetCollectible();
			if (item)
			{
				path[i].RemoveObject();
				item.PickedUp();
				yield return delayBetweenPickups;
			}
		}

		yield return new WaitForSeconds(1.0f);

		// Collectibles picked up along the line are refilled once the charge ends.
		CollectibleControl.instance.RespawnCollectibles();
		specialAttackActive = false;
	}

}
