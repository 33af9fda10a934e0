using UnityEngine;

// The bomb bot's model: countDownFX warns that the last count has run (BombBotStateControl).
public class BombBot : Enemy
{
	public TriggerStandard countDownFX;

	public override void Killed(Vector3 positionOfKiller, SpecialDeathType specialDeathType)
	{
		if (countDownFX && countDownFX.isActivated) {
			countDownFX.Deactivate();
		}
		base.Killed(positionOfKiller, specialDeathType);
	}
}
