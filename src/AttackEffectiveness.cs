/// <summary>
/// How well a power works against a race, as the power shop shows it.
/// </summary>
public enum AttackEffectiveness
{
	Normal,
	MoreEffective,
	LessEffective,
	NoEffect
}
