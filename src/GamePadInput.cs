// A gamepad button or direction event.
public delegate void GamePadInput();
