/// <summary>
/// The map's shop and location buttons.
/// </summary>
public enum ShopType
{
	Info,
	Armoury,
	Justice,
	Talents,
	Refinery,
	Conversation,
	Replay
}
