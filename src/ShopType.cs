// The map's shop and location buttons.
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
