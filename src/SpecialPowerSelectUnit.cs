/*
 * Provides the base flow for powers that act on one chosen unit. IsReady and GetReadyStatus scan
 * the turn list for any unit passing IsValidTarget that is in reach: the caster's vision range
 * when useWeaponRange is set, powerRange otherwise. CharacterPowerActivated rebuilds
 * inRangeCharacters, shows the targeting UI, and waits until targetCharacter is set by
 * FieldElementClicked or SetTargetCharacter, or cancel is pressed. Only with a target does it pay
 * the cost and run PowerAction, which subclasses override. Init must run first because it creates
 * inRangeCharacters.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// SpecialPower that requires the selection of another unit.
/// </summary>
public class SpecialPowerSelectUnit : SpecialPower 
{
	public enum Target
	{
		Hostile,
		Friendly,
		Anyone,
	}

	public int powerRange = 1;

	public Target target;

	public bool excludeSelf;

	public bool excludeObstacles;

	public bool useWeaponRange;

	public string sfxDoEffect;
	public float sfxDoEffectDelay;
	
	protected List<CharacterStateControl> inRangeCharacters;
	protected CharacterStateControl targetCharacter;

	public override void Init(CharacterStateControl characterStateController)
	{
		base.Init(characterStateController);
		inRangeCharacters = new List<CharacterStateControl>();
	}

	/// <summary>
	/// Immunity rules out any unit. Barriers bypass the Target setting entirely: they qualify only
	/// when obstacles are not excluded and the barrier is flagged as a power target, even for
	/// Friendly powers.
	/// </summary>
	protected virtual bool IsValidTarget(CharacterStateControl characterState)
	{
		if (characterState.immuneToPowers)
		{
			return false;
		}

		if (characterState is DestructibleBarrierStateControl)
		{
			if (excludeObstacles)
			{
				return false;
			}
			else
			{
				if ((characterState as DestructibleBarrierStateControl).isPowerTarget)
				{
					return true;
				}
				else
				{
					return false;
				}
			}
		}

		if(target == Target.Hostile)
		{
			return characterStateController.IsHostile(characterState);
		}
		else if(target == Target.Friendly)
		{
			return !characterStateController.IsHostile(characterState);
		}
		else
		{
			// Any character allowed
			return true;
		}
	}

	/// <summary>
	/// Returns true at the first valid unit in reach, and false when the base power is not ready.
	/// The weapon-range branch measures reach with the caster's vision and does not consult
	/// excludeSelf; the other branch skips the caster when excludeSelf is set.
	/// </summary>
	public override bool IsReady()
	{
		if(useWeaponRange)
		{
			if(base.IsReady())
			{
				List<CharacterStateControl> checkCharacters = MasterControl.instance.characterTurnList;
				
				for (int i = 0; i < checkCharacters.Count; i++)
				{
					if (IsValidTarget(checkCharacters[i]))
					{
						if(characterStateController.characterVision.ObjectInRange(checkCharacters[i].characterFieldElement))
						{
							return true;	
						}
					}
				}
			}
		}
		else 
		{
			if(base.IsReady())
			{
				List<CharacterStateControl> checkCharacters = MasterControl.instance.characterTurnList;
				
				for (int i = 0; i < checkCharacters.Count; i++)
				{
					if(excludeSelf && checkCharacters[i] == characterStateController)
					{
						continue;
					}
				
					if (IsValidTarget(checkCharacters[i]))
					{
						if(FieldElementInRange(checkCharacters[i].characterFieldElement, characterStateController.characterFieldElement, powerRange))
						{
							return true;	
						}
					}
				}
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Runs the same scan as IsReady but reports why. It gives the base status when the power
	/// itself is not ready, Ready on the first reachable valid unit, and NoTarget otherwise.
	/// </summary>
	public override void GetReadyStatus(out ReadyStatusInfo statusInfo)
	{
		ReadyStatusInfo readyStatus = new ReadyStatusInfo();
		
		if(useWeaponRange)
		{
			if(!base.IsReady())
			{
				base.GetReadyStatus(out readyStatus);
				statusInfo = readyStatus;
				return;
			}
			
			List<CharacterStateControl> checkCharacters = MasterControl.instance.characterTurnList;
				
			for (int i = 0; i < checkCharacters.Count; i++)
			{
				if (IsValidTarget(checkCharacters[i]))
				{
					if(characterStateController.characterVision.ObjectInRange(checkCharacters[i].characterFieldElement))
					{
						readyStatus.status = ReadyStatus.Ready;
						statusInfo = readyStatus;
						return;	
					}
				}
			}
			
			readyStatus.status = ReadyStatus.NoTarget;
			statusInfo = readyStatus;
			return;
		}
		else 
		{
			if(!base.IsReady())
			{
				base.GetReadyStatus(out readyStatus);
				statusInfo = readyStatus;
				return;
			}
			
			List<CharacterStateControl> checkCharacters = MasterControl.instance.characterTurnList;
			
			for (int i = 0; i < checkCharacters.Count; i++)
			{
				if(excludeSelf && checkCharacters[i] == characterStateController)
				{
					continue;
				}
			
				if (IsValidTarget(checkCharacters[i]))
				{
					if(FieldElementInRange(checkCharacters[i].characterFieldElement, characterStateController.characterFieldElement, powerRange))
					{
						readyStatus.status = ReadyStatus.Ready;
						statusInfo = readyStatus;
						return;	
					}
				}
			}
				
			readyStatus.status = ReadyStatus.NoTarget;
			statusInfo = readyStatus;
			return;
		}
	}

	public override string GetRangeString()
	{
		if (useWeaponRange)
		{
			return I2.Loc.ScriptLocalization.Power.WeaponRange;
		}
		else
		{
			return FormatRangeString(powerRange);
		}
	}
	
    public override IEnumerator CharacterPowerActivated()
	{
		// Refresh list each time in case the list has changed.
		inRangeCharacters.Clear();
		List<CharacterStateControl> allPlayers = MasterControl.instance.characterTurnList;
		List<GameObject> ignoreElements = new List<GameObject>();

		for (int i = 0; i < allPlayers.Count; i++)
		{
			// Units that are not candidates are collected into ignoreElements, which is handed to
			// ShowSpecialInfo along with the prompt.
			bool possibleMatch = false;
			
			if(excludeSelf && allPlayers[i] == characterStateController)
			{
				continue;
			}
		
			if (IsValidTarget(allPlayers[i]))
			{
				if (useWeaponRange)
				{
					if (characterStateController.characterVision.ObjectInRange(allPlayers[i].characterFieldElement))
					{
						inRangeCharacters.Add(allPlayers[i]);
						possibleMatch = true;
					}
				}
				else if (FieldElementInRange(allPlayers[i].characterFieldElement, characterStateController.characterFieldElement, powerRange))
				{
					inRangeCharacters.Add(allPlayers[i]);
					possibleMatch = true;
				}
			}

			if(!possibleMatch)
			{
				ignoreElements.Add(allPlayers[i].characterModelRef.gameObject);
			}
		}
		
		// With no candidates the coroutine ends before any UI is changed, so nothing needs
		// restoring and no cost is paid.
		if(inRangeCharacters.Count == 0)
		{
			yield break;	
		}
	
		HideUI(true);
		ShowSpecialInfo(I2.Loc.ScriptLocalization.Power.SelectATarget, ignoreElements, null, FlashFXControl.RenderBehaviour.LightmappedGeo);

		bool cancelButtonClicked = false;
		// The delegate captures the local flag, so pressing cancel ends the wait loops below on
		// their next frame.
		System.Action cancelPress = delegate
		{
			cancelButtonClicked = true;
		};

		UITransitionSpecialCancel.instance.Activate(cancelPress);

		// The caster's tracker is switched off during selection and switched back on at the end,
		// whether a target was chosen or not.
		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
		if(elementTracker)
		{
			elementTracker.DeactivateImmediately();
		}

		for(int ii = 0; ii < inRangeCharacters.Count; ++ii)
		{
			inRangeCharacters[ii].characterFieldElement.ShowTargetIndicator();
		}
		
		// Clearing the field keeps a target left over from an earlier use from ending the wait
		// immediately.
		targetCharacter = null;
		
		SelectionControl selectionControl = characterStateController.GetComponent<SelectionControl>();
		// The handler is removed after the wait; if it stayed attached, later clicks could still
		// change targetCharacter.
		selectionControl.elementClickedEvent += FieldElementClicked;
		
		// Both input paths wait on the same condition; only the mouse path switches
		// SelectionControl into clicking mode.
		if(GamepadInputManager.instance.gamePadInputEnabled)
		{
			UIGamePadCharacterPicker.instance.ActivateForPowerSelectUnit(this, characterStateController, inRangeCharacters);
		
			while(targetCharacter == null && !cancelButtonClicked)
			{
				yield return null;
			}
		}
		else
		{
			selectionControl.SetActive(SelectionControl.ActiveState.Clicking);
		
			while(targetCharacter == null && !cancelButtonClicked)
			{ 
				yield return null;
			}
		}

		if (targetCharacter != null)
		{
			MasterControl.instance.currLevelControl.SpecialPowerUsedOnTarget(this, targetCharacter);
		}

		for(int ii = 0; ii < inRangeCharacters.Count; ++ii)
		{
			inRangeCharacters[ii].characterFieldElement.HideTargetIndicator();
		}
		
		selectionControl.elementClickedEvent -= FieldElementClicked;
		HideSpecialInfo();

		UITransitionSpecialCancel.instance.Deactivate();
		
		// Cancelling skips both the cost and the effect; the UI and tracker are restored below in
		// either case.
		if(targetCharacter != null)
		{
			PayCost();	
			
			// SFX
			if(!string.IsNullOrEmpty(sfxDoEffect))
			{
				DarkTonic.MasterAudio.MasterAudio.PlaySound(sfxDoEffect, 1f, null, sfxDoEffectDelay);
			}
			
			yield return StartCoroutine(PowerAction());
		}
		
		ShowUI();
		if(elementTracker) { elementTracker.Activate(characterStateController); }
	}
				
	////////////////////////////////////////////////////////////////
	// PowerAction() 	(To be overriden by subclass)
	////////////////////////////////////////////////////////////////			
	public void SetTargetCharacter(CharacterStateControl newTarget)
	{
		// Any non-null value ends the selection wait in CharacterPowerActivated. Unlike
		// FieldElementClicked, it does not check inRangeCharacters.
		targetCharacter = newTarget;
	}
				
	/// <summary>
	/// The default does nothing. Subclasses put their effect here and can rely on targetCharacter
	/// being set before it runs.
	/// </summary>
	protected virtual IEnumerator PowerAction()
	{
		yield break;
	}
	
	////////////////////////////////////////////////////////////////
	// FieldElementClicked()
	////////////////////////////////////////////////////////////////
	protected void FieldElementClicked(FieldElement element)
	{
		// Accepts a click only when it lands on a character in inRangeCharacters. Any other click
		// leaves targetCharacter null, so selection keeps waiting.
		if (element)
		{
			FieldElementObject fieldElementObject = element.GetObject();
			
			if (fieldElementObject)
			{
				if (fieldElementObject is Character)
				{
					Character characterObject = fieldElementObject as Character;
				
					for (int i = 0; i < inRangeCharacters.Count; i++)
					{
						if (characterObject.characterStateControl == inRangeCharacters[i])
						{
							targetCharacter = characterObject.characterStateControl;
						}
					}
				}
			}
		}
	}
}
