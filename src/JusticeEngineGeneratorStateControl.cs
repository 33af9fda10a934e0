/*
 * Generator barrier that takes no damage. Each hit shows an INDESTRUCTIBLE label, is reported to
 * the level's justice-terminal activity, and waits one second. When it is killed by another path,
 * it plays its close animation, runs the base kill without informing the model, spawns a turret on
 * the same field element, and hides itself a second later.
 */
using System.Collections;
using UnityEngine;

public class JusticeEngineGeneratorStateControl : DestructibleBarrierStateControl
{
	private LevelActivityJusticeTerminalAttacked justiceAttackedActivity;

	public override void Init(FieldElement spawnFieldElement)
	{
		base.Init(spawnFieldElement);
		// If several activities match, the last one is kept. If none match, the field stays null
		// and hits go unreported.
		for (int i = 0; i < MasterControl.instance.currLevelControl.midLevelActivities.Length; i++)
		{
			if (MasterControl.instance.currLevelControl.midLevelActivities[i] is LevelActivityJusticeTerminalAttacked)
			{
				justiceAttackedActivity = MasterControl.instance.currLevelControl.midLevelActivities[i] as LevelActivityJusticeTerminalAttacked;
			}
		}
	}

	public override IEnumerator ReceiveDamage(MonoBehaviour damageSource, Vector3 positionOfEnemy, int damage, string uiPrefex = "", bool rotateTowardsDamageDealer = true, bool useArmour = true, bool showUIInfo = true, bool showDamageAnimations = true, PersistentEffectSetupData[] optionalEffects = null, bool ignoreDifficultyAdjustment = false)
	{
		characterModelRef.DisplayUIInfo("INDESTRUCTIBLE");
		if (justiceAttackedActivity != null)
		{
			justiceAttackedActivity.JusticEngineGeneratorAttacked(damageSource);
		}
		yield return new WaitForSeconds(1f);
	}

	public override void KillCharacter(MonoBehaviour killerIfKnown, Vector3 positionOfKiller, SpecialDeathType specialDeathType, bool informCharacterModel = true)
	{
		// Captured before the base kill so the turret can be placed on this element.
		FieldElement parentFieldElement = characterFieldElement;
		characterModelRef.animator.Play("JusticeEngineGeneratorClose", 0, 0f);
		base.KillCharacter(killerIfKnown, positionOfKiller, SpecialDeathType.None, false);
		TurretStateControl turret = MasterControl.instance.currLevelControl.levelControlManageEnemies.InstantiateEnemy(CharacterType.Turret) as TurretStateControl;
		// preSpawned is set before Init, and the turret's model spawns after a one-second delay.
		turret.preSpawned = true;
		turret.Init(parentFieldElement);
		(turret.characterModelRef as Turret).SpawnAfterDelay(1f);
		StartCoroutine(RemoveFromBoard());
	}

	private IEnumerator RemoveFromBoard()
	{
		yield return new WaitForSeconds(1f);
		((Component)characterModelRef).gameObject.SetActive(false);
	}
}
