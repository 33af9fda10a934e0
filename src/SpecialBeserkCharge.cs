/*
 * Charges the caster along a row or column, either chosen with the board arrows or passed in
 * through CharacterPowerActivatedAutoDirection. After paying the cost, CharacterPowerActivated
 * builds a path from the caster's tile and cuts it at the first other character, which becomes the
 * attack target, or at the first exit tile, which is excluded. DoChargeRoutine then moves the
 * model along the path, strikes the target, moves the caster onto the destination tile, picks up
 * collectibles on the path and respawns collectibles. isActive stays true through the routine, so
 * CharacterAttackStrengthAdjustments can add the stat-scaled, race-dependent bonus to that strike.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using I2.Loc;
using DarkTonic.MasterAudio;

public class SpecialBeserkCharge : SpecialPower
{
	public GameObject GameFieldArrowPrefab;
	public GameObject WaveBladeEffectPrefab;

	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;
	protected bool waitingForArrowClick;
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	protected GameObject waveBladeGO;
	protected TriggerStandard waveBladeTrigger;
	/// <summary>
	/// The three triggers are optional. Each use is guarded by a null check.
	/// </summary>
	public TriggerStandard impactTrigger;
	public TriggerStandard trailTrigger;
	public TriggerStandard shakeTrigger;

	/// <summary>
	/// When true, CharacterPowerActivated skips the arrow UI and uses autoDirection.
	/// </summary>
	public bool useAutomaticDirection;
	GameFieldArrow.ArrowDirection autoDirection;

	public CharacterStat scaledByStat = CharacterStat.Agility;
	public float damageBonusScaleOrganic = 2.0f;
	public float damageBonusScaleCyber = 2.0f;
	/// <summary>
	/// The Mutant multiplier applies to targets of race OUTSIDER.
	/// </summary>
	public float damageBonusScaleMutant = 1.5f;

	public int bonusDamageApplied = 15;

	public override void Init(CharacterStateControl characterStateController)
	{
		this.arrowGO = UnityEngine.Object.Instantiate<GameObject>(GameFieldArrowPrefab);
		this.arrowRef = this.arrowGO.GetComponent<GameFieldArrow>();
		this.waitingForArrowClick = false;
		this.arrowGO.SetActive(false);

		this.waveBladeGO = UnityEngine.Object.Instantiate<GameObject>(WaveBladeEffectPrefab);
		this.waveBladeTrigger = this.waveBladeGO.GetComponentInChildren<TriggerStandard>();
		this.waveBladeGO.SetActive(false);

		base.Init(characterStateController);
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.BerserkCharge;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.BerserkCharge;
	}

	
	public override string GetDamageString()
	{
		return ScriptLocalization.Power_Damage.AttackPlusAgility;
	}

	/// <summary>
	/// Fills the race placeholders with live bonuses. With a stat of 10 and the default
	/// multipliers, this gives Organic 20, Cyber 20 and Mutant 15.
	/// </summary>
	public override string GetDetailedDamageString()
	{
		if(characterStateController != null)
		{
			return ScriptLocalization.Power_Damage.AttackPlusAttributeDetail
				.Replace("<Organic>", GetDamageBonus(CharacterRace.ORGANIC).ToString())
					.Replace("<Cyber>", GetDamageBonus(CharacterRace.CYBER).ToString())
					.Replace("<Mutant>", GetDamageBonus(CharacterRace.OUTSIDER).ToString());
		}
		else
		{
			return GetDamageString();
		}
	}

	public override string GetRangeString()
	{
		return "1 Row or Column";
	}

	/// <summary>
	/// Forces the automatic path for one activation and puts the previous flag back once the nested
	/// coroutine finishes. Clearing waitingForArrowClick sends the main coroutine straight to the
	/// pay-and-charge branch.
	/// </summary>
	public IEnumerator CharacterPowerActivatedAutoDirection(GameFieldArrow.ArrowDirection a_autoDirection)
	{
		bool previousUseAutomaticDirection = this.useAutomaticDirection;
		this.useAutomaticDirection = true;
		this.autoDirection = a_autoDirection;
		this.waitingForArrowClick = false;

		yield return StartCoroutine (CharacterPowerActivated ());
		this.useAutomaticDirection = previousUseAutomaticDirection;
	}

	/// <summary>
	/// The bonus is the multiplier times the caster's scaledByStat value, rounded by
	/// Mathf.RoundToInt, which rounds halves to even: 1.5 × 7 = 10.5 gives 10, and 1.5 × 9 = 13.5
	/// gives 14. A missing controller or a race with no case, such as OBSTACLE, gives 0.
	/// </summary>
	protected int GetDamageBonus(CharacterRace race)
	{
		if(characterStateController != null)
		{
			switch (race)
			{
				case CharacterRace.CYBER:
				{
					return Mathf.RoundToInt(this.damageBonusScaleCyber * characterStateController.GetStat(scaledByStat));
				}
				case CharacterRace.ORGANIC:
				{
					return Mathf.RoundToInt(this.damageBonusScaleOrganic * characterStateController.GetStat(scaledByStat));
				}
				case CharacterRace.OUTSIDER:
				{
					return Mathf.RoundToInt(this.damageBonusScaleMutant * characterStateController.GetStat(scaledByStat));
				}
			}
		}
			
		return 0;
	}

	
	/// <summary>
	/// Adds the bonus only while isActive, which CharacterPowerActivated holds from start to
	/// finish. Destructible beater obstacles get the Cyber bonus, and other obstacles fall through
	/// to GetDamageBonus(OBSTACLE), which is 0.
	/// </summary>
	public override void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultipler)
	{
		attackAddition = 0.0f;
		attackMultipler = 1.0f;
		
		if(isActive && attackThisCharacter!=null)
		{
			if(attackThisCharacter.characterRace == CharacterRace.CYBER || (attackThisCharacter.characterRace == CharacterRace.OBSTACLE && attackThisCharacter is DestructibleBeaterStateControl))
			{
				attackAddition = GetDamageBonus(CharacterRace.CYBER);
			}
			else if(attackThisCharacter.characterRace == CharacterRace.ORGANIC)
			{
				attackAddition = GetDamageBonus(CharacterRace.ORGANIC);
			}
			else if(attackThisCharacter.characterRace == CharacterRace.OUTSIDER)
			{
				attackAddition = GetDamageBonus(CharacterRace.OUTSIDER);
			}
			else if(attackThisCharacter.characterRace == CharacterRace.OBSTACLE)
			{
				attackAddition = GetDamageBonus(CharacterRace.OBSTACLE);
			}
		}
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// Stays null on the automatic path, so the reactivation at the end is skipped there.
		FieldElementTracker elementTracker = null;
		this.isActive = true;

		if (!useAutomaticDirection)
		{
			ShowArrows(true, true, true, true, false, false, false, false);

			HideUI(true);

			elementTracker = characterStateController.GetComponent<FieldElementTracker>();
			if(elementTracker)
			{
				elementTracker.DeactivateImmediately();
			}

			ShowSpecialInfo(ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster());

			bool cancelButtonClicked = false;
			Action cancelButtonLambda = () => {
				cancelButtonClicked = true;
			};
			UITransitionSpecialCancel.instance.Activate(cancelButtonLambda);

			this.waitingForArrowClick = true;

			this.arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			this.arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;

			while(this.waitingForArrowClick && !cancelButtonClicked)
			{
				yield return 0;
			}

			HideSpecialInfo();
			UITransitionSpecialCancel.instance.Deactivate();
		}
		else
		{
			// No arrows are shown on this path, so nothing is subscribed and nothing needs hiding.
			this.clickedArrowDirection = this.autoDirection;
		}

		if(this.waitingForArrowClick == false)
		{
			PayCost();

			// cost paid, do the power!

			// create list of fieldElements to affect
			List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine(clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			// The caster's own tile is put first, so the path begins where the charge starts.
			affectedFieldElements.Insert(0, characterStateController.characterFieldElement);
			var targetRange = -1;

			var doAttack = false;
			// work out how far we can move first pass - check to end for exits and characters
			for (var i = 0; i < affectedFieldElements.Count; i++)
			{
				var chracterOnRow = affectedFieldElements[i].GetCharacter();
				if (chracterOnRow != null && chracterOnRow != characterStateController.characterModelRef)
				{
					targetRange = i+1;
					doAttack = true;
					break;
				}
				else if (affectedFieldElements[i].terrain == FieldElement.TerrainType.Exit)
				{
					targetRange = i;
					doAttack = false;
					break;
				}
			}

			// remove elements at end if nessessary
			if (targetRange != -1 && targetRange < affectedFieldElements.Count )
			{
				// Removes everything from targetRange onward: the example with an enemy keeps
				// [caster, A, B]. An exit at index 0 gives targetRange 0 and empties the list.
				affectedFieldElements.RemoveRange(targetRange, affectedFieldElements.Count - targetRange);
			}

			int numAffectedFieldElements = affectedFieldElements.Count;
			// An emptied list skips the charge and only logs a warning, after the cost has already
			// been paid.
			var valid = affectedFieldElements != null && numAffectedFieldElements > 0;
			if (valid)
			{
				var myCharacterModel = characterStateController.characterModelRef;
				// The caster first faces the last tile of the trimmed path, then the charge runs
				// to completion before the closing 1 s wait.
				yield return StartCoroutine(myCharacterModel.FacePosition(affectedFieldElements[affectedFieldElements.Count - 1].GetLocator().position));
				yield return StartCoroutine (DoChargeRoutine(affectedFieldElements, doAttack));

				yield return new WaitForSeconds(1.0f);
			}
			else
			{
				Debug.LogWarning("no affected field elements. crap.");
			}
		}
		else
		{
			// Reached only on cancel from the arrow UI, so the handler is detached and the arrows
			// hidden here.
			this.arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			
			this.waitingForArrowClick = false;
			HideArrows();
		}

		ShowUI();
		if(elementTracker)
		{
			elementTracker.Activate(characterStateController);
		}
		this.isActive = false;
	}

	
	/// <summary>
	/// Same pattern as the arrow handler: records the direction once, detaches itself, clears the
	/// wait flag and hides the arrows.
	/// </summary>
	void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
	{
		if(this.waitingForArrowClick)
		{
			clickedArrowDirection = arrowDirection;

			this.arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;

			this.waitingForArrowClick = false;
			HideArrows();
		}
	}

	protected void ActivateParticleEffect ()
	{
		this.waveBladeGO.SetActive (true);

		Vector3 scale = waveBladeGO.transform.localScale;

		this.waveBladeGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		this.waveBladeGO.transform.localPosition = Vector3.zero;
		this.waveBladeGO.transform.localEulerAngles = Vector3.zero;
		this.waveBladeGO.transform.localScale = scale;

		waveBladeTrigger.Activate();
	}

	protected void ShowArrows (bool up=false, bool down=false, bool left=false, bool right=false, 
		bool upLeft=false, bool upRight=false, bool downLeft=false, bool downRight=false)
	{
		this.arrowGO.SetActive (true);
		
		Vector3 scale = arrowGO.transform.localScale;
		
		this.arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		this.arrowGO.transform.localPosition = Vector3.zero;
		// World rotation is zeroed, so the arrows stay aligned with the board regardless of the
		// model's facing.
		this.arrowGO.transform.eulerAngles = Vector3.zero;
		this.arrowGO.transform.localScale = scale;

		arrowRef.TakeGamepadFocus();

		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));

		// activate overlay camera to render the arrows
		CameraControl.instance.ActivateOverlayCamera();
	}

	protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
	{
		GameField gameField = GameField.instance;
		int originRow = characterStateController.characterFieldElement.FieldElementRow;
		int originCol = characterStateController.characterFieldElement.FieldElementCol;
		
		// convert to ints
		int dirRow;
		int dirCol;
		GameFieldArrow.DirectionToInt(dir, out dirRow, out dirCol);

		int targetRow = originRow + dirRow;
		int targetCol = originCol + dirCol;
		
		if(targetRow <0 || targetRow >=gameField.GameFieldRows)
			return false;
		if(targetCol <0 || targetCol >= gameField.GameFieldCols)
			return false;
		
		// The board array is indexed column first, then row.
		FieldElement targetFieldElement = gameField.fieldElements[targetCol, targetRow];
		
		if(targetFieldElement==null)
			return false;
		if(targetFieldElement.terrain == FieldElement.TerrainType.Wall)
			return false;
		
		return true;
	}

	protected void HideArrows ()
	{
		this.arrowRef.LoseGamepadFocus();
		this.arrowGO.SetActive (false);

		// deactivate overlay camera to render the arrows
		CameraControl.instance.DeactivateOverlayCamera();
	}

	/// <summary>
	/// With an attack, the destination is the tile before the last, so the caster stops next to the
	/// target. For example, [caster, A, B] ends on A and strikes the character on B. Without an
	/// attack, or with a one-tile path, the destination is the last tile.
	/// </summary>
	private IEnumerator DoChargeRoutine(List<FieldElement> path, bool doAttack)
	{
		if (path.Count < 1)
		{
			yield break;
		}

		var elementDestination = doAttack && path.Count > 1 ? path[path.Count - 2] : path[path.Count - 1];
		var attackTarget = path[path.Count - 1].GetCharacter();

		// Uses Unity's object truth test, so a destroyed tile also ends the routine.
		if (!elementDestination)
		{
			yield break;
		}

		var characterStateCont = characterStateController;

		if (attackTarget != null)
		{
			characterStateController.characterModelRef.AttackInit(attackTarget);
		}

		if (trailTrigger)
		{
			trailTrigger.Activate();
		}

		characterStateController.characterModelRef.animator.CrossFade("RunBegins", 0.01f);
		characterStateController.characterModelRef.animator.CrossFade("RunBeginsOverlay", 0.05f);
		yield return new WaitForSeconds(0.2f);
		
		// lerp to position
		Vector3 startPosition = characterStateController.characterFieldElement.GetLocator().position;
		Vector3 endPosition = elementDestination.GetLocator().position;
		
		var charModel = characterStateController.characterModelRef;
		charModel.SetRotationSpeedMax();
		charModel.SetRotationFromLookDirection(endPosition - startPosition, false);

		MasterAudio.PlaySoundAndForget("DocAttackChargeHeavy");
		yield return new WaitForSeconds(0.1f);

		// play charge anim
		var hash = Animator.StringToHash("BeserkCharge");
		// Root motion is saved and turned off while the BeserkCharge state plays, so the lerp
		// below alone moves the model. It is restored once the lerp ends.
		var useRootMotion = charModel.useRootMotion;
		if (charModel.animator && charModel.animator.HasState(0, hash))
		{
			charModel.useRootMotion = false;
			charModel.animator.Play(hash,0,0);
		}

		// Duration is 0.1 s per world unit of distance: 3 units take 0.3 s at a lerp rate of about
		// 3.33 per second. At zero distance the rate is infinite, so with a nonzero frame time the
		// clamp reaches 1 on the first frame.
		var distance = (startPosition - endPosition).magnitude;
		var timePerBlock = 0.1f;
		float movementTime = timePerBlock * distance;
		float movementFrameSpeed = (1.0f / movementTime);
		
		float lerp = 0.0f;
		// Starting far above 0.15 makes the first frame fire a camera shake at once. After that,
		// shakes repeat about every 0.15 s.
		float timeSinceShake = 999f;
		while (lerp < 1.0f)
		{
			lerp += Time.deltaTime * movementFrameSpeed;
			lerp = Mathf.Clamp01(lerp);
			
			characterStateController.characterModelRef.transform.position = Vector3.Lerp(startPosition, endPosition, lerp);

			timeSinceShake += Time.deltaTime;
			if (timeSinceShake > 0.15f)
			{
				timeSinceShake = 0f;
				if (shakeTrigger)
				{
					shakeTrigger.Activate();
				}
			}

			if (trailTrigger)
			{
				trailTrigger.transform.position = characterStateController.characterModelRef.preferredAttackTransform.position;
			}



			yield return null;
		}

		charModel.useRootMotion = useRootMotion;

		if (attackTarget != null && doAttack) 
		{
			// Computed while isActive is still true, so the race bonus from
			// CharacterAttackStrengthAdjustments is in effect.
			var extraDamage = characterStateCont.CalculateFinalAttackValue (attackTarget.characterStateControl);

			if (impactTrigger)
			{
				impactTrigger.transform.position = attackTarget.transform.position;
				impactTrigger.Activate();
			}

			// The weapon's impact delay is zeroed just for this call, so the hit lands on arrival,
			// and then it is restored.
			var preferredAttackDelay = characterStateController.weapon.weaponImpactDelay;
			characterStateController.weapon.weaponImpactDelay = 0;
			characterStateController.weapon.CharacterAttackInit(attackTarget.characterStateControl, extraDamage, "");
			characterStateController.weapon.weaponImpactDelay = preferredAttackDelay;
		
			characterStateCont.characterModelRef.animator.Play("Damage");
		}
		else
		{
			characterStateCont.characterModelRef.animator.Play("Damage");
		}
		if (trailTrigger)
		{
			trailTrigger.Deactivate();
		}

		// A collectible on the destination tile is picked up before the tile is cleared for the
		// caster.
		var characterCollecting = elementDestination.GetCollectible();
		if (characterCollecting)
		{
			characterCollecting.PickedUp();
		}

		// Both the destination and the old tile are cleared before the controller and model are
		// moved onto the destination.
		elementDestination.RemoveObject();
		characterStateController.characterFieldElement.RemoveObject();

		characterStateController.SetCharacterFieldElement(elementDestination);
		yield return StartCoroutine(elementDestination.PlaceObject(characterStateController.characterModelRef, false, false));
		// Moves the active-object marker to the caster's new tile.
		EnvironmentControl.instance.activeObjectFX.transform.position = elementDestination.GetLocator().position;

		// One wait object is shared by every pickup in the loop.
		var delayBetweenPickups = new WaitForSeconds(0.1f);
		// Walks the whole path in order, clearing and picking up any remaining collectible with a
		// 0.1 s pause each.
		for (var i = 0; i < path.Count; i++)
		{
			var element = path[i];
			var collect = element.GetCollectible();
			if (collect)
			{
				element.RemoveObject();
				collect.PickedUp();
				yield return delayBetweenPickups;
			}


		}

		yield return new WaitForSeconds(1.0f);
		// Respawning happens only after all pickups and a further 1 s wait.
		CollectibleControl.instance.RespawnCollectibles();

		Debug.Log("charge routine done.");

		yield return null;
	}
}
