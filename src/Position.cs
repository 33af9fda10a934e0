/// <summary>
/// A direction on a 3x3 neighbourhood (grid neighbours, gamepad stick, button navigation). TOP is
/// row + 1 on the grid, RIGHT is col + 1.
/// </summary>
public enum Position
{
	TOP_LEFT,
	TOP_CENTRE,
	TOP_RIGHT,
	CENTRE_LEFT,
	CENTRE,
	CENTRE_RIGHT,
	BOTTOM_LEFT,
	BOTTOM_CENTRE,
	BOTTOM_RIGHT
}
