/// <summary>
/// A blade: power glow (specialFX), burning blade, critical strike and poison effects.
/// </summary>
public class WeaponRenderBasicSword : WeaponRender
{
	public TriggerStandard specialFX;
	public TriggerStandard fireBladeFX;
	public TriggerStandard criticalStrikeFX;
	public TriggerStandard poisonFX;

	public void FireBladeFX(bool on)
	{
		SetFX(fireBladeFX, on);
	}

	public void CriticalStrikeFX(bool on)
	{
		SetFX(criticalStrikeFX, on);
	}

	public void PoisonFX(bool on)
	{
		SetFX(poisonFX, on);
	}

	protected override void AllFXOff()
	{
		base.AllFXOff();
		SetFX(specialFX, false);
		SetFX(fireBladeFX, false);
		SetFX(criticalStrikeFX, false);
		SetFX(poisonFX, false);
	}
}
