/// <summary>
/// The playable characters. Saves store them by name (Enum.Parse of the roster, "<name>_KnownToPlayer").
/// </summary>
public enum PlayerType
{
	Undefined,
	Rose,
	Wolf,
	Seven,
	Doc,
	Servitor,
	Prime
}
