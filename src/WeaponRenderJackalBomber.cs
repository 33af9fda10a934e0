/// <summary>
/// The bomber's bomb: its armed light comes on once the bomber has spawned (WeaponJackalBomber).
/// </summary>
public class WeaponRenderJackalBomber : WeaponRender
{
	public TriggerStandard armedFX;

	public void Activate()
	{
		SetFX(armedFX, true);
	}

	protected override void AllFXOff()
	{
		base.AllFXOff();
		SetFX(armedFX, false);
	}
}
