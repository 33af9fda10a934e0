/// <summary>
/// A gamepad button or direction event.
/// </summary>
public delegate void GamePadInput();
