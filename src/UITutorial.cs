/*
 * Shows tutorial messages in one of five on-screen text panels, one at a time. Each ShowText call
 * first hides every UITransition child, then picks the panel and text element for the position,
 * prepends an optional coloured title and stores a completion callback. With dismissOnClick, a
 * coroutine waits for a fresh click or submit press, runs the callback and hides everything.
 * Opening the options menu hides the active panel, and closing it shows that same panel again.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

public class UITutorial : MonoBehaviour
{
	#region Singleton

	static UITutorial pInstance;
	public static UITutorial instance {
		get {
			if (pInstance) {
				return pInstance;
			}
			pInstance = FindObjectOfType<UITutorial> ();
			return pInstance;
		}
	}

	#endregion

	enum TextPosition
	{
		High,
		Mid,
		MidLeft,
		Low,
		ActivePlayer
	}

	public UITransition textHigh;
	public UITransition textLow;
	public UITransition textMid;
	public UITransition textMidLeft;
	public UITransition textActivePlayer;
	public UITransitionPowerMessage powerMessage;
	UITransition activeTransition;

	public Text textElementHigh;
	public Text textElementLow;
	public Text textElementMid;
	public Text textElementMidLeft;
	public Text textElementActivePlayer;

	public Color titleColor = Color.red;

	string titleColorPrefix;
	string titleColorSuffix;

	bool optionsOpened;

	UITransition[] allChildren;

	System.Action messageCompleteAction;

	void OnDisable ()
	{
		pInstance = null;
	}

	void Awake ()
	{
		// This array is collected once in Awake. HideAll walks it, so UITransitions added under
		// this object later are not hidden.
		allChildren = gameObject.GetComponentsInChildren<UITransition> ();

		string prefix = Utilities.ColorToHex (titleColor);
		// This is a rich-text colour tag. The suffix closes the tag and adds a newline, so the
		// title sits on its own line above the message.
		titleColorPrefix = "<color=#" + prefix + ">";
		titleColorSuffix = "</color>\n";
		MasterControl.instance.optionsOpenedEvents += OptionsOpened;
		MasterControl.instance.optionsClosedEvents += OptionsClosed;
	}

	public void ShowTextHigh (string text, string title = "", System.Action messageCompleteAction = null, bool dismissOnClick = false)
	{
		ShowText (TextPosition.High, text, title, messageCompleteAction, dismissOnClick);
	}

	public void ShowTextMid (string text, string title = "", System.Action messageCompleteAction = null, bool dismissOnClick = false)
	{
		ShowText (TextPosition.Mid, text, title, messageCompleteAction, dismissOnClick);
	}

	public void ShowTextLow (string text, string title = "", System.Action messageCompleteAction = null, bool dismissOnClick = false)
	{
		ShowText (TextPosition.Low, text, title, messageCompleteAction, dismissOnClick);
	}

	public void ShowTextMidLeft (string text, string title = "", System.Action messageCompleteAction = null, bool dismissOnClick = false)
	{
		ShowText (TextPosition.MidLeft, text, title, messageCompleteAction, dismissOnClick);
	}

	/// <summary>
	/// Shows the text in the active player position.
	/// </summary>
	/// <param name="text">Text.</param>
	/// <param name="title">Title.</param>
	/// <param name="messageCompleteAction">Message complete action.</param>
	/// <param name="dismissOnClick">If set to <c>true</c> dismiss on click.</param>
	public void ShowTextActivePlayer (string text, string title = "", System.Action messageCompleteAction = null, bool dismissOnClick = false)
	{
		ShowText (TextPosition.ActivePlayer, text, title, messageCompleteAction, dismissOnClick);
	}

	void ShowText (TextPosition position, string text, string title, System.Action messageCompleteAction, bool dismissOnClick)
	{
		HideAll ();
	
		activeTransition = textHigh;
		Text currText = textElementHigh;
		if (position == TextPosition.Mid) {
			activeTransition = textMid;
			currText = textElementMid;
		} else if (position == TextPosition.Low) {
			activeTransition = textLow;
			currText = textElementLow;
		} else if (position == TextPosition.MidLeft) {
			activeTransition = textMidLeft;
			currText = textElementMidLeft;
		} else if (position == TextPosition.ActivePlayer) {
            activeTransition = textActivePlayer;
            currText = textElementActivePlayer;
        }

        activeTransition.Activate ();

		if (!string.IsNullOrEmpty (title)) {
			currText.text = titleColorPrefix + title + titleColorSuffix + text;
		} else {
			currText.text = text;
		}

		// This replaces any callback from an earlier message. It is invoked only from
		// WaitForClickAndDeactivate.
		this.messageCompleteAction = messageCompleteAction;

		if (dismissOnClick) {
			StartCoroutine (WaitForClickAndDeactivate ());
		}
	}

	public void HideAll()
	{
		// Nulling activeTransition stops OptionsClosed from bringing a hidden panel back.
		activeTransition = null;

		for (int i = 0; i < allChildren.Length; i++) {
			if (allChildren [i].isActivated) {
				allChildren[i].Deactivate ();
			}
		}
	}

	IEnumerator WaitForClickAndDeactivate ()
	{
		bool isComplete = false;
		// Starts true so that the press that led to this message must be released before a new
		// press counts.
		bool requireMouseUp = true;

		while (!isComplete) {
			if (optionsOpened || UIOpenOptions.instance.pointerInButton) {
				// While the options menu is open or the pointer is over its button, presses belong
				// to that UI, so the release requirement is re-armed.
				requireMouseUp = true;

			} else if (requireMouseUp) {
				if (!Input.GetMouseButton (0) && !RCInput.GetButton_Submit ()) {
					requireMouseUp = false;
				}

			} else if (Input.GetMouseButtonDown (0) || RCInput.GetButtonDown_Submit ()) {
				// Only a press of mouse button 0 or submit that begins after a full release ends
				// the wait.
				isComplete = true;
			}

			yield return null;
		}

		// The callback runs before HideAll, while the message is still shown.
		if (messageCompleteAction != null) {
			messageCompleteAction.Invoke ();
		}

		HideAll ();
	}

	void OptionsOpened ()
	{
		optionsOpened = true;
		// activeTransition is kept here, so OptionsClosed can reactivate the same panel.
		if (activeTransition) {
			activeTransition.Deactivate ();
		}
	}

	void OptionsClosed ()
	{
		optionsOpened = false;
		if (activeTransition) {
			activeTransition.Activate ();
		}
	}
}
