/*
 * Lets the caster pick a straight direction on the board and then, along that line, turns every
 * collectible it finds into a melee collectible. CharacterPowerActivated shows up to four
 * direction arrows, hides the normal UI and polls each frame until HandleGameFieldArrowClicked
 * records a direction or the cancel button fires. A picked direction pays the cost, turns the
 * model toward the first tile of the line, plays the attack and wave-blade effect, and respawns
 * collectibles there one by one. A cancel ends without paying. Init must run first, since it
 * creates the arrow and effect objects that every later call reuses.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;
using DarkTonic.MasterAudio;

public class SpecialAssaultPath : SpecialPower
{
	/// <summary>
	/// Instantiated once in Init. The instance is re-parented to the caster's model each time
	/// ShowArrows runs.
	/// </summary>
	public GameObject GameFieldArrowPrefab;
	public GameObject WaveBladeEffectPrefab;

	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;
	/// <summary>
	/// True only while the activation coroutine is polling for a pick. The click handler clears it
	/// on a pick, and the cancel branch clears it itself. So false after the loop with no cancel
	/// means a direction was chosen.
	/// </summary>
	protected bool waitingForArrowClick;
	/// <summary>
	/// Written by the click handler and read after the polling loop to build the line of affected
	/// tiles.
	/// </summary>
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	protected GameObject waveBladeGO;
	protected TriggerStandard waveBladeTrigger;

	public override void Init(CharacterStateControl characterStateController)
	{
		// Both objects are created here and kept inactive until a use shows them, so repeated
		// activations reuse the same instances.
		this.arrowGO = UnityEngine.Object.Instantiate<GameObject>(GameFieldArrowPrefab);
		this.arrowRef = this.arrowGO.GetComponent<GameFieldArrow>();
		this.waitingForArrowClick = false;
		this.arrowGO.SetActive(false);

		this.waveBladeGO = UnityEngine.Object.Instantiate<GameObject>(WaveBladeEffectPrefab);
		// Searched in children as well, so the trigger may sit below the prefab's root.
		this.waveBladeTrigger = this.waveBladeGO.GetComponentInChildren<TriggerStandard>();
		this.waveBladeGO.SetActive(false);

		base.Init(characterStateController);
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.AssaultPath;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.AssaultPath;
	}

	public override string GetDamageString()
	{
		return ScriptLocalization.Power.NotApplicable;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power_Range.OneRowOrColumn;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		isActive = true;
		// Only the four orthogonal arrows are requested. ShowArrows still hides any of them whose
		// neighbouring tile is off the board, absent or a wall.
		ShowArrows(true, true, true, true, false, false, false, false);

		HideUI(true);

		// The tracker is switched off during selection and switched back on for this character at
		// the common exit, on both the pick and the cancel path.
		FieldElementTracker elementTracker = characterStateController.GetComponent<FieldElementTracker>();
		if(elementTracker)
		{
			elementTracker.DeactivateImmediately();
		}

		ShowSpecialInfo(ScriptLocalization.Power_Instruction.ChooseDirection, CreateListOfAllCharactersExceptCaster());

		bool cancelButtonClicked = false;
		// The lambda captures the local flag, so the cancel UI can end the polling loop from
		// outside the coroutine.
		Action cancelButtonLambda = () => {
			cancelButtonClicked = true;
		};
		UITransitionSpecialCancel.instance.Activate(cancelButtonLambda);

		waitingForArrowClick = true;

		// Removing before adding keeps exactly one subscription, because removing a handler that
		// is not attached is a no-op for C# events.
		arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;

		// Yielding 0 waits one frame, so the loop checks both flags once per frame.
		while(waitingForArrowClick && !cancelButtonClicked)
		{
			yield return 0;
		}

		HideSpecialInfo();
		UITransitionSpecialCancel.instance.Deactivate();

		// If cancel was clicked while still waiting, the flag is still true and the else branch
		// cleans up instead.
		if(waitingForArrowClick == false)
		{
			// The cost is paid only after a direction was chosen, never on cancel.
			PayCost();

			List<FieldElement> affectedFieldElements = GameField.instance.GetFieldElementLine(clickedArrowDirection, characterStateController.characterFieldElement.FieldElementRow, characterStateController.characterFieldElement.FieldElementCol);
			int numAffectedFieldElements = affectedFieldElements.Count;
			if(affectedFieldElements!=null && numAffectedFieldElements>0)
			{
				Character characterModel = characterStateController.characterModelRef;
				// Element 0 of the line is used as the aim point for the model's facing.
				Vector3 fwd = Character.CreateDirectionVector(characterModel.gameObject.transform.position, affectedFieldElements[0].gameObject.transform.position );
				characterModel.SetRotationFromLookDirection(fwd);

				characterModel.AttackInit(null);

				// Waits the weapon's own impact delay, so the wave-blade effect starts at the hit
				// moment of the attack animation.
				float delay = characterStateController.weapon.weaponImpactDelay;

				yield return new WaitForSeconds(delay);

				ActivateParticleEffect();

				bool encounteredBarrier = false;
				// Tiles are visited in list order. Each collectible costs a 0.1 s pause, so three
				// collectibles give 0.3 s before the closing 1 s wait.
				for (int i=0; !encounteredBarrier && i<numAffectedFieldElements; i++)
				{
					Collectible curCollection = affectedFieldElements[i].GetCollectible();
					if(curCollection)
					{
						curCollection.Spawn(CollectibleType.Melee);
						MasterAudio.PlaySoundAndForget("FlipTile");
						yield return new WaitForSeconds(0.1f);
					}
				}

				yield return new WaitForSeconds(1.0f );
			}
		}
		else
		{
			// On cancel the handler never ran, so this branch detaches it and hides the arrows
			// itself.
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;

			waitingForArrowClick = false;
			HideArrows();
		}

		// Common exit for both branches, which restores the UI before isActive is cleared.
		ShowUI();
		if(elementTracker)
		{
			elementTracker.Activate(characterStateController);
		}
		isActive = false;
	}

	private void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
	{
		// Ignores clicks that arrive when no selection is pending.
		if(this.waitingForArrowClick)
		{
			clickedArrowDirection = arrowDirection;

			// Detaches itself, so later arrow clicks do not reach this power until the next
			// activation subscribes again.
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;

			this.waitingForArrowClick = false;
			HideArrows();
		}
	}

	/// <summary>
	/// This and the following turn hooks do nothing for this power; each ends immediately.
	/// </summary>
	public override IEnumerator CharacterTurnBegins()
	{
		yield break;
	}

	public override IEnumerator CharacterMovementInit ()
	{
		yield break;
	}

	public override IEnumerator CharacterPointsCollected(CollectibleType type, int number = 1)
	{
		yield break;
	}

	public override IEnumerator CharacterMovement()
	{
		yield break;
	}

	public override IEnumerator CharacterMovementCompleted ()
	{
		yield break;
	}

	public override IEnumerator CharacterAttackInit (CharacterStateControl attackThisCharacter)
	{
		yield break;
	}

	public override IEnumerator CharacterAttackExecuted (CharacterStateControl attackThisCharacter)
	{
		yield break;
	}

	public override IEnumerator CharacterTurnEnds()
	{
		yield break;
	}

	protected void ActivateParticleEffect ()
	{
		this.waveBladeGO.SetActive (true);

		// Local scale is saved before re-parenting and written back afterwards, because assigning
		// transform.parent keeps the world transform, which changes localScale under a scaled
		// parent.
		Vector3 scale = waveBladeGO.transform.localScale;

		this.waveBladeGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		this.waveBladeGO.transform.localPosition = Vector3.zero;
		// Zero local rotation aligns the effect with the model, which CharacterPowerActivated has
		// just turned toward the line.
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
		// World rotation, not local, is zeroed, so the arrows stay aligned with the board whatever
		// way the model faces.
		this.arrowGO.transform.eulerAngles = Vector3.zero;
		this.arrowGO.transform.localScale = scale;

		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));

		arrowRef.TakeGamepadFocus();

		// activate overlay camera to render the arrows
		CameraControl.instance.ActivateOverlayCamera();
	}

	/// <summary>
	/// Checks only the single neighbouring tile in that direction. For example, a row offset of -1
	/// from row 0 gives row -1, which is rejected.
	/// </summary>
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
		// Reverses ShowArrows: hides the widget, releases gamepad focus and turns off the overlay
		// camera.
		this.arrowGO.SetActive (false);

		arrowRef.LoseGamepadFocus();

		// deactivate overlay camera to render the arrows
		CameraControl.instance.DeactivateOverlayCamera();
	}
}
