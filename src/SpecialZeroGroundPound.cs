using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Zero's ground smash (ZeroBossControl, ZeroBossFinalLevelControl, on a turn timer): he pounds
/// the floor and every hostile within range tiles takes damage and is stunned.
/// </summary>
public class SpecialZeroGroundPound : SpecialPower
{
	public int damage = 20;
	public int range = 2;
	// Turns of Stun on each unit hit; 0 for none.
	public int stunDuration = 1;
	public string poundAnimation = "GroundPound";
	// Seconds from the start of the animation to the blow landing.
	public float impactDelay = 0.6f;
	public TriggerStandard poundFX;

	public override IEnumerator CharacterPowerActivated()
	{
		isActive = true;
		Character model = characterStateController.characterModelRef;
		model.ShowSpecialPowerFX(true, false);
		if (model.animator && model.animator.HasState(0, Animator.StringToHash(poundAnimation)))
		{
			model.animator.CrossFade(poundAnimation, 0.05f);
		}
		yield return new WaitForSeconds(impactDelay);

		if (poundFX)
		{
			poundFX.transform.position = model.transform.position;
			poundFX.Activate();
		}
		if (CameraAnimControl.instance)
		{
			CameraAnimControl.instance.ActivateAnimation("CameraShakeStrong");
		}

		List<FieldElement> area = GameField.instance.GetCustomGridAsList(characterStateController.characterFieldElement, range);
		for (int i = 0; i < area.Count; i++)
		{
			CharacterStateControl target = area[i] ? area[i].GetCharacterStateControl() : null;
			if (!target || target == characterStateController || !target.IsAlive() || !characterStateController.IsHostile(target))
			{
				continue;
			}
			if (target.immuneToPowers)
			{
				UIPowerInfoSwipe.instance.ActivateOnCharacter(target.characterModelRef, I2.Loc.ScriptLocalization.Combat.Immune, false);
				continue;
			}
			PersistentEffectSetupData[] effects = null;
			if (stunDuration > 0)
			{
				effects = new PersistentEffectSetupData[] { new PersistentEffectSetupData(PersistentStateControl.PersistentEffectType.Stun, stunDuration, true) };
			}
			StartCoroutine(target.ReceiveDamage(this, model.transform.position, damage, "", true, true, true, true, effects));
		}

		yield return new WaitForSeconds(1.5f);
		isActive = false;
	}
}
