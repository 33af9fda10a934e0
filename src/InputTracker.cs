using System;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Reads the mouse (or a touch the engine reports as mouse button 0) over the game field and
/// reports what it is over: the object hit by a ray from inputCamera through the pointer, or null
/// (nothing hit, or the pointer is over UI).
/// </summary>
public class InputTracker : MonoBehaviour
{
	public event Action<GameObject, Vector3> MouseDownEvent;
	// Every frame while the button is held, so hover timers on the same object advance.
	public event Action<GameObject, Vector3> MouseMoveEvent;
	public event Action<GameObject, Vector3> MouseUpEvent;
	// Released over the object it was pressed on, before MouseUpEvent, unless a hold fired.
	public event Action<GameObject, Vector3> ClickEvent;
	public event Action<GameObject, Vector3> RightClickEvent;
	// Held still on one object for holdTime.
	public event Action<GameObject, Vector3> MouseHoldEvent;
	// A pressure press on a force-sensing touch screen; the engine's Input reports no pressure,
	// so it is raised only on such devices.
	public event Action<GameObject, Vector3> MouseStrongPressEvent;

	public Camera inputCamera;
	public float holdTime = 0.6f;
	// Pixels the pointer may drift during a hold.
	public float holdMoveTolerance = 10f;

	public InputMode inputMode
	{
		get
		{
			return GamepadInputManagerMap.instance.gamepadInputEnabled ? InputMode.GAMEPAD : InputMode.MOUSE;
		}
	}

	private bool active = true;
	private bool waitForMouseUp;
	private bool pressed;
	private bool holdFired;
	private GameObject downObject;
	private Vector3 downPosition;
	private float downTime;

	public void SetActive(bool on)
	{
		active = on;
		pressed = false;
		// A press already under way when tracking starts is not this tracker's.
		if (on && Input.GetMouseButton(0))
		{
			waitForMouseUp = true;
		}
	}

	/// <summary>
	/// Ignores the press under way, if any, until the button is released.
	/// </summary>
	public void RequireMouseUp()
	{
		pressed = false;
		waitForMouseUp = true;
	}

	void Update()
	{
		bool held = Input.GetMouseButton(0);
		if (waitForMouseUp)
		{
			if (!held)
			{
				waitForMouseUp = false;
			}
			return;
		}
		if (!active)
		{
			return;
		}

		Vector3 pos = Input.mousePosition;
		GameObject over = ObjectUnder(pos);

		if (Input.GetMouseButtonDown(1) && RightClickEvent != null)
		{
			RightClickEvent(over, pos);
		}

		if (Input.GetMouseButtonDown(0))
		{
			pressed = true;
			holdFired = false;
			downObject = over;
			downPosition = pos;
			downTime = Time.unscaledTime;
			if (MouseDownEvent != null)
			{
				MouseDownEvent(over, pos);
			}
		}
		else if (pressed && held)
		{
			if (MouseMoveEvent != null)
			{
				MouseMoveEvent(over, pos);
			}
			if (!holdFired && over != null && over == downObject && (pos - downPosition).magnitude <= holdMoveTolerance && Time.unscaledTime - downTime >= holdTime)
			{
				holdFired = true;
				if (MouseHoldEvent != null)
				{
					MouseHoldEvent(over, pos);
				}
			}
		}
		else if (pressed && !held)
		{
			pressed = false;
			if (!holdFired && over != null && over == downObject && ClickEvent != null)
			{
				ClickEvent(over, pos);
			}
			if (MouseUpEvent != null)
			{
				MouseUpEvent(over, pos);
			}
		}
	}

	private GameObject ObjectUnder(Vector3 screenPosition)
	{
		if (EventSystem.current != null && EventSystem.current.IsPointerOverGameObject())
		{
			return null;
		}
		Camera cam = inputCamera != null ? inputCamera : Camera.main;
		if (cam == null)
		{
			return null;
		}
		RaycastHit hit;
		if (Physics.Raycast(cam.ScreenPointToRay(screenPosition), out hit) && hit.collider != null)
		{
			return hit.collider.gameObject;
		}
		return null;
	}
}
