/// <summary>
/// Keys of the per-tile commands in a level file's footer ("tileID,KEY:value"), parsed by name.
/// </summary>
public enum TileCommandKey
{
	TAG,
	PATH,
	INIT_STATE,
	ITEM,
	GEM_SINGLE,
	NO_AI_WALK,
	ENEMY_SPAWN_DIRECTION,
	HEALTH,
	ENEMY_OWNED,
	GEM_COL,
	STATIC,
	DIRECTION,
	TURRET_INIT_FACING,
	TURRET_LOCKED_180
}
