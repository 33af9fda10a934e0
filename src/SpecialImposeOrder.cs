/*
 * A power that asks the player to pick a direction with on-field arrows, then repaints every
 * collectible on the grid in stripes of four types. Init creates the arrow object once and hides
 * it. Activation shows the arrows and waits until either an arrow click or the cancel button ends
 * the wait, and the cost is paid only after a click. The chosen direction decides whether stripes
 * follow columns or rows, and the four collectible types are shuffled into a random stripe order.
 * Pickups on visited tiles are destroyed, and the UI is restored on both the click and cancel
 * paths.
 */
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using I2.Loc;
using UnityEngine;

public class SpecialImposeOrder : SpecialPower
{
	public GameObject GameFieldArrowPrefab;

	private float TIME_BETWEEN_CHANGES = 0.05f;

	protected GameObject arrowGO;

	protected GameFieldArrow arrowRef;

	/// <summary>
	/// True while activation awaits a choice. Only the click handler clears it, which is how the
	/// coroutine tells a click from a cancel after the wait.
	/// </summary>
	protected bool waitingForArrowClick;

	/// <summary>
	/// Set by the click handler and read after the wait; it only carries a choice when the wait
	/// ended with a click.
	/// </summary>
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;

	public override void Init(CharacterStateControl characterStateController)
	{
		// The arrow object is created here and kept hidden; ShowArrows reparents and reveals it
		// each time the power is used.
		arrowGO = Object.Instantiate(GameFieldArrowPrefab);
		arrowRef = arrowGO.GetComponent<GameFieldArrow>();
		waitingForArrowClick = false;
		arrowGO.SetActive(value: false);
		base.Init(characterStateController);
	}

	public override string GetPowerName()
	{
		return ScriptLocalization.Power_Name.ImposeOrder;
	}

	public override string GetDescription()
	{
		return ScriptLocalization.Power_Desc.ImposeOrder;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// No cost is paid yet; payment waits until a direction is chosen, so cancelling costs
		// nothing.
		yield return new WaitForSeconds(0.75f);
		isActive = true;
		ShowArrows(up: true, down: true, left: true, right: true);
		HideUI(true);
		FieldElementTracker component = characterStateController.GetComponent<FieldElementTracker>();
		if (component)
		{
			component.DeactivateImmediately();
		}
		ShowSpecialInfo(ScriptLocalization.Power_Instruction.ChooseTileOrientation, CreateListOfAllCharactersExceptCaster(), null, FlashFXControl.RenderBehaviour.LightmappedGeo);
		bool cancelButtonClicked = false;
		System.Action onCancelButtonClicked = delegate
		{
			cancelButtonClicked = true;
		};
		UITransitionSpecialCancel.instance.Activate(onCancelButtonClicked);
		waitingForArrowClick = true;
		// Removing the handler before adding it ensures it is never attached twice, even if an
		// earlier use left it subscribed.
		arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;
		// Polls once per frame until the click handler clears waitingForArrowClick or the cancel
		// callback sets the local flag.
		while (waitingForArrowClick && !cancelButtonClicked)
		{
			yield return null;
		}
		HideSpecialInfo();
		UITransitionSpecialCancel.instance.Deactivate();
		// If waitingForArrowClick is still true, the cancel button ended the wait, which leads to
		// the else branch.
		if (!waitingForArrowClick)
		{
			PayCost();
			GameField gameField = GameField.instance;
			int gameFieldCols = gameField.GameFieldCols;
			int gameFieldRows = gameField.GameFieldRows;
			int dimensionFirst;
			int dimensionSecond;
			// For Up or Down, the outer loop runs over columns, so each stripe is a column; for
			// Left or Right it runs over rows. Up and Down give the same pattern, as do Left and
			// Right.
			if (clickedArrowDirection == GameFieldArrow.ArrowDirection.Up || clickedArrowDirection == GameFieldArrow.ArrowDirection.Down)
			{
				dimensionFirst = gameFieldCols;
				dimensionSecond = gameFieldRows;
			}
			else
			{
				dimensionFirst = gameFieldRows;
				dimensionSecond = gameFieldCols;
			}
			List<CollectibleType> possibleCollectibles = new List<CollectibleType>();
			possibleCollectibles.Add(CollectibleType.Health);
			possibleCollectibles.Add(CollectibleType.Ranged);
			possibleCollectibles.Add(CollectibleType.Melee);
			possibleCollectibles.Add(CollectibleType.Will);
			// Taking three at random and then the one left over yields all four types in a random
			// order with no repeats.
			CollectibleType col1 = possibleCollectibles[Random.Range(0, possibleCollectibles.Count)];
			possibleCollectibles.Remove(col1);
			CollectibleType col2 = possibleCollectibles[Random.Range(0, possibleCollectibles.Count)];
			possibleCollectibles.Remove(col2);
			CollectibleType col3 = possibleCollectibles[Random.Range(0, possibleCollectibles.Count)];
			possibleCollectibles.Remove(col3);
			CollectibleType col4 = possibleCollectibles[0];
			possibleCollectibles.Remove(col4);
			for (int i = 0; i < dimensionFirst; i++)
			{
				for (int j = 0; j < dimensionSecond; j++)
				{
					FieldElement currFieldElement = null;
					// fieldElements is indexed [column, row]. A vertical choice reads [i, j] with
					// i as the column; a horizontal choice reads [j, i] with i as the row.
					currFieldElement = ((clickedArrowDirection != GameFieldArrow.ArrowDirection.Up && clickedArrowDirection != GameFieldArrow.ArrowDirection.Down) ? gameField.fieldElements[j, i] : gameField.fieldElements[i, j]);
					if (currFieldElement == null)
					{
						continue;
					}
					Collectible collectible = currFieldElement.GetCollectible();
					if (collectible)
					{
						CollectibleType col5 = col1;
						// Only the outer index i picks the type, so every tile in one stripe gets
						// the same type. IntRepeat results 0, 1 and 2 map to col1, col2 and col3,
						// and any other result maps to col4.
						switch (Utilities.IntRepeat(i, 4))
						{
						case 0:
							col5 = col1;
							break;
						case 1:
							col5 = col2;
							break;
						case 2:
							col5 = col3;
							break;
						default:
							col5 = col4;
							break;
						}
						collectible.Spawn(col5);
						EnvironmentControl.instance.ShowTileChangeFX(currFieldElement);
						MasterAudio.PlaySound("Tactical Scramble Tile");
						yield return new WaitForSeconds(TIME_BETWEEN_CHANGES);
					}
					if (currFieldElement.pickups.Count <= 0)
					{
						continue;
					}
					for (int k = 0; k < currFieldElement.pickups.Count; k++)
					{
						currFieldElement.pickups[k].DestroyMe();
					}
				}
			}
		}
		else
		{
			// On cancel, the click handler never ran, so the handler is detached and the arrows
			// are hidden here.
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			HideArrows();
		}
		ShowUI();
		isActive = false;
	}

