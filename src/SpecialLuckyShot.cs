/*
 * Runs the lucky-shot power in two stages. CharacterPowerActivated has the player pick one valid
 * target, either by clicking or with the gamepad picker, and can be cancelled. Once a target is
 * chosen it pays the cost and starts PowerAction. PowerAction spins the slot wheel against that
 * target and turns the wheel's result into counts of coin, justice and health pickups plus buffs
 * on the caster. It then fires one ranged projectile for the wheel's total damage and spawns the
 * pickups.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class SpecialLuckyShot : SpecialPowerSelectUnit
{
	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.LuckyShot;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.LuckyShot;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.WeaponRange;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.LuckyShot;
	}

	public override string GetDurationString()
	{
		return ScriptLocalization.Power.InstantDuration;
	}

	/// <summary>
	/// Target collection, selection and teardown all happen here, and the cost is paid only after a
	/// target has been chosen. Cancelling, or having no target in range, leaves the cost unpaid.
	/// </summary>
	public override IEnumerator CharacterPowerActivated()
	{
		// inRangeCharacters is shared with the base class's click handler and the gamepad picker,
		// so it must be rebuilt before either of them is enabled.
		this.inRangeCharacters.Clear();
		List<CharacterStateControl> characterTurnList = MasterControl.instance.characterTurnList;
		List<GameObject> list = new List<GameObject>();
		for (int i = 0; i < characterTurnList.Count; i++)
		{
			bool inRange = false;
			if (this.IsValidTarget(characterTurnList[i]))
			{
				// With useWeaponRange set, reach comes from the character's vision check.
				// Otherwise it comes from the base class's field-distance test against powerRange.
				if (this.useWeaponRange)
				{
					if (this.characterStateController.characterVision.ObjectInRange(characterTurnList[i].characterFieldElement))
					{
						this.inRangeCharacters.Add(characterTurnList[i]);
						inRange = true;
					}
				}
				else if (base.FieldElementInRange(characterTurnList[i].characterFieldElement, this.characterStateController.characterFieldElement, this.powerRange))
				{
					this.inRangeCharacters.Add(characterTurnList[i]);
					inRange = true;
				}
			}
			// Every character that is not a reachable target, including invalid ones, has its
			// model collected into list, which is handed to ShowSpecialInfo below.
			if (!inRange)
			{
				list.Add(characterTurnList[i].characterModelRef.gameObject);
			}
		}
		// With nothing in range the coroutine ends before any UI is hidden, so there is nothing to
		// restore.
		if (this.inRangeCharacters.Count == 0)
		{
			yield break;
		}
		this.HideUI(true);
		this.ShowSpecialInfo(ScriptLocalization.Power.SelectATarget, list, null, FlashFXControl.RenderBehaviour.LightmappedGeo);
		bool cancelButtonClicked = false;
		// The cancel button only sets a flag; the wait loops below notice it on their next frame.
		Action action = delegate()
		{
			cancelButtonClicked = true;
		};
		UITransitionSpecialCancel.instance.Activate(action);
		FieldElementTracker component = this.characterStateController.GetComponent<FieldElementTracker>();
		if (component)
		{
			component.DeactivateImmediately();
		}
		for (int i = 0; i < this.inRangeCharacters.Count; i++)
		{
			this.inRangeCharacters[i].characterFieldElement.ShowTargetIndicator();
		}
		// targetCharacter is cleared so that only a click or pick made during this activation can
		// end the wait.
		this.targetCharacter = null;
		SelectionControl selectionControl = this.characterStateController.GetComponent<SelectionControl>();
		// base.FieldElementClicked is the handler that sets targetCharacter on a valid click. It
		// is subscribed in both input modes, so a click ends the gamepad wait too.
		selectionControl.elementClickedEvent += new ElementClicked(base.FieldElementClicked);
		if (GamepadInputManager.instance.gamePadInputEnabled)
		{
			UIGamePadCharacterPicker.instance.ActivateForPowerSelectUnit(this, this.characterStateController, this.inRangeCharacters);
			while (this.targetCharacter == null && !cancelButtonClicked)
			{
				yield return null;
			}
		}
		else
		{
			selectionControl.SetActive(SelectionControl.ActiveState.Clicking);
			while (this.targetCharacter == null && !cancelButtonClicked)
			{
				yield return null;
			}
		}
		if (this.targetCharacter != null)
		{
			MasterControl.instance.currLevelControl.SpecialPowerUsedOnTarget(this, this.targetCharacter);
		}
		for (int i = 0; i < this.inRangeCharacters.Count; i++)
		{
			this.inRangeCharacters[i].characterFieldElement.HideTargetIndicator();
		}
		// Removing a new delegate works because delegates built from the same method and target
		// compare equal. Without this line the handler would stay attached and respond to later
		// clicks.
		selectionControl.elementClickedEvent -= new ElementClicked(base.FieldElementClicked);
		UISpecialInfo.instance.Deactivate();
		UITransitionSpecialCancel.instance.Deactivate();
		if (this.targetCharacter != null)
		{
			UISpecialInfo.instance.Deactivate();
			this.PayCost();
			if (!string.IsNullOrEmpty(this.sfxDoEffect))
			{
				MasterAudio.PlaySound(this.sfxDoEffect, 1f, null, this.sfxDoEffectDelay, null, null, false, false);
			}
			// The outer coroutine waits for the whole wheel, projectile and loot sequence before
			// ShowUI runs.
			yield return base.StartCoroutine(this.PowerAction());
		}
		else
		{
			this.HideSpecialInfo();
		}
		this.ShowUI();
		// The tracker deactivated during selection is turned back on for the caster whether or not
		// a target was chosen.
		if (component)
		{
			component.Activate(this.characterStateController);
		}
		yield break;
	}

	/// <summary>
	/// Appends numToAdd colours picked independently from allowedtypes, so duplicates are possible;
	/// the int overload of Random.Range excludes its upper bound, so every index is valid. An empty
	/// allowedtypes with numToAdd above zero throws on the index.
	/// </summary>
	private List<Gem.GemColour> AddRandGemColTo(List<Gem.GemColour> input, List<Gem.GemColour> allowedtypes, int numToAdd)
	{
		for (int i = 0; i < numToAdd; i++)
		{
			Gem.GemColour item = allowedtypes[UnityEngine.Random.Range(0, allowedtypes.Count)];
			input.Add(item);
		}
		return input;
	}

	/// <summary>
	/// Requires targetCharacter to be set and the caster's weapon to be a WeaponRanged, since the
	/// cast on the projectile line would otherwise give null.
	/// </summary>
	protected override IEnumerator PowerAction()
	{
		int numSmallCoinsToSpawn = 0;
		int numMedCoinsToSpawn = 0;
		int numLargeCoinsToSpawn = 0;
		int numHealthToSpawn = 0;
		int numJusticeTospawn = 0;
		List<Gem.GemColour> list = new List<Gem.GemColour>();
		List<PersistentStateControl.PersistentEffectType> effectsAddWolf = new List<PersistentStateControl.PersistentEffectType>();
		bool shouldHealWolf = false;
		yield return new WaitForSeconds(0.5f);
		// The wheel coroutine must finish before its resultType and resultsTypes are read below.
		yield return base.StartCoroutine(UISlotWheelControl.instance.SpinWheelRoutine(this.characterStateController, this.targetCharacter, UISlotWheelControl.PowerContext.LUCKY_SHOT));
		this.HideSpecialInfo();
		yield return new WaitForSeconds(0.5f);
		UISlotWheelControl.Result resultType = UISlotWheelControl.instance.resultType;
		SpecialPower.SpecialType spinResultTileType = UISlotWheelControl.instance.spinResultTileType;
		// Each branch only adds to the counters, which start at zero. For example, a one-pair of
		// Melee gives 5 small coins and 1 heart, while a one-pair of Will gives 1 medium coin and
		// 1 justice coin.
		if (resultType == UISlotWheelControl.Result.OnePair)
		{
			// When resultsTypes has an unexpected size, only an error is logged. No loot is added,
			// but the projectile still fires below.
			if (UISlotWheelControl.instance.resultsTypes.Count == 1)
			{
				SpecialPower.SpecialType specialType = UISlotWheelControl.instance.resultsTypes[0];
				if (specialType == SpecialPower.SpecialType.Melee)
				{
					numSmallCoinsToSpawn += 5;
					numHealthToSpawn++;
				}
				else if (specialType == SpecialPower.SpecialType.Ranged)
				{
					numSmallCoinsToSpawn += 4;
					numMedCoinsToSpawn++;
				}
				else if (specialType == SpecialPower.SpecialType.Will)
				{
					numMedCoinsToSpawn++;
					numJusticeTospawn++;
				}
				else if (specialType == SpecialPower.SpecialType.Health)
				{
					numHealthToSpawn += 2;
				}
				else if (specialType == SpecialPower.SpecialType.Justice)
				{
					numJusticeTospawn += 2;
				}
			}
			else
			{
				Debug.LogError("LuckyShot - OnePair result but not 1 entry in resultsTypes list.");
			}
		}
		else if (resultType == UISlotWheelControl.Result.TwoPair)
		{
			// Two-pair pays the same fixed loot whichever two types matched: 4 medium coins, 1
			// heart and 1 justice coin.
			if (UISlotWheelControl.instance.resultsTypes.Count == 2)
			{
				numMedCoinsToSpawn += 4;
				numHealthToSpawn++;
				numJusticeTospawn ++;
			}
			else
			{
				Debug.LogError("LuckyShot - TwoPair result but not 2 resultsTypes listed.");
			}
		}
		else if (resultType == UISlotWheelControl.Result.ThreeOfAKind)
		{
			if (UISlotWheelControl.instance.resultsTypes.Count == 1)
			{
				SpecialPower.SpecialType specialType2 = UISlotWheelControl.instance.resultsTypes[0];
				if (specialType2 == SpecialPower.SpecialType.Melee)
				{
					numMedCoinsToSpawn += 5;
					numHealthToSpawn++;
					numJusticeTospawn ++;
				}
				else if (specialType2 == SpecialPower.SpecialType.Ranged)
				{
					numMedCoinsToSpawn ++;
					numLargeCoinsToSpawn += 2;
					numHealthToSpawn++;
					numJusticeTospawn ++;
				}
				else if (specialType2 == SpecialPower.SpecialType.Will)
				{
					numHealthToSpawn++;
					numJusticeTospawn ++;
					numMedCoinsToSpawn ++;
					numLargeCoinsToSpawn += 2;
				}
				else if (specialType2 == SpecialPower.SpecialType.Health)
				{
					numHealthToSpawn += 3;
					numMedCoinsToSpawn += 2;
					numJusticeTospawn ++;
				}
				else if (specialType2 == SpecialPower.SpecialType.Justice)
				{
					numLargeCoinsToSpawn ++;
					numJusticeTospawn += 3;
					numHealthToSpawn += 2;
				}
			}
			else
			{
				Debug.LogError("LuckyShot - ThreePair result but not 1 entry in resultsTypes list.");
			}
		}
		else if (resultType == UISlotWheelControl.Result.FourOfAKind || resultType == UISlotWheelControl.Result.Jackpot)
		{
			if (UISlotWheelControl.instance.resultsTypes.Count == 1)
			{
				SpecialPower.SpecialType value = UISlotWheelControl.instance.resultsTypes[0];
				if (value == SpecialPower.SpecialType.Melee)
				{
					effectsAddWolf.Add(PersistentStateControl.PersistentEffectType.Strengthened);
					numLargeCoinsToSpawn += 4;
					numHealthToSpawn++;
					numJusticeTospawn += 3;
				}
				else if (value == SpecialPower.SpecialType.Ranged)
				{
					numLargeCoinsToSpawn += 4;
					numJusticeTospawn ++;
					numHealthToSpawn++;
					effectsAddWolf.Add(PersistentStateControl.PersistentEffectType.Focus);
				}
				else if (value == SpecialPower.SpecialType.Health)
				{
					shouldHealWolf = true;
					numHealthToSpawn += 4;
					numJusticeTospawn += 2;
				}
				else if (value == SpecialPower.SpecialType.Will)
				{
					numHealthToSpawn += 2;
					numJusticeTospawn += 2;
					effectsAddWolf.Add(PersistentStateControl.PersistentEffectType.Invulnerable);
				}
				else if (value == SpecialPower.SpecialType.Justice)
				{
					numJusticeTospawn += 4;
					numHealthToSpawn += 2;
				}
				// Sits inside the count check, so any single-type four-of-a-kind or jackpot
				// unlocks the achievement, whichever type matched.
				RCAchievements.instance.ActivateByID("luckyShotJackpot");
			}
			else
			{
				Debug.Log("LuckyShot - FourOfAKind result but not 1 entry in resultsTypes list.");
			}
		}
		this.characterStateController.characterModelRef.AttackInit(this.targetCharacter.characterModelRef);
		// Waiting weaponImpactDelay lines the projectile launch up with the attack animation
		// started just before.
		yield return new WaitForSeconds(this.characterStateController.weapon.weaponImpactDelay);
		(this.characterStateController.weapon as WeaponRanged).GetProjectile().Activate(this.characterStateController.weapon.weaponRender.transform.position, this.characterStateController, this.targetCharacter, UISlotWheelControl.instance.totalAttackDamage, "", 0f, 6);
		// Loot drops around the target by default, or around the caster when
		// spawnLootAtTargetLocation is false.
		CharacterStateControl characterStateControl = this.spawnLootAtTargetLocation ? this.targetCharacter : this.characterStateController;
		// Each pickup type is spawned only when its count is positive, so a result that pays
		// nothing spawns nothing.
		if (numJusticeTospawn > 0)
		{
			PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.JusticeCoin, characterStateControl.characterFieldElement, numJusticeTospawn, 2, 0f, true, false, null);
		}
		if (numSmallCoinsToSpawn > 0)
		{
			PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.Coin, characterStateControl.characterFieldElement, numSmallCoinsToSpawn, 2, 0f, true, false, null);
		}
		if (numMedCoinsToSpawn > 0)
		{
			PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.Coin_Med, characterStateControl.characterFieldElement, numMedCoinsToSpawn, 2, 0f, true, false, null);
		}
		if (numLargeCoinsToSpawn > 0)
		{
			PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.Coin_Large, characterStateControl.characterFieldElement, numLargeCoinsToSpawn, 2, 0f, true, false, null);
		}
		if (numHealthToSpawn > 0)
		{
			PickupControl.instance.SpawnPickupsAroundPosition(PickupControl.PickupType.HealthHeart, characterStateControl.characterFieldElement, numHealthToSpawn, 2, 0f, true, false, null);
		}
		if (shouldHealWolf)
		{
			// The 10-point heal is only reached through the Health entry of the four-of-a-kind and
			// jackpot table.
			this.characterStateController.ModifyHealth(10, true);
			this.characterStateController.ShowHealthUIInfo(10, "");
		}
		for (int i = 0; i < effectsAddWolf.Count; i++)
		{
			this.characterStateController.persistentStateControl.AddEffectToCharacter(effectsAddWolf[i], true);
		}
		yield return new WaitForSeconds(1f);
		// Clears the caster's round tile scores after the power resolves.
		this.characterStateController.ResetRoundTileScores(true, false);
		yield return null;
		yield break;
	}

	public int jackpotBuffDuration = 3;

	public bool spawnLootAtTargetLocation = true;
}
