/*
 * Asks whether to lower a mission's difficulty. Yes closes the prompt and opens UIDifficulty with
 * the completion callback, and No closes it and runs the callback straight away.
 */
using UnityEngine;
using System;

/// <summary>
/// The UI for lowering the difficulty of a mission.
/// </summary>
public class UILowerDifficulty : UITransition
{

    public static UILowerDifficulty pInstance;
    public static UILowerDifficulty instance
    {
        get
        {
            return pInstance;
        }
    }

    public UIButtonSimple yesButton;
    public UIButtonSimple noButton;

	private void OnEnable()
	{
        pInstance = this;
	}

	private void OnDisable()
	{
        pInstance = null;
	}

    public void Activate(Action completedCallback)
    {
        base.Activate();

        // Set button params
        yesButton.clickEvents = delegate
        {
            Deactivate();
            ShowDifficultyUI(completedCallback);
        };
        // Assigning with = rather than += means each Activate replaces the previous handlers
        // instead of stacking them.
        noButton.clickEvents = delegate 
        {
            Deactivate();
            completedCallback();
        };
    }

    void ShowDifficultyUI(Action completedCallback)
    {
        UIDifficulty.instance.Activate(completedCallback);
    }
}
