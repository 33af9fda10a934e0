/// <summary>
/// Doc's weapon: glows while a critical strike is armed.
/// </summary>
public class WeaponRenderDoc : WeaponRender
{
	public TriggerStandard criticalStrikeFX;

	public void CriticalStrikeFX(bool on)
	{
		SetFX(criticalStrikeFX, on);
	}

	protected override void AllFXOff()
	{
		base.AllFXOff();
		SetFX(criticalStrikeFX, false);
	}
}
