// The playable characters. Saves store them by name (Enum.Parse of the roster, "<name>_KnownToPlayer").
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
