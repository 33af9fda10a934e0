/*
 * Spins the user through four full turns and strikes each hostile unit within one cell, optionally
 * knocking each one back. CharacterPowerActivated drives the one-second spin and, a fifth of the
 * way in, starts DamageSurroundingCharacters without waiting for it. That routine lifts the user's
 * FieldElementTracker and damages hostile non-barrier units in range. When knockback is set, it
 * starts one DoKnockback per surviving unit and tracks them through the shared
 * knockRoutinesFinished flags. It waits for every flag, then respawns collectibles and restores
 * the tracker.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialDanceOfDeath : SpecialPower 
{
	public float damageScaleOrganic = 1.0f;
	public float damageScaleCyber = 1.0f;
	public float damageScaleMutant = 1.0f;
	public CharacterStat scaledByStat = CharacterStat.Strength;
	public TriggerStandard tornadoParticles;
	/// <summary>
	/// When set, each hit unit still alive is handed to DoKnockback. When clear, units only take
	/// the damage.
	/// </summary>
	[Space(12)] public bool knockback;
	/// <summary>
	/// Compared with the line index in DoKnockback, which starts at 1, so a value of 1 or less
	/// stops the loop before any cell is tried.
	/// </summary>
	public int maxKnockbackDistance = 3;
	/// <summary>
	/// Indexed by the order in which units are knocked back during one activation. Both FX arrays
	/// therefore need at least as many entries as units that can be knocked back at once. A null
	/// entry just skips that effect.
	/// </summary>
	public TriggerStandard[] collisionFX;
	/// <summary>
	/// Fixed damage dealt to a character that the knocked-back unit bumps into, independent of any
	/// stat.
	/// </summary>
	public int collisionDamage = 5;
	public TriggerStandard[] knockedBackTrailFX;
	/// <summary>
	/// Holds one flag per started DoKnockback, set true by that routine when it ends.
	/// DamageSurroundingCharacters waits until all flags are true. The list is created in Init, so
	/// Init must run before activation.
	/// </summary>
	List<bool> knockRoutinesFinished;
	
	//---------------------------------------------------------------------------------------
	public override bool ShouldShowPowerDisplay()
	{
		return isActive;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.DanceOfDeath;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDescription() 
	{
		return I2.Loc.ScriptLocalization.Power_Desc.DanceOfDeath;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetRangeString()
	{
		return FormatRangeString(1);
	}
	
	//---------------------------------------------------------------------------------------
	public override void Init(CharacterStateControl characterStateController)
	{
		base.Init(characterStateController);
		knockRoutinesFinished = new List<bool>();
	}
	
	//---------------------------------------------------------------------------------------
	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();
		
		yield return new WaitForSeconds(0.40f);
		
		// Get the current euler.
		Vector3 currentEuler = characterStateController.characterModelRef.transform.rotation.eulerAngles;
		Vector3 targetEuler = currentEuler;
		targetEuler.y += 1440;
		
		bool rotatesWhenMoving = characterStateController.characterModelRef.rotatesWhenMoving;
		// Disabled so that model-driven rotation does not fight the spin. The saved value is
		// restored after the loop.
		characterStateController.characterModelRef.rotatesWhenMoving = false;
		float lerp = 0;
		// With speed 1, lerp advances by the frame time, so the spin lasts about one second.
		float speed = 1.0f;
		
		characterStateController.characterModelRef.animator.CrossFade("Attack", 0.01f);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, false);
		
		tornadoParticles.transform.position = characterStateController.characterModelRef.transform.position;
		tornadoParticles.Activate();
		
		bool hasDamagedCharacters = false;
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01(lerp + (Time.deltaTime * speed));
			// Damage starts once, after about 0.2 s of spin. The routine outlives the spin, since
			// it ends with a one-second wait of its own after the knockbacks.
			if (!hasDamagedCharacters && lerp > 0.2f)
			{
				StartCoroutine(DamageSurroundingCharacters());
				hasDamagedCharacters = true;
			}
			
			characterStateController.characterModelRef.transform.rotation = Quaternion.Euler(Vector3.Lerp(currentEuler, targetEuler, lerp));
			yield return null;
		}
		
		characterStateController.characterModelRef.rotatesWhenMoving = rotatesWhenMoving;
	}
	
	//---------------------------------------------------------------------------------------
	IEnumerator DamageSurroundingCharacters()
	{
		// On activation, temporarily remove the trap field element.
		FieldElementTracker fieldElementTracker = characterStateController.GetComponent<FieldElementTracker>();
		if (fieldElementTracker)
		{
			fieldElementTracker.DeactivateImmediately();
		}
		
		// Clear our knock routines.
		knockRoutinesFinished.Clear();
		
		// Damage all surrounding characters (friend or foe).
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		int knockedbackCharacters = 0;
		// Walks the turn list backwards. Immune characters are announced and skipped before any
		// hostility or range check, so an immune ally anywhere on the field also shows the Immune
		// label.
		for (int i = characterTurnList.Count - 1; i >= 0; i--)
		{
			if (characterTurnList[i].immuneToPowers)
			{
            	UIPowerInfoSwipe.instance.ActivateOnCharacter(characterTurnList[i].characterModelRef,I2.Loc.ScriptLocalization.Combat.Immune,false);
				continue; //don't damage this character.			
			}
			else
			{
	            // Damage the character.
				if (characterTurnList[i].IsHostile(characterStateController) && 
						!(characterTurnList[i] is DestructibleBarrierStateControl))
				{
					// Check if they're in range first.
					CharacterStateControl character = characterTurnList[i];
					// Uses the same range of 1 that GetRangeString reports.
					if (FieldElementInRange(character.characterFieldElement, characterStateController.characterFieldElement, 1))
					{
						int damage = GetDamage(character.characterRace);
	
						StartCoroutine(character.ReceiveDamage(this, 
                                                       characterStateController.characterModelRef.transform.position, 
                                                       damage, 
                                                       "",
                                                       false,  //shakeScreen 
                                                       true,
                                                       true,
                                                       true));

	
						// The knockedbackCharacters count is this unit's slot both in
						// knockRoutinesFinished and in the two FX arrays.
						if (character && character.IsAlive() && knockback)
						{
							knockRoutinesFinished.Add(false);
							StartCoroutine(DoKnockback(character, knockedbackCharacters, knockedBackTrailFX[knockedbackCharacters], collisionFX[knockedbackCharacters]));
							knockedbackCharacters++;
						}
					}
				}
			}
		}
		
		// All knock routines must complete before we kick out of this block.
		bool allKnocksComplete = false;
		// Polls once per frame. Because the yield follows the check, the loop waits at least one
		// frame even when no knockback was started.
		while (allKnocksComplete == false)
		{
			allKnocksComplete = true;
			for (int i = 0; i < knockRoutinesFinished.Count; i++)
			{
				if (knockRoutinesFinished[i] == false)
				{
					allKnocksComplete = false;
					break;
				}
			}
			yield return null;
		}
		
		yield return new WaitForSeconds(1.0f);
		
		// Respawn collectibles here.
		CollectibleControl.instance.RespawnCollectibles();
		
		// Restore the trap field element.
		if (fieldElementTracker)
		{
			fieldElementTracker.Activate(characterStateController);
		}
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDamageString() 
	{
		return I2.Loc.ScriptLocalization.Power_Damage.ScalesWithStrength;
	}
	
	//---------------------------------------------------------------------------------------
	public override string GetDetailedDamageString()
	{
		if (characterStateController != null)
		{
			return I2.Loc.ScriptLocalization.Power_Damage.AttributeOnlyDetail.Replace("<Cyber>", GetDamage(CharacterRace.CYBER).ToString()).
					Replace("<Organic>", GetDamage(CharacterRace.ORGANIC).ToString()).
					Replace("<Mutant>", GetDamage(CharacterRace.OUTSIDER).ToString());
		}
		return GetDamageString();		
	}
	
	//---------------------------------------------------------------------------------------
	protected int GetDamage(CharacterRace race)
	{
		// With the default multipliers of 1.0, damage equals the rounded Strength for every race.
		// Races without a multiplier also take the raw stat.
		float damage = characterStateController.GetStat(scaledByStat);
		if (race == CharacterRace.ORGANIC)
		{
			damage = damage * damageScaleOrganic;
		}
		else if (race == CharacterRace.CYBER)
		{
			damage = damage * damageScaleCyber;
		}
		else if (race == CharacterRace.OUTSIDER)
		{
			damage = damage * damageScaleMutant;
		}
		return Mathf.RoundToInt(damage);	
	}
	
	//---------------------------------------------------------------------------------------
	IEnumerator DoKnockback(CharacterStateControl targetCharacter, 
							int knockbackIndex, 
							TriggerStandard knockedBackTrailFX,
							TriggerStandard collisionFX)
	{
		// Barriers, turrets and leeches are treated as unmovable. They take GetDamage again, with
		// the user's weapon as the source, and their flag is set at once.
		bool isStatic = false;
		if (targetCharacter is DestructibleBarrierStateControl)
		{
			isStatic = true;
		}
		
		if (targetCharacter is TurretStateControl)
		{
			isStatic = true;
		}
		
		if (targetCharacter is MutantLeechStateControl)
		{
			isStatic = true;
		}
		
		if (isStatic)
		{
			StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, 
                                                         characterStateController.characterModelRef.transform.position, 
                                                         GetDamage(targetCharacter.characterRace), 
                                                         "",
                                                         true,  //shakeScreen 
                                                         true,
                                                         true,
                                                         true));
			knockRoutinesFinished[knockbackIndex] = true;
		}
		else
		{
			// The direction from user to target is rounded to whole grid steps, with z giving the
			// row delta and x the column delta.
			Vector3 knockDirection = Character.CreateDirectionVector(characterStateController.characterModelRef.transform.position, 
														   			 targetCharacter.characterModelRef.transform.position);
			int deltaRow = Mathf.RoundToInt(knockDirection.z);
			int deltaCol = Mathf.RoundToInt(knockDirection.x);
		
			// The line starts from the user's cell. A line of one element is treated as no room to
			// move; otherwise element 1 is the cell examined below.
			List<FieldElement> fieldElementLine = GameField.instance.GetFieldElementLine(deltaRow, deltaCol,
														   					 characterStateController.characterFieldElement.FieldElementRow,
														   					 characterStateController.characterFieldElement.FieldElementCol);
			
			// About 16.7 per second, so each slide of lerp from 0 to 1 takes about 0.06 seconds.
			float movementSpeed = 1.0f / 0.06f;

			// With no room to move, the unit takes GetDamage a second time instead of being
			// pushed.
			if (fieldElementLine.Count == 1)
			{
				// If they move 0 spaces, they just take full damage.
				int damage = GetDamage(targetCharacter.characterRace);
				StartCoroutine(targetCharacter.ReceiveDamage(characterStateController.weapon, 
                                                             characterStateController.characterModelRef.transform.position, 
                                                             damage, 
                                                             "",
                                                             true,  //shakeScreen 
                                                             true,
                                                             true,
                                                             true));
			}
			else
			{
				// Show trail FX
				if (knockedBackTrailFX)
				{
					knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
					knockedBackTrailFX.Activate();
				}
				FieldElement finalFieldElementOfTarget = targetCharacter.characterFieldElement;

				// Both branches end in break, so only element 1 is ever examined, and a unit moves
				// at most one cell.
				for (int i = 1; i < fieldElementLine.Count && i < maxKnockbackDistance; i++)
				{
					// A collectible in the way becomes the unit's new cell. It is picked up later,
					// when the unit is placed there.
					if (fieldElementLine[i].GetCollectible())
					{
						// If it's a collectible, move them to that position and end their movement, rather than collide with them.
						finalFieldElementOfTarget = fieldElementLine[i];
						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElementLine[i].GetLocator().position;
						while (lerp < 1.0f)
						{
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							if (knockedBackTrailFX)
							{
								knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							}
							targetCharacter.characterModelRef.SpecialCaseUpdatePosition();
							yield return null;
						}
						break;
					}
					else
					{
						// Bounce the character against all the walls, then damage all characters in the way of the walls.
						float lerp = 0.0f;
						Vector3 startPosition = targetCharacter.characterModelRef.transform.position;
						Vector3 endPosition = fieldElementLine[i].GetLocator().position;
						// Find the half-way point of the movement.
						Vector3 difference = endPosition - startPosition;
						endPosition = startPosition + (difference * 0.5f);
						while (lerp < 1.0f)
						{
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);
							// The trail effect follows the unit when one is assigned.
							if (knockedBackTrailFX)
							{
								knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							}
							targetCharacter.characterModelRef.SpecialCaseUpdatePosition();
							yield return null;
						}
						yield return new WaitForSeconds(0.05f);
						
						// If a character is in the next position, damage that character.
						FieldElementObject target = fieldElementLine[i].GetObject();
						if (target && target is Character)
						{
							Character character = target as Character;
							if (character)
							{
								// The bumped character takes collisionDamage with the knocked-back
								// unit's model as the damage source, not the user.
								StartCoroutine(character.characterStateControl.ReceiveDamage(targetCharacter.characterModelRef, 
						                                                     				 targetCharacter.characterModelRef.transform.position, 
						                                                     				 collisionDamage, 
                                                             						 		 "",
						                                                     				 true,  //shakeScreen 
						                                                     				 true,
						                                                     				 true,
						                                                     				 true));	
								
								if (collisionFX)
								{
									collisionFX.transform.position = character.preferredAttackTransform.position;
									collisionFX.Activate();
								}
							}
						}
						
						lerp = 0.0f;
						// Bring the character back
						while (lerp < 1.0f)
						{
							lerp = Mathf.Clamp01(lerp + (Time.deltaTime * movementSpeed));
							targetCharacter.characterModelRef.transform.position = Vector3.Lerp(endPosition, startPosition, lerp);
							if (knockedBackTrailFX)
							{
								knockedBackTrailFX.transform.position = targetCharacter.characterModelRef.transform.position;
							}
							yield return null;
						}
						break;
					}
				}
				
				if (knockedBackTrailFX)
				{
					knockedBackTrailFX.Deactivate();
				}
				
				// Set the target to the final position.
				if (targetCharacter.IsAlive() && targetCharacter.characterFieldElement != finalFieldElementOfTarget)
				{
					// The old cell is emptied, and any collectible is collected and removed,
					// before PlaceObject runs. The destination therefore holds no other object
					// when the model is placed.
					targetCharacter.characterFieldElement.RemoveObject();
					Collectible collectible = finalFieldElementOfTarget.GetCollectible();
					if (collectible)
					{
						collectible.PickedUp();
						finalFieldElementOfTarget.RemoveObject();
					}
					
					// Awaited so the controller's field element is updated only after placement
					// has finished.
					yield return StartCoroutine(finalFieldElementOfTarget.PlaceObject(targetCharacter.characterModelRef, true, false));
					targetCharacter.SetCharacterFieldElement(finalFieldElementOfTarget);
				}
			}
			// Reached on both the no-room path and the moved path, releasing the wait in
			// DamageSurroundingCharacters.
			knockRoutinesFinished[knockbackIndex] = true;
		}
	}	
}
