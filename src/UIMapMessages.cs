/*
 * Shows a title and text in a pop-up and runs an optional callback when OK dismisses it; showCount
 * lets a callback show the next message without the window closing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// The pop-up window for in-game messages
/// </summary>
public class UIMapMessages : UITransition
{
    public Text titleLabel;
    public Text textLabel;
    public UIButtonSimple okButton;

    Action callback;
    int showCount;

	#region Singleton

    private static UIMapMessages pInstance;
    public static UIMapMessages instance
    {
		get
		{
			if (pInstance)
			{
				return pInstance;
			}
			pInstance = FindObjectOfType<UIMapMessages> ();
			return pInstance;
		}
	}

	private void OnDisable()
	{
        pInstance = null;
	}
	#endregion

	protected override void Awake()
    {
		base.Awake();
        okButton.clickEvents += Dismiss;
    }

    public void ShowMessage(string title, string text, Action callback = null)
    {
        this.callback = callback;
        showCount++;

        titleLabel.text = title;
        textLabel.text = text;

        Activate();
    }

    public void Dismiss()
    {
        // showCount is snapshotted and the callback is cleared before it runs. A callback that
        // calls ShowMessage therefore keeps its new callback, and because showCount moved (say
        // from 3 to 4) the window stays open instead of deactivating.
        int shownBefore = showCount;
        Action current = callback;
        callback = null;
        if (current != null)
        {
            current();
        }
        if (showCount == shownBefore)
        {
            Deactivate();
        }
    }
}
