/// <summary>
/// The input device the player is using.
/// </summary>
public enum InputMode
{
	MOUSE,
	GAMEPAD
}
