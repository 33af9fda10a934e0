// How well a power works against a race, as the power shop shows it.
public enum AttackEffectiveness
{
	Normal,
	MoreEffective,
	LessEffective,
	NoEffect
}
