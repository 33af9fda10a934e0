// An event about one character (turn completed, waiting for input...).
public delegate void CharacterEvent(CharacterStateControl character);
