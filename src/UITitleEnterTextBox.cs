/*
 * Provides a reusable text-entry prompt. Activate(message, ok, cancel) sets the title, stores the
 * two callbacks, clears the field, focuses it and binds gamepad submit/cancel to OK/Cancel. OK
 * closes the dialog, copies the field into lastEnteredText, then runs the OK callback. Cancel
 * closes it and runs the cancel callback.
 */
using UnityEngine.UI;
using System;

using UnityEngine;

public class UITitleEnterTextBox : UITransition
{
	private static UITitleEnterTextBox pInstance;
	public static UITitleEnterTextBox instance
	{
		get
		{
			if (pInstance == null)
				pInstance = GameObject.FindObjectOfType<UITitleEnterTextBox>();
			return pInstance;
		}
	}

	void OnDisable()
	{
		pInstance = null;
	}

	public Text messageTitle;
	public InputFieldCustom inputField;
	public UIButtonSimple OkButton;
	public UIButtonSimple CancelButton;

	public string lastEnteredText;

	private Action OkHandlerRef;
	private Action cancelHandlerRef;

	protected override void Awake()
	{
		base.Awake();
		OkButton.clickEvents += HandleOK;
		CancelButton.clickEvents += HandleCancel;
	}

	internal override void Activate()
	{
		messageTitle.text = "";
		// This overload clears the handlers of any earlier prompt and does not take
		// gamepad focus.
		cancelHandlerRef = null;
		OkHandlerRef = null;	
		lastEnteredText = "";
		inputField.text = "";
		base.Activate();

		inputField.ActivateInputField();

	}

	internal void Activate(string message, Action OkHandler = null, Action cancelHandler=null )
	{
		messageTitle.text = message;
		OkHandlerRef = OkHandler;
		cancelHandlerRef = cancelHandler;


		// Base activation runs before the field is cleared and focused.
		base.Activate();

		lastEnteredText = "";
		inputField.text = "";



		inputField.ActivateInputField();

		TakeGamepadFocus();
	}

	public override void Deactivate()
	{
		base.Deactivate();

		LoseGamepadFocus();
	}

	public void HandleOK()
	{
		// An OK that arrives on a frame where Space went down is ignored and the dialog stays
		// open.
		if (Input.GetKeyDown (KeyCode.Space))
			return;

		this.Deactivate ();
		string enteredText = inputField.text;
		// This is set before the callback runs, so the OK handler can read the entry from
		// lastEnteredText.
		lastEnteredText = enteredText;

		// Either callback may be null, in which case closing the dialog is the only effect.
		if (OkHandlerRef != null)
			OkHandlerRef.Invoke();
	}

	void HandleCancel()
	{
		this.Deactivate ();
		if (cancelHandlerRef != null)
			cancelHandlerRef.Invoke();
	}

	public override void TakeGamepadFocus()
	{
		// Unsubscribing first prevents the same handler being added twice when focus is taken
		// again.
		LoseGamepadFocus();

		GamepadInputManagerMap.instance.submitEvent += HandleOK;
		GamepadInputManagerMap.instance.cancelEvent += HandleCancel;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.submitEvent -= HandleOK;
		GamepadInputManagerMap.instance.cancelEvent -= HandleCancel;
	}
}
