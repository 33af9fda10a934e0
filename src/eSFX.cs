/// <summary>
/// Character sound events (SFXHelper plays every collection registered for one).
/// </summary>
public enum eSFX
{
	SPAWN,
	TURN_BEGIN,
	MOVE_BEGIN,
	MOVE_END,
	FOOTSTEP,
	ATTACK,
	ATTACK_2,
	TAKE_DAMAGE,
	DEATH,
	VICTORY_POSE
}
