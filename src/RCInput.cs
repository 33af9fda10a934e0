/*
 * Gathers Input Manager axis and button names as constants and wraps the Submit and Cancel button
 * queries of Unity's Input class.
 */
using UnityEngine;

public class RCInput
{
	/// <summary>
	/// Each string must match an axis or button set up in the Input Manager, or queries using it
	/// fail at runtime.
	/// </summary>
	public const string Mouse_X = "Mouse X";

	public const string Mouse_Y = "Mouse Y";

	public const string Mouse_ScrollWheel = "Mouse ScrollWheel";

	public const string Keyboard_Submit = "Submit";

	public const string Keyboard_Cancel = "Cancel";

	public const string Keyboard_EndTurn = "End Turn";

	public const string Keyboard_Power1 = "Power 1";

	public const string Keyboard_Power2 = "Power 2";

	public const string Keyboard_Power3 = "Power 3";

	public const string Keyboard_Power4 = "Power 4";

	public const string Keyboard_JusticePower = "Justice Power";

	public const string Keyboard_Horizontal = "Horizontal";

	public const string Keyboard_Vertical = "Vertical";

	public const string GamePad_Joystick_Horizontal = "Joystick Horizontal";

	public const string GamePad_Joystick_Vertical = "Joystick Vertical";

	public const string GamePad_DPad_Horizontal = "DPad Horizontal";

	public const string GamePad_DPad_Vertical = "DPad Vertical";

	public const string GamePad_Submit = "GamePad A";

	public const string GamePad_Cancel = "GamePad B";

	/// <summary>
	/// Shares "GamePad Y" with GamePad_Map_Y, so puzzle power select and the map Y action read the
	/// same button; Options and Home are shared the same way.
	/// </summary>
	public const string GamePad_Puzzle_PowerSelect = "GamePad Y";

	public const string GamePad_Puzzle_EndTurn = "GamePad X";

	public const string GamePad_Puzzle_CharacterInfo = "GamePad Home";

	public const string GamePad_Puzzle_Options = "GamePad Options";

	public const string GamePad_Map_BumperL = "GamePad BumperL";

	public const string GamePad_Map_BumperR = "GamePad BumperR";

	public const string GamePad_Map_Y = "GamePad Y";

	public const string GamePad_Map_Options = "GamePad Options";

	public const string GamePad_Map_Home = "GamePad Home";

	/// <summary>
	/// True on every frame that Submit is held.
	/// </summary>
	public static bool GetButton_Submit()
	{
		return Input.GetButton("Submit");
	}

	/// <summary>
	/// True only on the frame that Submit goes down.
	/// </summary>
	public static bool GetButtonDown_Submit()
	{
		return Input.GetButtonDown("Submit");
	}

	/// <summary>
	/// True only on the frame that Submit is released.
	/// </summary>
	public static bool GetButtonUp_Submit()
	{
		return Input.GetButtonUp("Submit");
	}

	/// <summary>
	/// The Cancel wrappers follow the same held, pressed and released pattern as Submit.
	/// </summary>
	public static bool GetButton_Cancel()
	{
		return Input.GetButton("Cancel");
	}

	public static bool GetButtonDown_Cancel()
	{
		return Input.GetButtonDown("Cancel");
	}

	public static bool GetButtonUp_Cancel()
	{
		return Input.GetButtonUp("Cancel");
	}
}
