using System;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Turns the engine's Input (stick, d-pad, arrow keys, Submit/Cancel and the pad's face and bumper
/// buttons) into events for menus, and tracks whether the player is on a pad/keys or the mouse.
/// Lives across scenes, the handlers of a scene's objects do not; made on first use when no scene holds one.
/// </summary>
public class GamepadInputManagerMap : MonoBehaviour
{
	private static GamepadInputManagerMap pInstance;
	public static GamepadInputManagerMap instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<GamepadInputManagerMap>();
				if (pInstance == null)
				{
					pInstance = new GameObject("GamepadInputManagerMap").AddComponent<GamepadInputManagerMap>();
				}
			}
			return pInstance;
		}
	}

	public event GamePadInput upEvent;
	public event GamePadInput downEvent;
	public event GamePadInput leftEvent;
	public event GamePadInput rightEvent;
	public event GamePadInput upLeftEvent;
	public event GamePadInput upRightEvent;
	public event GamePadInput downLeftEvent;
	public event GamePadInput downRightEvent;
	public event GamePadInput submitEvent;
	public event GamePadInput cancelEvent;
	public event Action yEvent;
	public event Action bumperLeftEvent;
	public event Action bumperRightEvent;
	// Raised every frame in which no direction is held.
	public event Action noInputEvent;

	// True once a pad or navigation key was used, false again once the mouse moves or clicks.
	public bool gamepadInputEnabled { get; private set; }

	public float deadZone = 0.5f;
	// A held direction repeats after repeatDelay, then every repeatInterval (unscaled seconds).
	public float repeatDelay = 0.4f;
	public float repeatInterval = 0.15f;

	private int heldX;
	private int heldY;
	private float repeatTimer;
	private Vector3 lastMousePosition;

	void Awake()
	{
		if (pInstance != null && pInstance != this)
		{
			Destroy(gameObject);
			return;
		}
		pInstance = this;
		DontDestroyOnLoad(gameObject);
		SceneManager.sceneLoaded += SceneLoaded;
		lastMousePosition = Input.mousePosition;
	}

	// The handlers of the objects that went with the last scene are dropped.
	void SceneLoaded(Scene scene, LoadSceneMode mode)
	{
		upEvent = Live(upEvent);
		downEvent = Live(downEvent);
		leftEvent = Live(leftEvent);
		rightEvent = Live(rightEvent);
		upLeftEvent = Live(upLeftEvent);
		upRightEvent = Live(upRightEvent);
		downLeftEvent = Live(downLeftEvent);
		downRightEvent = Live(downRightEvent);
		submitEvent = Live(submitEvent);
		cancelEvent = Live(cancelEvent);
		yEvent = Live(yEvent);
		bumperLeftEvent = Live(bumperLeftEvent);
		bumperRightEvent = Live(bumperRightEvent);
		noInputEvent = Live(noInputEvent);
	}

	static T Live<T>(T handlers) where T : Delegate
	{
		if (handlers != null)
		{
			foreach (Delegate handler in handlers.GetInvocationList())
			{
				if (handler.Target is UnityEngine.Object && (UnityEngine.Object)handler.Target == null)
				{
					handlers = (T)Delegate.Remove(handlers, handler);
				}
			}
		}
		return handlers;
	}

	void Update()
	{
		Vector3 mouse = Input.mousePosition;
		if (mouse != lastMousePosition || Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1))
		{
			gamepadInputEnabled = false;
		}
		lastMousePosition = mouse;

		float x = Mathf.Clamp(Input.GetAxis(RCInput.GamePad_Joystick_Horizontal) + Input.GetAxis(RCInput.GamePad_DPad_Horizontal) + Input.GetAxis(RCInput.Keyboard_Horizontal), -1f, 1f);
		float y = Mathf.Clamp(Input.GetAxis(RCInput.GamePad_Joystick_Vertical) + Input.GetAxis(RCInput.GamePad_DPad_Vertical) + Input.GetAxis(RCInput.Keyboard_Vertical), -1f, 1f);
		int dirX = x > deadZone ? 1 : (x < -deadZone ? -1 : 0);
		int dirY = y > deadZone ? 1 : (y < -deadZone ? -1 : 0);
		bool submit = RCInput.GetButtonDown_Submit();
		bool cancel = RCInput.GetButtonDown_Cancel();
		bool yButton = Input.GetButtonDown(RCInput.GamePad_Map_Y);
		bool bumperL = Input.GetButtonDown(RCInput.GamePad_Map_BumperL);
		bool bumperR = Input.GetButtonDown(RCInput.GamePad_Map_BumperR);
		bool xButton = Input.GetButtonDown(RCInput.GamePad_Puzzle_EndTurn);
		bool homeButton = Input.GetButtonDown(RCInput.GamePad_Puzzle_CharacterInfo);

		if (dirX != 0 || dirY != 0 || submit || cancel || yButton || bumperL || bumperR || xButton || homeButton)
		{
			gamepadInputEnabled = true;
		}

		if (dirX == 0 && dirY == 0)
		{
			heldX = heldY = 0;
			if (noInputEvent != null)
			{
				noInputEvent();
			}
		}
		else if (dirX != heldX || dirY != heldY)
		{
			heldX = dirX;
			heldY = dirY;
			repeatTimer = repeatDelay;
			RaiseDirection(x, y, dirX, dirY);
		}
		else
		{
			repeatTimer -= Time.unscaledDeltaTime;
			if (repeatTimer <= 0f)
			{
				repeatTimer = repeatInterval;
				RaiseDirection(x, y, dirX, dirY);
			}
		}

		if (submit && submitEvent != null)
		{
			submitEvent();
		}
		if (cancel && cancelEvent != null)
		{
			cancelEvent();
		}
		if (yButton && yEvent != null)
		{
			yEvent();
		}
		if (bumperL && bumperLeftEvent != null)
		{
			bumperLeftEvent();
		}
		if (bumperR && bumperRightEvent != null)
		{
			bumperRightEvent();
		}
	}

	// The four-way event follows the stronger axis, so four-way menus also follow a diagonal push;
	// a diagonal then raises its own event after it, for eight-way listeners.
	private void RaiseDirection(float x, float y, int dirX, int dirY)
	{
		GamePadInput straight;
		if (Mathf.Abs(x) >= Mathf.Abs(y))
		{
			straight = dirX > 0 ? rightEvent : leftEvent;
		}
		else
		{
			straight = dirY > 0 ? upEvent : downEvent;
		}
		if (straight != null)
		{
			straight();
		}

		if (dirX != 0 && dirY != 0)
		{
			GamePadInput diagonal = dirY > 0 ? (dirX > 0 ? upRightEvent : upLeftEvent) : (dirX > 0 ? downRightEvent : downLeftEvent);
			if (diagonal != null)
			{
				diagonal();
			}
		}
	}
}
