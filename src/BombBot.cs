using UnityEngine;

/// <summary>
/// The bomb bot's model: countDownFX warns that the last count has run (BombBotStateControl).
/// </summary>
public class BombBot : Enemy
{
	public TriggerStandard countDownFX;

	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (countDownFX && countDownFX.isActivated)
		{
			countDownFX.Deactivate();
		}
		base.Killed(positionOfKiller, specialDeathType);
	}
}
