/*
 * Base for per-level enemy managers. Subclasses override Init, PopulateEnemies and
 * CharacterDamaged, which are empty here, and create enemies through InstantiateEnemy.
 * InstantiateEnemy maps a CharacterType to a Resources path with EnemyResourceString and
 * instantiates that prefab. It parents the result under MasterControl's scene root when one
 * exists, keeping the prefab's scale, and returns its EnemyStateControl component.
 */
using UnityEngine;

public abstract class ManageEnemies : MonoBehaviour
{
	/// <summary>
	/// Empty hook for subclasses to override; nothing in this class calls it.
	/// </summary>
	public virtual void Init()
	{
	}

	/// <summary>
	/// Called to add enemies, with isEndOfRound passed to overrides; the base does nothing. The
	/// tutorial manager, for example, treats each call as one step of its spawn sequence.
	/// </summary>
	public virtual void PopulateEnemies(bool isEndOfRound = false)
	{
	}

	/// <summary>
	/// Maps each enemy or destructible type to a prefab path for Resources.Load. Most types resolve
	/// under Prefabs/EnemyControl, while destructibles and field objects such as barriers,
	/// generators, power cores and hover mines resolve under Prefabs/Terrain. Variants get separate
	/// prefabs: for example, Gobbler, Gobbler_MeleeOnly and Gobbler_RangedOnly each map to their
	/// own path. Being static, it can resolve paths without a manager instance.
	/// </summary>
	public static string EnemyResourceString(CharacterType enemyType)
	{
		switch (enemyType)
		{
		case CharacterType.Zombot:
			return "Prefabs/EnemyControl/EnemyZombotControl";
		case CharacterType.Turret:
			return "Prefabs/EnemyControl/EnemyTurretControl";
		case CharacterType.Zombot_Ranged:
			return "Prefabs/EnemyControl/EnemyZombotControlRanged";
		case CharacterType.JackalThug:
			return "Prefabs/EnemyControl/EnemyJackalThugControl";
		case CharacterType.JackalLieutenant:
			return "Prefabs/EnemyControl/EnemyJackalLieutenantControl";
		case CharacterType.TestDummy:
			return "Prefabs/EnemyControl/EnemyTestDummyControl";
		case CharacterType.JackalCollector:
			return "Prefabs/EnemyControl/EnemyJackalCollectorControl";
		case CharacterType.JackalBomber:
			return "Prefabs/EnemyControl/EnemyJackalBomberControl";
		case CharacterType.GhostLieutenant:
			return "Prefabs/EnemyControl/EnemyGhostLieutenantControl";
		case CharacterType.GhostThug:
			return "Prefabs/EnemyControl/EnemyGhostThugControl";
		case CharacterType.GhostGunner:
			return "Prefabs/EnemyControl/EnemyGhostGunnerControl";
		case CharacterType.GhostGunner_Despawns:
			return "Prefabs/EnemyControl/EnemyGhostGunnerDespawnsControl";
		case CharacterType.GhostHammer:
			return "Prefabs/EnemyControl/EnemyGhostHammerControl";
		case CharacterType.ZombieMelee:
			return "Prefabs/EnemyControl/EnemyZombieMeleeControl";
		case CharacterType.ZombieRanged:
			return "Prefabs/EnemyControl/EnemyZombieRangedControl";
		// The path name differs from the enum name here and in several cases below, so look paths
		// up in this table rather than building them from type names.
		case CharacterType.ZombieBomber:
			return "Prefabs/EnemyControl/EnemyZombieBombControl";
		case CharacterType.ZealotBlade:
			return "Prefabs/EnemyControl/EnemyZealotBladeControl";
		case CharacterType.ZealotFist:
			return "Prefabs/EnemyControl/EnemyZealotFistControl";
		case CharacterType.ZealotAngel:
			return "Prefabs/EnemyControl/EnemyZealotAngelControl";
		case CharacterType.ZealotScythe:
			return "Prefabs/EnemyControl/EnemyZealotScytheControl";
		// From here, types like NitriumBox, Barrier and Generator resolve under Prefabs/Terrain
		// instead of EnemyControl.
		case CharacterType.NitriumBox:
			return "Prefabs/Terrain/DestructibleNitriumBoxStateControl";
		case CharacterType.Barrier:
			return "Prefabs/Terrain/DestructibleBarrier";
		case CharacterType.Generator:
			return "Prefabs/Terrain/GeneratorStateControl";
		case CharacterType.Gobbler:
			return "Prefabs/EnemyControl/EnemyGobblerControl";
		case CharacterType.Gobbler_MeleeOnly:
			return "Prefabs/EnemyControl/EnemyGobblerControlMeleeOnly";
		case CharacterType.Gobbler_RangedOnly:
			return "Prefabs/EnemyControl/EnemyGobblerControlRangedOnly";
		case CharacterType.BombBot:
			return "Prefabs/EnemyControl/EnemyBombBotControl";
		case CharacterType.PotPlant:
			return "Prefabs/EnemyControl/PotPlantStateControl";
		// The tutorial manager casts enemies spawned from this prefab to
		// EnemyGobblerTutorialStateControl, so the component on its root must be that subtype.
		case CharacterType.GobblerTutorial:
			return "Prefabs/EnemyControl/EnemyGobblerTutorialControl";
		case CharacterType.Beater:
			return "Prefabs/Terrain/DestructibleBeaterStateControl";
		case CharacterType.ZeroChapter1:
			return "Prefabs/EnemyControl/EnemyZeroChapter1Control";
		case CharacterType.InitiateConfessor:
			return "Prefabs/EnemyControl/EnemyInitiateConfessorControl";
		case CharacterType.Six_Boss:
			return "Prefabs/EnemyControl/EnemySixBossControl";
		case CharacterType.Zombot_Ranged_Adv:
			return "Prefabs/EnemyControl/EnemyZombotAdvControlRanged";
		case CharacterType.Zombot_Tox:
			return "Prefabs/EnemyControl/EnemyZombotToxControl";
		case CharacterType.BomBot_Dirty:
			return "Prefabs/EnemyControl/EnemyBombBotDirtyControl";
		case CharacterType.JackalEnforcer:
			return "Prefabs/EnemyControl/EnemyJackalEnforcerControl";
		case CharacterType.BargeMooring:
			return "Prefabs/Terrain/BargeMooringStateControl";
		case CharacterType.ClawBot:
			return "Prefabs/EnemyControl/EnemyClawBotControl";
		case CharacterType.PowerCore:
			return "Prefabs/Terrain/PowerCoreStateControl";
		case CharacterType.Kurtz:
			return "Prefabs/EnemyControl/EnemyKurtzControl";
		case CharacterType.Kurtz_Boss:
			return "Prefabs/EnemyControl/EnemyKurtzBossControl";
		case CharacterType.PowerCoreWeakPoint:
			return "Prefabs/Terrain/PowerCoreWeakPointStateControl";
		case CharacterType.Five:
			return "Prefabs/EnemyControl/EnemyFiveControl";
		case CharacterType.Malady:
			return "Prefabs/EnemyControl/EnemyMaladyControl";
		case CharacterType.TrainControls:
			return "Prefabs/Terrain/TrainControlsStateControl";
		case CharacterType.HoverMine:
			return "Prefabs/Terrain/HoverMineStateControl";
		case CharacterType.JackalThug_Boss:
			return "Prefabs/EnemyControl/EnemyJackalThugBossControl";
		case CharacterType.JackalThug_Boss_Despawns:
			return "Prefabs/EnemyControl/EnemyJackalThugBossDespawnsControl";
		case CharacterType.Justice_Servitor:
			return "Prefabs/EnemyControl/EnemyJusticeServitorControl";
		case CharacterType.Malady_Decoy:
			return "Prefabs/EnemyControl/EnemyMaladyDecoyStateControl";
		case CharacterType.Engine_Avatar:
			return "Prefabs/EnemyControl/EnemyEngineAvatarControl";
		case CharacterType.Logic_Gate:
			return "Prefabs/EnemyControl/LogicGateStateControl";
		case CharacterType.Malware_Spike:
			return "Prefabs/EnemyControl/EnemyMalwareSpikeControl";
		case CharacterType.JackalElite:
			return "Prefabs/EnemyControl/EnemyJackalEliteControl";
		case CharacterType.JackalBomber2:
			return "Prefabs/EnemyControl/EnemyJackalBomber2Control";
		case CharacterType.JackalShocker:
			return "Prefabs/EnemyControl/EnemyJackalShockerControl";
		case CharacterType.JackalBrutal:
			return "Prefabs/EnemyControl/EnemyJackalBrutalControl";
		case CharacterType.Turret_Flamer:
			return "Prefabs/EnemyControl/EnemyTurretFlamerControl";
		case CharacterType.MadDog:
			return "Prefabs/EnemyControl/EnemyMadDogControl";
		case CharacterType.MadDog_Easy:
			return "Prefabs/EnemyControl/EnemyMadDogEasyControl";
		case CharacterType.JusticeCrate:
			return "Prefabs/Terrain/DestructibleJusticeCrateStateControl";
		case CharacterType.BoozeBarrel:
			return "Prefabs/Terrain/DestructibleBoozeBarrelStateControl";
		case CharacterType.Ghost_Sniper:
			return "Prefabs/EnemyControl/EnemyGhostSniperControl";
		case CharacterType.Seven_Hostile:
			return "Prefabs/EnemyControl/EnemySevenStateControl";
		case CharacterType.Ghost_Flamer:
			return "Prefabs/EnemyControl/EnemyGhostFlamerStateControl";
		case CharacterType.ZombieSlicer:
			return "Prefabs/EnemyControl/EnemyZombieSlicerControl";
		case CharacterType.GemCrate:
			return "Prefabs/Terrain/DestructibleGemCrateStateControl";
		case CharacterType.Gobbler_Toxic:
			return "Prefabs/EnemyControl/EnemyGobblerToxicControl";
		case CharacterType.PsychicWard:
			return "Prefabs/Terrain/PsychicWardStateControl";
		// ZombieLeech resolves to a Terrain prefab named MutantLeech, not an EnemyControl one.
		case CharacterType.ZombieLeech:
			return "Prefabs/Terrain/MutantLeechStateControl";
		case CharacterType.MortarBot:
			return "Prefabs/EnemyControl/EnemyMortarBotControl";
		case CharacterType.SpiderBot:
			return "Prefabs/EnemyControl/EnemySpiderBotControl";
		case CharacterType.FloatyFreak:
			return "Prefabs/EnemyControl/EnemyFloatyFreakControl";
		case CharacterType.Elevated:
			return "Prefabs/EnemyControl/EnemyElevatedControl";
		case CharacterType.FlamingBarrel:
			return "Prefabs/Terrain/DestructibleFlamingBarrelStateControl";
		case CharacterType.MortarBot2:
			return "Prefabs/EnemyControl/EnemyMortarBotShieldedControl";
		case CharacterType.KurtzOrderly:
			return "Prefabs/EnemyControl/EnemyKurtzOrderlyControl";
		case CharacterType.JusticeEngineGenerator:
			return "Prefabs/Terrain/DestructibleJusticeEngineGenerator";
		case CharacterType.ZeroBoss:
			return "Prefabs/EnemyControl/EnemyZeroBossControl";
		case CharacterType.MaladyBoss:
			return "Prefabs/EnemyControl/EnemyMaladyBossControl";
		case CharacterType.ZeroBossFinalLevel:
			return "Prefabs/EnemyControl/EnemyZeroBossFinalLevelControl";
		case CharacterType.ArenaChampion:
			return "Prefabs/EnemyControl/EnemyArenaChampionControl";
		case CharacterType.ZombotAdv:
			return "Prefabs/EnemyControl/EnemyZombotAdvControl";
		case CharacterType.ZealotFistChapter1:
			return "Prefabs/EnemyControl/EnemyZealotFistChapter1Control";
		// Unlisted types log an error and return an empty string, so a newly added CharacterType
		// needs a case here before it can be spawned.
		default:
			Debug.LogError("Unhandled enemy type when attempting to get resource string for enemy... Have you defined a new type? " + enemyType);
			return "";
		}
	}

