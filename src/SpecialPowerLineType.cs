/*
 * Lets the character choose a straight direction whose neighbouring tile exists and is not a wall,
 * using a clickable arrow set placed on the character model. Init spawns the arrow object once and
 * hides it. CharacterPowerActivated checks the directions with IsDirectionValid, pays, shows the
 * arrows, then polls each frame. That polling ends when HandleGameFieldArrowClicked stores the
 * direction, unsubscribes and hides the arrows. The waitingForArrowClick flag is the state the
 * coroutine and the handler share, and Init must have run before any activation.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// SpecialPower that lets the player choose a direction for a shock wave which travels down one row.
/// </summary>
public class SpecialPowerLineType : SpecialPower 
{
	public GameObject GameFieldArrowPrefab;
	
	/// <summary>
	/// Created in Init and reused on every activation; arrowRef is its component, which raises the
	/// click event.
	/// </summary>
	protected GameObject arrowGO;
	protected GameFieldArrow arrowRef;
	
	/// <summary>
	/// The click handler acts only while this is true, so clicks outside an activation are ignored.
	/// </summary>
	protected bool waitingForArrowClick;
	protected GameFieldArrow.ArrowDirection clickedArrowDirection;
	
	public override void Init(CharacterStateControl characterStateController)
	{
		arrowGO = Instantiate(GameFieldArrowPrefab);
		arrowRef = arrowGO.GetComponent<GameFieldArrow>();
		
		waitingForArrowClick = false;
		arrowGO.SetActive(false);
		
		base.Init(characterStateController);	
	}
	
    public override string GetPowerName()  	{ 	return  "Wave Blade"; 	}
	
	public override string GetDescription() 
	{ 	return "Slice the air to create a shock wave which travels down one row!" + 
		" The shock wave damages all units in its path.";	}
		
    /// <summary>
    /// Cost is paid before the player picks a direction. If no straight direction is open the
    /// coroutine ends at once without paying; otherwise it only finishes once an arrow is clicked.
    /// </summary>
    public override IEnumerator CharacterPowerActivated()
	{
		// Example: a character in a corner whose two inward neighbours are walls fails all four
		// checks.
		if(!IsDirectionValid(GameFieldArrow.ArrowDirection.Up) && !IsDirectionValid(GameFieldArrow.ArrowDirection.Down) &&
		   !IsDirectionValid(GameFieldArrow.ArrowDirection.Left) && !IsDirectionValid(GameFieldArrow.ArrowDirection.Right))
		{
			yield break;
		}
		
		PayCost();
		isActive = true;
		
		// Diagonals are passed as false, so only straight arrows can appear, and ShowArrows shows
		// a straight one only if it also passes IsDirectionValid.
		ShowArrows(true, true, true, true, false, false, false, false);
		
		waitingForArrowClick = true;
		// Added per activation and removed by the handler after the first accepted click, so
		// handlers do not pile up across repeated uses.
		arrowRef.ArrowClickedEvent += HandleGameFieldArrowClicked;

		
		while(waitingForArrowClick)
		{
			// Returning 0 resumes on the next frame, so the flag is checked once per frame.
			yield return 0;
		}
		
		Debug.Log("Arrow Clicked: " + clickedArrowDirection);
		
		isActive = false;
	}
	
	private void HandleGameFieldArrowClicked(GameFieldArrow.ArrowDirection arrowDirection)
	{
		
		if(waitingForArrowClick)
		{
			// Stored before the flag is cleared, so the waiting coroutine already has the
			// direction when it resumes.
			clickedArrowDirection = arrowDirection;
			arrowRef.ArrowClickedEvent -= HandleGameFieldArrowClicked;
			waitingForArrowClick = false;
			HideArrows();
		}
	}
		
	
    /// <summary>
    /// This hook and the ones below do nothing for this power; each coroutine ends on its first
    /// step.
    /// </summary>
    public override IEnumerator CharacterTurnBegins()
	{
		yield break;
	}
	
    public override IEnumerator CharacterMovementInit()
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
	
    public override IEnumerator CharacterMovementCompleted()
	{
		yield break;
	}
	
    public override IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}

	public override IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
	{
		yield break;
	}
	
    public override IEnumerator CharacterTurnEnds()
	{
		yield break;
	}
	
	public void ShowArrows(bool up = false, bool down = false, bool left = false, bool right = false, bool upLeft = false, bool upRight = false, bool downLeft = false, bool downRight = false)
	{
		arrowGO.SetActive(true);
		Vector3 origScale = arrowGO.transform.localScale;
		// Assigning transform.parent keeps world scale, which alters localScale under a scaled
		// model; restoring the saved value keeps the prefab's own local size.
		arrowGO.transform.parent = characterStateController.characterModelRef.gameObject.transform;
		arrowGO.transform.localPosition = Vector3.zero;
		// This is world rotation, so the arrows stay on the field axes whatever way the model
		// faces.
		arrowGO.transform.eulerAngles = Vector3.zero;
		arrowGO.transform.localScale = origScale;

		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Up, up && IsDirectionValid(GameFieldArrow.ArrowDirection.Up));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Down, down && IsDirectionValid(GameFieldArrow.ArrowDirection.Down));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Left, left && IsDirectionValid(GameFieldArrow.ArrowDirection.Left));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.Right, right && IsDirectionValid(GameFieldArrow.ArrowDirection.Right));

		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpLeft, upLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.UpLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.UpRight, upRight && IsDirectionValid(GameFieldArrow.ArrowDirection.UpRight));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownLeft, downLeft && IsDirectionValid(GameFieldArrow.ArrowDirection.DownLeft));
		arrowRef.ShowArrow(GameFieldArrow.ArrowDirection.DownRight, downRight && IsDirectionValid(GameFieldArrow.ArrowDirection.DownRight));
	}
	
	/// <summary>
	/// Tests the tile one step from the character in the given direction. Up adds one to the row,
	/// Right adds one to the column, and diagonals change both. Example: at row 0, Down tests row
	/// -1 and returns false before the array is read.
	/// </summary>
	public bool IsDirectionValid(GameFieldArrow.ArrowDirection dir)
	{
		GameField gameField = GameField.instance;
		
		// Figure out the current row and column to test
		int currRowToTest = characterStateController.characterFieldElement.FieldElementRow;
		int currColToTest = characterStateController.characterFieldElement.FieldElementCol;
		
		int destRowToTest = currRowToTest;
		int destColToTest = currColToTest;
		
		switch (dir)
		{
			case GameFieldArrow.ArrowDirection.Up: 			destRowToTest++; break;
			case GameFieldArrow.ArrowDirection.Down:		destRowToTest--; break;
			
			case GameFieldArrow.ArrowDirection.Left:		destColToTest--;	 break;
			case GameFieldArrow.ArrowDirection.Right:		destColToTest++; break;
			
			case GameFieldArrow.ArrowDirection.UpLeft:		destRowToTest++; destColToTest--; break;
			case GameFieldArrow.ArrowDirection.UpRight:		destRowToTest++; destColToTest++; break;
			case GameFieldArrow.ArrowDirection.DownLeft:	destRowToTest--; destColToTest--; break;
			case GameFieldArrow.ArrowDirection.DownRight:	destRowToTest--; destColToTest++; break;
		}
		
		// Check that the row and column we want to go to isn't out of bounds.
		if(destRowToTest < 0 || destRowToTest >= gameField.GameFieldRows)
		{
			// Invalid, no transition to make
			return false;	
		}
		
		if(destColToTest < 0 || destColToTest >= gameField.GameFieldCols)
		{
			// Invalid, no transition to make.
			return false;	
		}
		
		// The array is indexed column first, then row.
		FieldElement fieldElementInDirection = gameField.fieldElements[destColToTest, destRowToTest];
		
		// Check if the row and column next element in our scan is null, return false if so.
		if(fieldElementInDirection == null)
		{
			return false;	
		}
		
		// Only walls block; any other terrain counts as open.
		if(fieldElementInDirection.terrain == FieldElement.TerrainType.Wall) { return false; }
		
		return true;
	}
	
	public void HideArrows()
	{
		arrowGO.SetActive(false);	
	}
}
