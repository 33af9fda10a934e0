/// <summary>
/// Race of a character; powers scale their damage by it. HUMAN is the organic race under the name
/// the enemy status panels test (they show the human sprite for it and the obstacle sprite for
/// anything not human, robot or mutant). Ambiguous: characters that Kurtz can force-mutate.
/// </summary>
public enum CharacterRace
{
	ORGANIC,
	CYBER,
	OUTSIDER,
	OBSTACLE,
	Terror,
	Ambiguous,
	HUMAN = ORGANIC
}
