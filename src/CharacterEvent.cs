/// <summary>
/// An event about one character (turn completed, waiting for input...).
/// </summary>
public delegate void CharacterEvent(CharacterStateControl character);
