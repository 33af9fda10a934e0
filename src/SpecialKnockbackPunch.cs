/*
 * Strikes one selected unit and knocks it away from the attacker across the grid. PowerAction
 * plays the wind-up and weapon animation and waits for the weapon's impact delay. It then either
 * damages the target in place, or damages it and slides it through the line of cells beyond. The
 * push has no distance cap, no stun and no immunity check, and a blocking character takes half the
 * power's damage. Collectibles respawn after a push.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialKnockbackPunch : SpecialPowerSelectUnit {

	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float damageScaleOrganic = 1.0f;
	public float damageScaleCyber = 1.0f;
	public float damageScaleMutant = 1.0f;
	
	public TriggerStandard collisionFX;
	public TriggerStandard knockedBackTrailFX;

	public override string GetPowerName() {
		return ScriptLocalization.Power_Name.KnockbackPunch;
	}
	public override string GetDescription() {
		return ScriptLocalization.Power_Desc.KnockbackPunch;
	}
	public override string GetDamageString() {
		return ScriptLocalization.Power_Damage.ScalesWithStrength;
	}
	public override string GetDetailedDamageString() {
		if(characterStateController != null) {
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		else {
			return GetDamageString();
		}
	}
	/// <summary>
	/// Zombie leeches are rejected before the base class's own target rules run.
	/// </summary>
	protected override bool IsValidTarget(CharacterStateControl characterState)
	{
		if (characterState.characterType == CharacterType.ZombieLeech)
		{
			return false;
		}
		return base.IsValidTarget(characterState);
	}
	/// <summary>
	/// Caster's scaledByStat value times the per-race scale. OBSTACLE and any other unlisted race
	/// get the raw stat, since there is no obstacle case here.
	/// </summary>
	protected int GetDamage (CharacterRace race) {
		float damage = characterStateController.GetStat(scaledByStat);
		if(race == CharacterRace.ORGANIC) {
			damage *= damageScaleOrganic;
		}
		else if(race == CharacterRace.CYBER) {
			damage *= damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER) {
			damage *= damageScaleMutant;
		}
		return Mathf.RoundToInt(damage);
	}

	protected override IEnumerator PowerAction () {
		yield return new WaitForSeconds(0.25f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		yield return new WaitForSeconds(0.5f);
		characterStateController.characterModelRef.AttackInit(targetCharacter.characterModelRef);
		float impactDelay = characterStateController.weapon.weaponImpactDelay;
		characterStateController.weapon.weaponRender.WeaponActivate(targetCharacter);
		
		// Damage and any knockback start only after the weapon's impact delay has elapsed.
		yield return new WaitForSeconds(impactDelay);
		
		// Turrets, mutant leeches and destructible barriers are damaged where they stand and never
		// moved.
		bool noPushback = false;
		if(targetCharacter is DestructibleBarrierStateControl) {
			noPushback = true;
		}
		if(targetCharacter is TurretStateControl) {
			noPushback = true;
		}
		if(targetCharacter is MutantLeechStateControl) {
			noPushback = true;
		}
		if(noPushback) {
			StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true));
		}
		else {
			Vector3 directionVector = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);
			int roundedZ = Mathf.RoundToInt(directionVector.z);
			int roundedX = Mathf.RoundToInt(directionVector.x);
			// Direction runs from caster to target, rounded to grid steps. The line starts at the
			// caster's cell, and a one-cell line means only damage is dealt.
			List<FieldElement> fieldElementLine = GameField.instance.GetFieldElementLine(roundedZ, roundedX, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			// About 16.7 per second, so each slide lasts roughly 0.06 s.
			float movementSpeed = 1.0f / 0.06f;
			if(fieldElementLine.Count == 1) {
				int damage = GetDamage(targetCharacter.characterRace);
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, damage, "", true, true, true, true));
			}
			else {
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true));
				knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
				knockedBackTrailFX.Activate();
				FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;
				// Nothing limits the distance: the target keeps moving while consecutive cells
				// hold collectibles and stops at the first cell that does not.
				for (int i = 1; i < fieldElementLine.Count; i++) {
					if(fieldElementLine[i].GetCollectible()) {
						finalFieldElementOfTarget = fieldElementLine[i];
						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElementLine[i].GetLocator().position;
						while (lerp < 1.0f) {
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							// A ghost hammer is reset to its aim phase on every frame it is being
							// moved.
							if(targetCharacter is GhostHammerStateControl) {
								((GhostHammerStateControl)targetCharacter).ResetToAimPhase();
							}
							yield return null;
						}
					}
					else {
						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElementLine[i].GetLocator().position;
						Vector3 totalDelta = endPosition - startPosition;
						endPosition = startPosition + (totalDelta * 0.5f);
						while (lerp < 1.0f) {
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							if(targetCharacter is GhostHammerStateControl) {
								((GhostHammerStateControl)targetCharacter).ResetToAimPhase();
							}
							yield return null;
						}
						//Check for collision
						yield return new WaitForSeconds(0.05f);
						FieldElementObject blockingObject = fieldElementLine[i].GetObject();
						if(blockingObject && blockingObject is Character) {
							Character character = blockingObject as Character;
							if(character) {
								// The struck character takes half the power's damage against the
								// pushed target's race, rounded: 15 becomes 7.5, which
								// Mathf.RoundToInt turns into 8.
								StartCoroutine(character.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, targetCharacter.characterModelRef.transform.position, Mathf.RoundToInt(GetDamage(targetCharacter.characterRace) * 0.5f), "", true, true, true, true));
								collisionFX.transform.position = character.preferredAttackTransform.position;
								collisionFX.Activate();
							}
						}
						//whether hits object or not, end at this location
						lerp = 0.0f;
						// Slides back from the halfway point to the start, so a bounce never
						// changes the target's cell.
						while (lerp < 1.0f) {
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(endPosition, startPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							yield return null;
						}
						break;
					}
				}
				knockedBackTrailFX.Deactivate();
				//Move target to the field element
				if(targetCharacter.IsAlive() && finalFieldElementOfTarget != targetCharacter.characterFieldElement) {
					targetCharacter.characterFieldElement.RemoveObject();
					Collectible collectible = finalFieldElementOfTarget.GetCollectible();
					if(collectible) {
						collectible.PickedUp();
						finalFieldElementOfTarget.RemoveObject();
					}
					yield return StartCoroutine(finalFieldElementOfTarget.PlaceObject(targetCharacter.characterModelRef));
					targetCharacter.SetCharacterFieldElement(finalFieldElementOfTarget);
				}
				// Runs only when the target was pushed, not in the one-cell or no-pushback cases.
				CollectibleControl.instance.RespawnCollectibles();
			}
		}
		yield return new WaitForSeconds(0.5f);
	}
}