	private void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
	{
		// Clicks after a choice or a cancel are ignored. Detaching and hiding at once means only
		// the first click counts.
		if (waitingForArrowClick)
		{
			clickedArrowDirection = arrowDirection;
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			HideArrows();
		}
	}

	protected void ShowArrows(bool up = false, bool down = false, bool left = false, bool right = false, bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false)
	{
		arrowGO.SetActive(value: true);
		// Assigning transform.parent keeps the world transform, which can change the local scale.
		// The saved local scale is restored after reparenting under the model.
		Vector3 localScale = arrowGO.transform.localScale;
		arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		arrowGO.transform.localPosition = Vector3.zero;
		arrowGO.transform.eulerAngles = Vector3.zero;
		arrowGO.transform.localScale = localScale;
		arrowRef.TakeGamepadFocus();
		// A requested arrow is shown only if the neighbouring tile in that direction passes
		// IsDirectionValid.
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));
		CameraControl.instance.ActivateOverlayCamera();
	}

	/// <summary>
	/// A direction is valid when the tile one offset step from the owner is inside the grid, exists
	/// and is not a wall. For example, a row offset of -1 from row 0 falls out of range and returns
	/// false.
	/// </summary>
	protected bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
	{
		GameField instance = GameField.instance;
		int characterRow = characterStateController.characterFieldElement.FieldElementRow;
		int characterCol = characterStateController.characterFieldElement.FieldElementCol;
		GameFieldArrow.DirectionToInt(dir, out var rowOffset, out var colOffset);
		int fieldElementRow = characterRow + rowOffset;
		int fieldElementCol = characterCol + colOffset;
		if (fieldElementRow < 0 || fieldElementRow >= instance.GameFieldRows)
		{
			return false;
		}
		if (fieldElementCol < 0 || fieldElementCol >= instance.GameFieldCols)
		{
			return false;
		}
		FieldElement fieldElement = instance.fieldElements[fieldElementCol, fieldElementRow];
		if (fieldElement == null)
		{
			return false;
		}
		if (fieldElement.terrain == FieldElement.TerrainType.Wall)
		{
			return false;
		}
		return true;
	}

	protected void HideArrows()
	{
		// Undoes ShowArrows: releases gamepad focus, hides the object and turns off the overlay
		// camera.
		arrowRef.LoseGamepadFocus();
		arrowGO.SetActive(value: false);
		CameraControl.instance.DeactivateOverlayCamera();
	}
}
