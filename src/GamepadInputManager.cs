using UnityEngine;

/// <summary>
/// Pad and key input during a mission, for the player whose turn it is: the stick draws the move
/// path tile by tile from the character, Submit moves along it (or, with no path, opens the attack
/// picker), Cancel takes back the last tile, Y opens the power ring, X ends the turn and Home
/// inspects units. Menus that take the pad lock it. Made on first use when the scene holds none.
/// </summary>
public class GamepadInputManager : MonoBehaviour
{
	private static GamepadInputManager pInstance;
	public static GamepadInputManager instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<GamepadInputManager>();
				if (pInstance == null)
				{
					pInstance = new GameObject("GamepadInputManager").AddComponent<GamepadInputManager>();
				}
			}
			return pInstance;
		}
	}

	public bool gamePadInputEnabled
	{
		get
		{
			return GamepadInputManagerMap.instance.gamepadInputEnabled;
		}
	}

	// The tile the pad cursor is on: the end of the path being drawn.
	public FieldElement currFieldElementGamepad;

	// Unscaled seconds between two steps while the stick is held.
	public float moveInterval = 0.2f;

	private PlayerStateControl player;
	private bool inputLocked;
	private float moveTimer;

	public void LockInput(bool locked)
	{
		inputLocked = locked;
	}

	/// <summary>
	/// Puts the cursor on the end of the player's current path, or on the character when there is
	/// none.
	/// </summary>
	public void TurnBegins(PlayerStateControl psc)
	{
		player = psc;
		moveTimer = 0f;
		SelectionControl sc = psc.selectionControlRef;
		if (sc != null && sc.GetSelectionLength() > 0)
		{
			currFieldElementGamepad = sc.currSelection[sc.currSelection.Count - 1];
		}
		else
		{
			currFieldElementGamepad = psc.characterFieldElement;
		}
	}

	void Update()
	{
		if (moveTimer > 0f)
		{
			moveTimer -= Time.unscaledDeltaTime;
		}
		if (inputLocked || !gamePadInputEnabled)
		{
			return;
		}

		MasterControl master = MasterControl.instance;
		if (master == null)
		{
			return;
		}
		PlayerStateControl current = master.currCharacter as PlayerStateControl;
		if (current == null)
		{
			return;
		}
		if (current != player)
		{
			TurnBegins(current);
		}

		// The power ring and the unit picker read the pad themselves while open.
		if ((UIPowersSelectGamepad.instance && UIPowersSelectGamepad.instance.isActivated) ||
			(UIGamePadCharacterPicker.instance && UIGamePadCharacterPicker.instance.isActivated))
		{
			return;
		}

		SelectionControl sc = player.selectionControlRef;
		if (sc == null || sc.currSelection == null || sc.activeState != SelectionControl.ActiveState.ClickingAndDraging)
		{
			return;
		}

		int length = sc.GetSelectionLength();
		if (length == 0)
		{
			currFieldElementGamepad = player.characterFieldElement;
		}
		if (currFieldElementGamepad == null)
		{
			return;
		}

		if (RCInput.GetButtonDown_Submit())
		{
			if (length > 1)
			{
				sc.SetSelectionInProgress(true);
				sc.StartCoroutine(sc.HandleGamepadSelectionDone());
			}
			else if (UIGamePadCharacterPicker.instance)
			{
				UIGamePadCharacterPicker.instance.ActivateForAttack(player);
			}
			return;
		}
		if (RCInput.GetButtonDown_Cancel())
		{
			sc.RetractLast();
			return;
		}
		if (Input.GetButtonDown(RCInput.GamePad_Puzzle_PowerSelect))
		{
			if (UIPowersSelectGamepad.instance)
			{
				UIPowersSelectGamepad.instance.Activate();
			}
			return;
		}
		if (Input.GetButtonDown(RCInput.GamePad_Puzzle_EndTurn))
		{
			player.EndTurnClicked();
			return;
		}
		if (Input.GetButtonDown(RCInput.GamePad_Puzzle_CharacterInfo))
		{
			if (UIGamePadCharacterPicker.instance)
			{
				UIGamePadCharacterPicker.instance.ActivateForInspectInfo();
			}
			return;
		}

		float x = Mathf.Clamp(Input.GetAxis(RCInput.GamePad_Joystick_Horizontal) + Input.GetAxis(RCInput.GamePad_DPad_Horizontal) + Input.GetAxis(RCInput.Keyboard_Horizontal), -1f, 1f);
		float y = Mathf.Clamp(Input.GetAxis(RCInput.GamePad_Joystick_Vertical) + Input.GetAxis(RCInput.GamePad_DPad_Vertical) + Input.GetAxis(RCInput.Keyboard_Vertical), -1f, 1f);
		Position dir = Utilities.GetPositionFromAxisInput(x, y, RCPlayerPrefs.GetGamepadDirectionMode());
		if (dir == Position.CENTRE)
		{
			moveTimer = 0f;
			return;
		}
		if (moveTimer > 0f)
		{
			return;
		}
		moveTimer = moveInterval;

		// After the first step the path follows tiles of the same collectible type; stepping back
		// onto the character's tile is always allowed (it truncates the path).
		FieldElement next = currFieldElementGamepad.GetBestNeighbourByDirection(dir, length > 1, length > 0 ? sc.currSelection[0] : null);
		if (next == null)
		{
			return;
		}

		// The character's own tile starts the path; it is never a valid pick, so it goes in as the
		// mouse path puts it in, directly.
		if (length == 0)
		{
			sc.currSelection.Add(player.characterFieldElement);
		}
		sc.SetSelectionInProgress(true);
		sc.AddToSelection(next);
		currFieldElementGamepad = sc.currSelection[sc.currSelection.Count - 1];
	}
}
