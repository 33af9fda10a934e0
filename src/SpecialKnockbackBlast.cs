/*
 * Pushes each eligible character within range of the caster away along the grid, damaging it and
 * optionally stunning it. CharacterPowerActivated pays the cost, gathers targets from the turn
 * list, plays the ground-pound animation and then starts one DoKnockback coroutine per target, one
 * frame apart. Each DoKnockback reports completion by setting its own slot in
 * knockRoutinesFinished. The activation coroutine polls that list every frame, so collectibles
 * respawn and the field tracker reactivates only after all pushes settle. Init must run before
 * activation because it creates that list.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DarkTonic.MasterAudio;

public class SpecialKnockbackBlast : SpecialPower {

	/// <summary>
	/// Damage dealt to a character that the pushed target bounces into, unless that character's
	/// SpecialCaseHandlingForKnockedBy returns true; it does not scale with any stat or race.
	/// </summary>
	public int collisionDamage = 10;
	public int range = 1;
	/// <summary>
	/// DoKnockback only examines line indices from 1 up to one less than this, so the default 3
	/// lets a target travel at most two cells.
	/// </summary>
	public int maxKnockbackDistance = 3;
	/// <summary>
	/// When true only characters hostile to the caster are gathered; when false every other
	/// character in range is, friendly ones included.
	/// </summary>
	public bool hostileOnly = true;

	public CharacterStat scaledByStat = CharacterStat.Strength;
	public float damageScaleOrganic = 0.25f;
	public float damageScaleCyber = 0.25f;
	public float damageScaleMutant = 0.10f;
	/// <summary>
	/// Left unset this is 0, so OBSTACLE-race targets take no damage from the blast.
	/// </summary>
	public float damageScaleObstacle;
	public bool appliesStun = true;

	public TriggerStandard activateFX;
	/// <summary>
	/// Indexed by target order in CharacterPowerActivated, so this and knockedBackTrailFX need at
	/// least as many entries as there can be targets in range at once.
	/// </summary>
	public TriggerStandard[] collisionFX;
	public TriggerStandard [] knockedBackTrailFX;

	/// <summary>
	/// One flag per running DoKnockback, indexed by the order in which targets were gathered;
	/// cleared and refilled on every activation.
	/// </summary>
	List<bool> knockRoutinesFinished;

	public override string GetPowerName() {
		return ScriptLocalization.Power_Name.KnockbackBlast;
	}
	public override string GetRangeString() {
		return FormatRangeString(1);
	}
	public override string GetDescription() {
		return ScriptLocalization.Power_Desc.KnockbackBlast;
	}
	public override string GetDamageString() {
		return ScriptLocalization.Power_Damage.ScalesWithAgility;
	}
	/// <summary>
	/// Fills the localized template's placeholders with the current damage per race, the mutant
	/// figure coming from the OUTSIDER race; before Init there is no controller, so the generic
	/// string is returned.
	/// </summary>
	public override string GetDetailedDamageString() {
		if(characterStateController != null) {
			return ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		else {
			return GetDamageString();
		}
	}
	/// <summary>
	/// Multiplies the caster's scaledByStat value by the per-race scale, and races not listed keep
	/// the raw stat. Example: a stat of 40 gives 10 for organic and 4 for mutant. Mathf.RoundToInt
	/// rounds halves to even, so 2.5 becomes 2.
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
		else if (race == CharacterRace.OBSTACLE) {
			damage *= damageScaleObstacle;
		}
		return Mathf.RoundToInt(damage);
	}

	public override void Init (CharacterStateControl characterStateController) {
		base.Init(characterStateController);
		knockRoutinesFinished = new List<bool>();
	}

	public override IEnumerator CharacterPowerActivated () {
		// The tracker is switched off for the whole blast and switched back on only at the very
		// end, after every push has finished.
		FieldElementTracker fieldElementTracker = characterStateController.GetComponent<FieldElementTracker>();
		
		if(fieldElementTracker) {
			fieldElementTracker.DeactivateImmediately();
		}
		
		PayCost();
		if(characterStateController is PlayerStateControl) {
			MasterAudio.PlaySoundAndForget("DocAttackChargeHeavy");
		}
		List<CharacterStateControl> inRangeCharacters = new List<CharacterStateControl>();
		List<CharacterStateControl> allCharacters = MasterControl.instance.characterTurnList;
		for (int i = 0; i < allCharacters.Count; i++) {
			// Targets exclude the caster itself and destructible barriers, optionally
			// non-hostiles, and anything not within range of the caster's field element.
			if(allCharacters[i] != characterStateController && 
				((hostileOnly && allCharacters[i].IsHostile(characterStateController)) ||
				!hostileOnly) && 
				!(allCharacters[i] is DestructibleBarrierStateControl) && 
				FieldElementInRange (allCharacters[i].characterFieldElement, characterStateController.characterFieldElement, range)) {
				inRangeCharacters.Add(allCharacters[i]);
			}
		}
		// The caster turns to face only the first target found; with no targets it keeps its
		// facing but still plays the blast.
		if(inRangeCharacters.Count > 0) {
			yield return StartCoroutine(characterStateController.characterModelRef.FacePosition(inRangeCharacters[0].characterFieldElement.GetLocator().position));
		}
		characterStateController.characterModelRef.animator.CrossFade("GroundPound", 0.01f);
		yield return new WaitForSeconds(0.75f);
		MasterAudio.PlaySoundAndForget("GrenadeExplode");
		if(activateFX) {
			activateFX.transform.position = characterStateController.characterModelRef.transform.position;
			activateFX.Activate();
		}
		knockRoutinesFinished.Clear();
		// The flag is added before its coroutine starts because DoKnockback can set it before its
		// first yield, as in the immune case. Each later push starts one frame after the previous
		// one.
		for (int i = 0; i < inRangeCharacters.Count; i++) {
			knockRoutinesFinished.Add(false);
			StartCoroutine(DoKnockback (inRangeCharacters[i], i, knockedBackTrailFX[i], collisionFX[i]));
			yield return new WaitForEndOfFrame();
		}
		bool allKnocksComplete = false;
		// Polls every frame until all flags are true; with no targets the list is empty and the
		// loop exits after a single frame.
		while(!allKnocksComplete) {
			allKnocksComplete = true;
			for (int i = 0; i < knockRoutinesFinished.Count; i++) {
				if(!knockRoutinesFinished[i]) {
					allKnocksComplete = false;
					break;
				}
			}
			yield return null;
		}
		yield return new WaitForSeconds(1.0f);
		CollectibleControl.instance.RespawnCollectibles();
		if(fieldElementTracker) {
			fieldElementTracker.Activate(characterStateController);
		}
	}

	/// <summary>
	/// Handles one target and must set its knockRoutinesFinished slot on every path, or the
	/// activation coroutine never ends. Immune targets only get a popup. Turrets, mutant leeches
	/// and barriers take damage without stun or movement. All others are damaged, optionally
	/// stunned and pushed.
	/// </summary>
	IEnumerator DoKnockback (CharacterStateControl targetCharacter, int knockbackIndex, TriggerStandard knockedBackTrailFX, TriggerStandard collisionFX) {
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
		if(targetCharacter.immuneToPowers) {
			UIPowerInfoSwipe.instance.ActivateOnCharacter(targetCharacter.characterModelRef, ScriptLocalization.Combat.Immune, false);
			knockRoutinesFinished[knockbackIndex] = true;
		}
		else if(noPushback) {
			StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true));
			knockRoutinesFinished[knockbackIndex] = true;
		}
		else {
			// The caster-to-target direction is rounded to whole grid steps, and the line of cells
			// is requested from the caster's own cell in that direction; a one-cell result means
			// there is nowhere to push, so the target is only damaged.
			Vector3 directionVector = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, targetCharacter.characterModelRef.transform.position);
			int roundedZ = Mathf.RoundToInt(directionVector.z);
			int roundedX = Mathf.RoundToInt(directionVector.x);
			List<FieldElement> fieldElementLine = GameField.instance.GetFieldElementLine(roundedZ, roundedX, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			// About 16.7 per second, so each slide takes roughly 0.06 s. At 60 fps each frame adds
			// about 0.28, finishing in four frames.
			float movementSpeed = 1.0f / 0.06f;
			PersistentEffectSetupData[] persistentEffects = null;
			if(appliesStun) {
				persistentEffects = new PersistentEffectSetupData[] {new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, 2, true)};
			}
			if(fieldElementLine.Count == 1) {
				int damage = GetDamage(targetCharacter.characterRace);
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, damage, "", true, true, true, true, persistentEffects));
			}
			else {
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, characterStateController.characterModelRef.transform.position, GetDamage(targetCharacter.characterRace), "", true, true, true, true, persistentEffects));
				knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
				knockedBackTrailFX.Activate();
				FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;
				// The target advances only through cells holding a collectible and ends on the
				// last one reached. The first cell without one stops the push: the target lunges
				// halfway toward it, hurts any character standing there, and slides back.
				for (int i = 1; i < fieldElementLine.Count && i < maxKnockbackDistance; i++) {
					if(fieldElementLine[i].GetCollectible()) {
						finalFieldElementOfTarget = fieldElementLine[i];
						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElementLine[i].GetLocator().position;
						while (lerp < 1.0f) {
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							targetCharacter.characterModelRef.SpecialCaseUpdatePosition();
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
							targetCharacter.characterModelRef.SpecialCaseUpdatePosition();
							yield return null;
						}
						//Check for collision
						yield return new WaitForSeconds(0.05f);
						// Only a Character occupying the blocking cell takes collision damage and
						// shows the collision FX; any other object just stops the push.
						FieldElementObject blockingObject = fieldElementLine[i].GetObject();
						if(blockingObject && blockingObject is Character) {
							Character character = blockingObject as Character;
							if(character) {
								if(!character.characterStateControl.SpecialCaseHandlingForKnockedBy(targetCharacter)) {
									StartCoroutine(character.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, targetCharacter.characterModelRef.transform.position, collisionDamage, "", true, true, true, true));
								}
								collisionFX.transform.position = character.preferredAttackTransform.position;
								collisionFX.Activate();
							}
						}
						//whether hits object or not, end at this location
						lerp = 0.0f;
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
			}
			// Reached for both the damage-only and the pushed cases.
			knockRoutinesFinished[knockbackIndex] = true;
		}
	}
}