	/// <summary>
	/// Spawns one instance of the prefab for enemyType and returns its EnemyStateControl component.
	/// It returns null when the loaded asset is not a GameObject. Callers such as the tutorial
	/// manager cast the result to a subtype and then call Init with a spawn point themselves.
	/// </summary>
	public EnemyStateControl InstantiateEnemy(CharacterType enemyType)
	{
		string resPath = EnemyResourceString(enemyType);
		GameObject gameObject = null;

		gameObject = (Object.Instantiate(Resources.Load(resPath)) as GameObject);
		// Unity's bool conversion on Object is false for null and for destroyed objects alike.
		if (gameObject)
		{
			// Parenting is optional; without a scene root, the enemy stays at the top level of the
			// scene.
			if (MasterControl.instance.sceneRootObject != null)
			{
				// By default SetParent keeps the world transform, which changes localScale under a
				// scaled parent, so the scale is saved and restored. For example, a prefab with
				// scale 1 under a root scaled 2 would otherwise end up with local scale 0.5.
				Vector3 localScale = gameObject.transform.localScale;
				gameObject.transform.SetParent(MasterControl.instance.sceneRootObject.transform);
				gameObject.transform.localScale = localScale;
			}
			// Gives null if the prefab root has no component derived from EnemyStateControl.
			return gameObject.GetComponent<EnemyStateControl>();
		}
		Debug.LogError("Couldn't instantiate enemy: " + enemyType + " with resource path: " + resPath);
		return null;
	}

	/// <summary>
	/// Empty hook receiving the damaged character; overrides can react to damage, while the base
	/// ignores it.
	/// </summary>
	public virtual void CharacterDamaged(CharacterStateControl character)
	{
	}
}
