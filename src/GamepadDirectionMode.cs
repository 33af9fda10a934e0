/// <summary>
/// How stick input maps to grid directions: RELATIVE to the grid's axes, or as seen on the SCREEN
/// (through the main camera). Saved by name, default "RELATIVE".
/// </summary>
public enum GamepadDirectionMode
{
	RELATIVE,
	SCREEN
}
