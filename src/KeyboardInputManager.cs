using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Keyboard shortcuts for on-screen buttons: a press of the mapped input clicks the button.
/// </summary>
public class KeyboardInputManager : MonoBehaviour
{
	public enum KeyboardInputType
	{
		Submit,
		Cancel
	}

	private class Mapping
	{
		public KeyboardInputType type;
		public UIButtonSimple button;
		public bool onlyWhenOnScreen;
	}

	private readonly List<Mapping> mappings = new List<Mapping>();

	/// <summary>
	/// onlyWhenOnScreen: the press counts only while the button reports itself on screen.
	/// </summary>
	public void AddToMapping(KeyboardInputType type, UIButtonSimple button, bool onlyWhenOnScreen)
	{
		Mapping m = new Mapping();
		m.type = type;
		m.button = button;
		m.onlyWhenOnScreen = onlyWhenOnScreen;
		mappings.Add(m);
	}

	void Update()
	{
		bool submit = Input.GetButtonDown(RCInput.Keyboard_Submit);
		bool cancel = Input.GetButtonDown(RCInput.Keyboard_Cancel);
		if (!submit && !cancel)
		{
			return;
		}

		mappings.RemoveAll(m => m.button == null);
		// A copy: a click may add mappings.
		foreach (Mapping m in mappings.ToArray())
		{
			if (!(m.type == KeyboardInputType.Submit ? submit : cancel))
			{
				continue;
			}
			if (m.button == null || !m.button.gameObject.activeInHierarchy)
			{
				continue;
			}
			if (m.onlyWhenOnScreen && !m.button.IsOnScreen())
			{
				continue;
			}
			// Clicked as a pointer click would, so the button's sound and own handling run too.
			IPointerClickHandler handler = m.button as IPointerClickHandler;
			if (handler != null)
			{
				handler.OnPointerClick(new PointerEventData(EventSystem.current));
			}
			else if (m.button.clickEvents != null)
			{
				m.button.clickEvents();
			}
		}
	}
}
