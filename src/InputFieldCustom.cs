/*
 * Turns keyboard presses into a capped string while the field has focus. ActivateInputField sets
 * focus and selects this object in the EventSystem. Update then polls the keys each frame and
 * writes through the text setter, which truncates to characterLimit and copies the result into
 * textComponent. Focus ends when the EventSystem selects another object or when the component is
 * disabled.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// A one-line text entry. Once activated it takes the typed letters, digits and spaces from the
/// keyboard (shift for capitals) and Backspace, and shows the text in textComponent.
/// </summary>
public class InputFieldCustom : Selectable
{
	public Text textComponent;
	/// <summary>
	/// Zero or less means no cap. Otherwise the setter cuts longer text, so 30 characters with a
	/// limit of 24 keep the first 24, and keys typed at the cap are dropped.
	/// </summary>
	public int characterLimit = 24;

	private string m_Text = "";
	private bool focused;

	public string text
	{
		get { return m_Text; }
		set
		{
			m_Text = value ?? "";
			if (characterLimit > 0 && m_Text.Length > characterLimit)
			{
				m_Text = m_Text.Substring(0, characterLimit);
			}
			if (textComponent != null)
			{
				textComponent.text = m_Text;
			}
		}
	}

	public void ActivateInputField()
	{
		if (!IsActive() || !IsInteractable())
		{
			return;
		}
		focused = true;
		if (EventSystem.current != null)
		{
			EventSystem.current.SetSelectedGameObject(gameObject);
		}
	}

	void OnDisable()
	{
		focused = false;
	}

	void Update()
	{
		if (!focused)
		{
			return;
		}
		// Without an EventSystem this check is skipped and focus is kept.
		if (EventSystem.current != null && EventSystem.current.currentSelectedGameObject != gameObject)
		{
			focused = false;
			return;
		}
		// Backspace ends this frame's handling, so letters pressed in the same frame are lost.
		if (Input.GetKeyDown(KeyCode.Backspace) && m_Text.Length > 0)
		{
			text = m_Text.Substring(0, m_Text.Length - 1);
			return;
		}
		bool shift = Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift);
		string typed = "";
		for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++)
		{
			if (Input.GetKeyDown(k))
			{
				// Letter KeyCodes share their values with lowercase ASCII, so the cast gives 'a'
				// to 'z'. Several letters in one frame are appended in A-to-Z order, not press
				// order.
				typed += shift ? char.ToUpperInvariant((char)k) : (char)k;
			}
		}
		for (KeyCode k = KeyCode.Alpha0; k <= KeyCode.Alpha9; k++)
		{
			if (Input.GetKeyDown(k))
			{
				// Alpha0..Alpha9 are consecutive, so Alpha7 gives '0' + 7 = '7'; shift has no
				// effect on digits.
				typed += (char)('0' + (k - KeyCode.Alpha0));
			}
		}
		if (Input.GetKeyDown(KeyCode.Space))
		{
			typed += " ";
		}
		if (typed.Length > 0)
		{
			text = m_Text + typed;
		}
	}
}
