/// <summary>
/// How a character dies: special death effects, or a death that leaves it on the grid.
/// </summary>
public enum SpecialDeathType
{
	None,
	Explosive,
	Laser,
	NoRemoveFromGrid
}
