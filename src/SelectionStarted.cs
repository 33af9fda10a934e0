/// <summary>
/// Raised by SelectionControl when the player starts drawing a path.
/// </summary>
public delegate void SelectionStarted();
