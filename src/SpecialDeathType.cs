// How a character dies: special death effects, or a death that leaves it on the grid.
public enum SpecialDeathType
{
	None,
	Explosive,
	Laser,
	NoRemoveFromGrid
}
