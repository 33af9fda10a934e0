// The bomber's bomb: its armed light comes on once the bomber has spawned (WeaponJackalBomber).
public class WeaponRenderJackalBomber : WeaponRender
{
	public TriggerStandard armedFX;

	public bool isArmed { get; private set; }

	public void Activate()
	{
		isArmed = true;
		SetFX(armedFX, true);
	}

	protected override void AllFXOff()
	{
		base.AllFXOff();
		isArmed = false;
		SetFX(armedFX, false);
	}
}
