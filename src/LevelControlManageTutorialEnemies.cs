/*
 * Runs a scripted three-phase enemy sequence. The first PopulateEnemies call spawns two tutorial
 * gobblers at tagged spawn points, each with its own path and target tag. Later calls wait until
 * both are dead, then spawn one melee-only gobbler that only cares about plants. After that, calls
 * do nothing.
 */
using UnityEngine;

public class LevelControlManageTutorialEnemies : ManageEnemies
{
	public EnemyGobblerTutorialStateControl roach0 { get; private set; }

	public EnemyGobblerTutorialStateControl roach1 { get; private set; }

	public EnemyGobblerStateControl roach2 { get; private set; }

	/// <summary>
	/// The phase only moves forward, and Complete has no branch, so every call after the final
	/// spawn is a no-op.
	/// </summary>
	private TutorialEnemyPhase tutorialEnemyPhase = TutorialEnemyPhase.SpawnFirstRoaches;

	public override void PopulateEnemies(bool isEndOfRound = false)
	{
		if (tutorialEnemyPhase == TutorialEnemyPhase.SpawnFirstRoaches)
		{
			FieldElement spawnPoint = GameField.instance.FindFieldElementWithTag("EnemySpawn1", false);
			roach1 = InstantiateEnemy(CharacterType.GobblerTutorial) as EnemyGobblerTutorialStateControl;
			roach1.Init(spawnPoint);
			roach1.initialPathName = "EnemyPath1";
			roach1.targetTagName = "EnemyTarget1";
			roach1.forceExplosiveDeath = true;
			roach1.spawnHeartOnDeath = false;
			roach1.baseAGL = 0;
			spawnPoint = GameField.instance.FindFieldElementWithTag("EnemySpawn0", false);
			roach0 = InstantiateEnemy(CharacterType.GobblerTutorial) as EnemyGobblerTutorialStateControl;
			roach0.Init(spawnPoint);
			roach0.initialPathName = "EnemyPath0";
			roach0.targetTagName = "EnemyTarget0";
			roach0.forceExplosiveDeath = false;
			roach0.spawnHeartOnDeath = false;
			roach0.baseAGL = 1;
			// Advancing here stops a second call from spawning duplicates and makes later calls
			// poll both roaches instead.
			tutorialEnemyPhase = TutorialEnemyPhase.WaitForRoaches;
		}
		else if (tutorialEnemyPhase == TutorialEnemyPhase.WaitForRoaches && !roach0.IsAlive() && !roach1.IsAlive())
		{
			FieldElement spawnPoint2 = GameField.instance.FindFieldElementWithTag("EnemySpawn2", false);
			roach2 = InstantiateEnemy(CharacterType.Gobbler_MeleeOnly) as EnemyGobblerStateControl;
			roach2.Init(spawnPoint2);
			roach2.spawnHeartOnDeath = false;
			roach2.onlyInterestedInPlants = true;
			tutorialEnemyPhase = TutorialEnemyPhase.Complete;
		}
	}

	private enum TutorialEnemyPhase
	{
		SpawnFirstRoaches,
		WaitForRoaches,
		Complete
	}
}
