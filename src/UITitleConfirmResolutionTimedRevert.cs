/*
 * Shows a confirmation dialog after a resolution change and reverts the change unless the player
 * confirms in time. Activate hides the settings panel if it is showing, sets the timer to timeOut
 * and takes gamepad focus. Update counts the timer down each frame, writes the remaining seconds
 * into the label, and reverts when it reaches zero. Confirming or reverting, by button or by
 * gamepad submit/cancel, stops the countdown. Every path ends in Deactivate, which saves, releases
 * gamepad focus and reactivates the settings panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITitleConfirmResolutionTimedRevert : UITransition
{
	static UITitleConfirmResolutionTimedRevert pInstance;
	public static UITitleConfirmResolutionTimedRevert instance {
		get
		{
			if (pInstance == null)
				pInstance = GameObject.FindObjectOfType<UITitleConfirmResolutionTimedRevert>();
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public UIButtonSimple confirmButton;
	public UIButtonSimple revertResButton;
	public UnityEngine.UI.Text revertText;
	string revertString;

	public int timeOut = 10;
	float timer;
	bool isCountingDown;

	protected override void Awake()
	{
		base.Awake();
		isCountingDown = false;

		confirmButton.clickEvents += HandleConfirmResolution;
		revertResButton.clickEvents += HandleRevertResolution;

		// The label's scene text is kept as a template whose "XX" marker gets the remaining
		// seconds, so it must be read before Update overwrites the label.
		revertString = revertText.text;
	}

	internal override void Activate()
	{
		if (UITransitionPCMacSettings.instance.isActiveAndEnabled)
				UITransitionPCMacSettings.instance.Deactivate();

		timer = timeOut;
		isCountingDown = true;

		base.Activate();

		TakeGamepadFocus();
	}

	public override void Deactivate()
	{
		SaveControl.instance.Save();

		base.Deactivate();

		LoseGamepadFocus();

		UITransitionPCMacSettings.instance.Activate();
	}

	void HandleConfirmResolution()
	{
		// Clearing the flag stops Update from starting a second revert.
		isCountingDown = false;

		Deactivate();
	}

	void HandleRevertResolution()
	{
		isCountingDown = false;

		RevertResolution();
	}

	void Update()
	{
		if (isCountingDown && isActiveAndEnabled)
		{
			timer -= Time.deltaTime;
			// RoundToInt rounds to nearest, so with timeOut 10 the label reads 10 until the timer
			// drops below 9.5, and 0 below 0.5, just before the revert.
			string replaceString = revertString.Replace("XX", Mathf.RoundToInt(timer).ToString());

			revertText.text = replaceString;

			if (timer <= 0.0f)
			{
				isCountingDown = false;

				RevertResolution();
			}
		}
	}

	void RevertResolution()
	{
		UITransitionPCMacSettings.instance.RevertToPreviousResolution();
		Deactivate();
	}

	public override void TakeGamepadFocus()
	{
		// Unsubscribing first keeps repeated calls from adding duplicate handlers.
		LoseGamepadFocus();

		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
	}

	void KeySubmit()
	{
		HandleConfirmResolution();
	}

	void KeyCancel()
	{
		HandleRevertResolution();
	}
}
