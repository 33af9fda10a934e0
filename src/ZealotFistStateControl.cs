/*
 * Gives a melee enemy a knockback on its weapon hits, optionally alternating with a melee
 * power-charge drain on players. Before each attack it subscribes to the target's damage event.
 * The handler unsubscribes, checks that the damage came from this weapon, and starts the knockback
 * or drain. The knockback walks a grid line built from the attacker's tile and the direction to
 * the target. It slides the target across collectible tiles, bumps it into the first other tile
 * and splashes damage onto any character there, then settles it and respawns collectibles.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ZealotFistStateControl : EnemyStateControl
{
	/// <summary>
	/// Damage dealt to a character the knocked-back target bumps into.
	/// </summary>
	public int specialSplashDamage = 5;

	public TriggerStandard knockedBackTrailFX;
	public TriggerStandard collisionFX;

	/// <summary>
	/// Target of the attack in progress; set before the base attack and cleared by the damage
	/// handler.
	/// </summary>
	private CharacterStateControl specialAttackTarget;

	// Power drain
	public bool usePowerDrainBehaviour = false;
	/// <summary>
	/// Flips after each qualifying hit while power drain is on; starting from false, hits 1 and 3
	/// knock back and hits 2 and 4 drain a player.
	/// </summary>
	public bool nextAtttackIsPowerDrain = false;

	protected override IEnumerator AttackActionCoroutine(FieldElement attackThisElement, Character attackThisCharacter)
	{
		specialAttackTarget = attackThisCharacter.characterStateControl;
		// Subscribing before the base attack lets the handler see the hit this attack causes.
		attackThisCharacter.characterStateControl.receiveDamageEvents += CharacterReceivedDamage;
		yield return StartCoroutine(base.AttackActionCoroutine(attackThisElement, attackThisCharacter));
	}

	private void CharacterReceivedDamage(CharacterStateControl characterDamaged, MonoBehaviour damageSource, int damage)
	{
		// Unsubscribes on the first damage event received, whatever its amount or source, so each
		// subscription triggers at most one reaction.
		characterDamaged.receiveDamageEvents -= CharacterReceivedDamage;

		if (damage > 0)
		{
			if (specialAttackTarget && specialAttackTarget == characterDamaged && damageSource == weapon)
			{
				if ( !usePowerDrainBehaviour )
				{
					StartCoroutine(KnockBackAction(characterDamaged));
				}

				// Power DRAIN
				else
				{
					if ( nextAtttackIsPowerDrain )
					{
						// PLAYER
						if ( characterDamaged is PlayerStateControl)
						{
							StartCoroutine(DrainTargetPowerCharge(characterDamaged as PlayerStateControl, SpecialPower.SpecialType.Melee));
						}
						// OTHERS REGULAR KNOCKBACK
						else
						{
							// Non-players are knocked back even on a drain hit.
							StartCoroutine(KnockBackAction(characterDamaged));
						}
					}
					else
					{
						StartCoroutine(KnockBackAction(characterDamaged));
					}

					nextAtttackIsPowerDrain = !nextAtttackIsPowerDrain;
				}

			}
		}
		specialAttackTarget = null;
	}

	private IEnumerator KnockBackAction(CharacterStateControl targetCharacter)
	{
		// DestructibleBarrierStateControl, TurretStateControl and MutantLeechStateControl targets
		// stay put; for them nothing else in this routine runs.
		bool allowKnockback = true;

		if (targetCharacter is DestructibleBarrierStateControl)
		{
			allowKnockback = false;
		}

		if (targetCharacter is TurretStateControl)
		{
			allowKnockback = false;
		}

		if (targetCharacter is MutantLeechStateControl)
		{
			allowKnockback = false;
		}

		if (allowKnockback)
		{

			// Check if anything is along this line
			Vector3 perpendicularDir = Character.CreateDirectionVector(characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);

			// The attacker-to-target direction, rounded to a one-tile row and column step.
			int row = Mathf.RoundToInt(perpendicularDir.z);
			int col = Mathf.RoundToInt(perpendicularDir.x);

			// Pickups on every element of the line, index 0 included, are gathered now and handed
			// to the target once it stops.
			List<Pickup> pickupsOnLine = new List<Pickup>();
			List<FieldElement> fieldElements = GameField.instance.GetFieldElementLine(row, col, characterFieldElement.FieldElementRow, characterFieldElement.FieldElementCol);
			for (int i = 0; i < fieldElements.Count; i++)
			{
				if (fieldElements[i].pickups.Count > 0)
				{
					for (int j = 0; j < fieldElements[i].pickups.Count; j++)
					{
						pickupsOnLine.Add(fieldElements[i].pickups[j]);
					}
				}
			}

			// About 16.7 per second, so each slide or bump leg takes roughly 0.06 seconds whatever
			// the distance.
			float movementSpeed = (1.0f / 0.06f) * 1;

			// Simple character push away or mutant/base pull towards
			if (fieldElements.Count > 1)
			{
				// Move Trail FX to the target and activate it.
				knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
				knockedBackTrailFX.Activate();

				FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;

				// Index 0 is skipped. The target slides over collectible tiles and stops before
				// the first tile without one; if every later tile has one, it ends on the last.
				for (int i = 1; i < fieldElements.Count; i++)
				{
					// We need to finally place the defender somewhere...

					// Not empty? So... Collectible!
					if (fieldElements[i].GetCollectible())
					{
						finalFieldElementOfTarget = fieldElements[i];
						float lerp = 0;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElements[i].GetLocator().position;

						while (lerp < 1)
						{
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							yield return null;
						}

					}
					// else Collision, who did we hit - Attacker takes damage
					else
					{
						float lerp = 0;
						Vector3 endPosition = targetCharacter.characterModelRef.transform.position;
						// We might have a character?
						Vector3 startPosition = fieldElements[i].GetLocator().position;
						Vector3 diff = startPosition - endPosition;
						// The target moves only halfway toward the blocking tile and back, a bump
						// rather than a move.
						startPosition = endPosition + diff * 0.5f;

						while (lerp < 1)
						{
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(endPosition, startPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							yield return null;
						}

						// SPLASH DAMGE IMPACT - or also Environment FX
						yield return new WaitForSeconds(0.05f);
						FieldElementObject fieldObject = fieldElements[i].GetObject();

						if (fieldObject && fieldObject is Character)
						{
							Character characterHit = fieldObject as Character;
							if (characterHit)
							{
								// Splash damage is credited to the knocked target's model, not to
								// this enemy.
								StartCoroutine(characterHit.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, targetCharacter.characterModelRef.transform.position, specialSplashDamage, "", true, true, true, true));
								collisionFX.transform.position = characterHit.preferredAttackTransform.position;
								collisionFX.Activate();
							}
						}

						lerp = 0;
						while (lerp < 1)
						{
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							yield return null;
						}
						break;
					}
				}

				knockedBackTrailFX.Deactivate();

				// Pickup any collectibles along this line for the target if it wasnt destructible barrier (nicked/destroyed etc)
				if (pickupsOnLine != null)
				{
					if (pickupsOnLine.Count > 0)
					{
						for (int i = 0; i < pickupsOnLine.Count; i++)
						{
							if (pickupsOnLine[i] != null)
							{
								pickupsOnLine[i].PickedUp(targetCharacter);
							}
						}
					}
				}

				// A target killed on the way is not re-placed on the grid.
				if (targetCharacter.IsAlive())
				{
					if (finalFieldElementOfTarget != targetCharacter.characterFieldElement)
					{
						// The old tile is cleared and any collectible on the new tile is picked up
						// and removed. The model is placed, and only then is the field element
						// updated.
						targetCharacter.characterFieldElement.RemoveObject();

						// Collectible, remove it
						Collectible collectible = finalFieldElementOfTarget.GetCollectible();
						if (collectible)
						{
							collectible.PickedUp();
							finalFieldElementOfTarget.RemoveObject();
						}

						yield return StartCoroutine(finalFieldElementOfTarget.PlaceObject(targetCharacter.characterModelRef, true));

						targetCharacter.SetCharacterFieldElement(finalFieldElementOfTarget);
					}
				}

				CollectibleControl.instance.RespawnCollectibles();
			}

		}
	}
}
