/*
 * Pushes a selected unit straight away from the caster along the grid and damages it, plus any
 * character it runs into. PowerAction plays the caster's FX and attack and waits out the weapon
 * impact delay. Barriers, turrets and leeches then take damage without moving. For other targets,
 * a line of cells is fetched starting from the caster's cell. A single cell counts as a wall and
 * deals double damage. Otherwise the target takes normal damage and slides over successive
 * collectible cells until a blocked cell, where it bumps halfway in and back. It is then moved to
 * the last collectible cell reached. ActivateOnCharacter runs the same action on a unit given
 * directly.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialRepulsion : SpecialPowerSelectUnit {

	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float damageScalar = 2f;
	public TriggerStandard collisionFX;

	public float damageScaleOrganic = 1.5f;
	public float damageScaleCyber = 1.75f;
	public float damageScaleMutant = 1.5f;
	/// <summary>
	/// Left at 0 by default, so obstacle targets take no push damage unless the field is set.
	/// </summary>
	public float damageScaleObstacle;

	public TriggerStandard knockedBackTrailFX;

	//--------------------------------------------

	public override string GetPowerName() {
		return I2.Loc.ScriptLocalization.Power_Name.Repulsion;
	}

	public override string GetDescription() {
		return I2.Loc.ScriptLocalization.Power_Desc.Repulsion;
	}

	public override string GetDamageString() {
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithStrength;
	}
	public override string GetDetailedDamageString() {
		// Without a caster there is no stat to scale from, so the generic string is returned. The
		// Mutant placeholder uses the OUTSIDER race.
		if(characterStateController!=null) {
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		} else {
			return GetDamageString();
		}
	}

	//----------------------------------

	protected int GetDamage(CharacterRace race) {
			// Example: strength 10 and scalar 2 give 20. Organic ×1.5 gives 30 and cyber ×1.75
			// gives 35. Races not listed keep 20.
			float damage = characterStateController.GetStat(scaledByStat) * damageScalar;
			
			if(race==CharacterRace.ORGANIC) {
				damage *= damageScaleOrganic;
			} else if(race==CharacterRace.CYBER) {
				damage *= damageScaleCyber;
			} else if(race==CharacterRace.OUTSIDER) {
				damage *= damageScaleMutant;
			} else if(race==CharacterRace.OBSTACLE) {
				damage *= damageScaleObstacle;
			}
			
			return Mathf.RoundToInt(damage);
	}

	protected int GetCollisionDamage() {
		// Collision damage is the raw stat, so strength 10 deals 10 to a unit that is bumped.
		return Mathf.RoundToInt((float)characterStateController.GetStat(scaledByStat));
	}

	public IEnumerator ActivateOnCharacter(CharacterStateControl c) {
		// Sets the target and runs PowerAction directly. No cost is paid here.
		targetCharacter = c;
		yield return StartCoroutine(PowerAction());
	}

	protected override IEnumerator PowerAction() {
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);

		yield return new WaitForSeconds(0.5f);
		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);

		// The delay is read before the weapon fires, so damage lands once the impact delay has
		// passed.
		float delay = characterStateController.weapon.weaponImpactDelay;
		characterStateController.weapon.weaponRender.WeaponActivate(targetCharacter);
		yield return new WaitForSeconds(delay);


		bool showHit = false;
		// These unit types only take damage and are never moved.
		if(targetCharacter is DestructibleBarrierStateControl) {
			showHit = true;
		}
		if(targetCharacter is TurretStateControl) {
			showHit = true;
		}
		if(targetCharacter is MutantLeechStateControl) {
			showHit = true;
		}

		if(showHit) {
			StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true, null));
		} else {
			Vector3 dV = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);

			// Rounding the vector's z and x gives the row and column step for the line.
			int rowDirection = Mathf.RoundToInt(dV.z);
			int colDirection = Mathf.RoundToInt(dV.x);

			// The loop below starts at index 1, and a one-entry list is handled as the target
			// being against a wall.
			List<FieldElement> blastFieldElements = GameField.instance.GetFieldElementLine(rowDirection, colDirection, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);

			// This is the lerp rate per second, so each move step takes about 0.06 s.
			float movementSpeed = 16.666668f;

			if(blastFieldElements.Count==1) { // hits a wall
				// Example: a base damage of 30 becomes 60 against a wall.
				int dmg = GetDamage(targetCharacter.characterRace)*2;
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, dmg, "", true, true, true, true, null));
			} else {
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true, null));

				knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
				knockedBackTrailFX.Activate();

				// If no collectible cell is reached, this stays the current cell and the target is
				// not moved on the grid.
				FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;

				for(int i=1; i<blastFieldElements.Count; i++) {

					// A collectible cell can be passed, so the target slides onto its locator and
					// the loop continues to the next cell.
					if(blastFieldElements[i].GetCollectible()) {
						finalFieldElementOfTarget = blastFieldElements[i];

						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = blastFieldElements[i].GetLocator().position;
					
						while(lerp<1.0f) {
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							
							yield return null;
						}

					} else {
						// In this branch endPosition holds the target's current position, and
						// startPosition is moved to the halfway point toward the blocking cell.
						// The first lerp goes out and the last one comes back.
						float lerp = 0.0f;
						
						
						Vector3 endPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 startPosition = blastFieldElements[i].GetLocator().position;
						Vector3 diffVector = startPosition - endPosition;
						startPosition = endPosition + diffVector * 0.5f;
						
						while(lerp<1.0f) {
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(endPosition, startPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							
							yield return null;
						}
						
						yield return new WaitForSeconds(0.05f);

						// Only a Character in the blocking cell is hurt. The pushed target's model
						// is passed as the damage source.
						FieldElementObject obj = blastFieldElements[i].GetObject();
						if(obj) {
							if(obj is Character) {
							
								Character c = obj as Character;
								if(c) {
									StartCoroutine(c.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, targetCharacter.characterModelRef.transform.position, GetCollisionDamage(), "", true, true, true, true, null));
									
									collisionFX.transform.position = c.preferredAttackTransform.position;
									collisionFX.Activate();
									
								}
								
							}
						}

						lerp = 0.0f;
						
						while(lerp<1.0f) {
							lerp = Mathf.Clamp01(lerp + Time.deltaTime * movementSpeed);
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							
							yield return null;
						}

						// The slide stops at the first blocked cell.
						break;
					}
				}
				knockedBackTrailFX.Deactivate();

				// A target killed by the push is not moved to the new cell.
				if(targetCharacter.IsAlive()) {
					if(finalFieldElementOfTarget!=targetCharacter.characterFieldElement) {
						
						// The old cell is cleared and only the destination's collectible is picked
						// up and removed, then the target is placed and its cell reference is
						// updated.
						targetCharacter.characterFieldElement.RemoveObject();

						Collectible c = finalFieldElementOfTarget.GetCollectible();
						if(c) {
							c.PickedUp();
							finalFieldElementOfTarget.RemoveObject();
						}

						yield return StartCoroutine(finalFieldElementOfTarget.PlaceObject(targetCharacter.characterModelRef, true, false));
						targetCharacter.SetCharacterFieldElement(finalFieldElementOfTarget);
					}
				}

				// Runs after every sliding push, even when the target did not move.
				CollectibleControl.instance.RespawnCollectibles();
			}
		}
		yield return new WaitForSeconds(0.5f);
	}

}
