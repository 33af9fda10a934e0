// The input device the player is using.
public enum InputMode
{
	MOUSE,
	GAMEPAD
}
