/// <summary>
/// The zealot's scythe: attackFX glows through its special strike; impactFX marks the victim.
/// </summary>
public class WeaponRenderZealotScythe : WeaponRender
{
	public TriggerStandard attackFX;
	public TriggerStandard impactFX;

	public void ShowImpactFXOnCharacter(CharacterStateControl targetCharacter)
	{
		if (impactFX && targetCharacter && targetCharacter.characterModelRef)
		{
			impactFX.transform.position = targetCharacter.characterModelRef.preferredAttackTransform.position;
			impactFX.Activate();
		}
	}

	protected override void AllFXOff()
	{
		base.AllFXOff();
		SetFX(attackFX, false);
		SetFX(impactFX, false);
	}
}
