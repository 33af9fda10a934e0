/*
 * Scene-wide singleton that builds the level's visual environment and hands out pooled effect
 * triggers. Init picks a render prefab path from LevelControl, removes any LevelRender already
 * under this object, instantiates and parents the new one, and makes it the active render. In AR
 * mode it also prepares a hidden floating-cube render. SetupLevelRender is the single switch
 * point: it disables the previous render, activates the new one and reapplies the shadow colour,
 * camera jitter and enemy-turn shakes for it. The Get methods return triggers from their
 * TriggerPool fields for callers to position and run.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class EnvironmentControl : MonoBehaviour
{
    /// <summary>
    /// The render currently shown; set only by SetupLevelRender and null while Init replaces the
    /// old render.
    /// </summary>
    public LevelRender levelRender { get; private set; }

    /// <summary>
    /// Render built from the level's resource path, kept so SwitchToBaseLevelRender can return to
    /// it after the floating cube.
    /// </summary>
    private LevelRender levelRenderBase;
    /// <summary>
    /// Created only in AR mode and left inactive until SwitchToFloatingCube; null otherwise.
    /// </summary>
    private LevelRender levelRenderARFloat;
    private static EnvironmentControl pInstance;

    public FieldGridFlash fieldGridFlash;
    public bool disableFieldGridFlash;
    public TriggerActiveObject activeObjectFX;
    public TriggerStandard changedTileFX;
    public TriggerNoAttack noAttackFX;
    /// <summary>
    /// Colour read from the shared drop-shadow material in Init and written back in OnDisable, so
    /// the colour each render applies is undone when this component is disabled.
    /// </summary>
    private Color defaultShadowColor;
    public TriggerPool targetIndicatorPool;
    public TriggerPool tileSelectedPool;
    public TriggerPool laserImpactPool;
    public TriggerPool healthFlashPool;
    public TriggerPool collectibleTrailPool;
    public TriggerPool collectiblePopPool;
    public TriggerPool shieldHitPool;
    public TriggerPool shieldActivatePool;
    public TriggerPool shieldActivateSmallPool;
    public TriggerPool explodePlayerOrganic;
    public TriggerPool explodePlayerTech;
    public TriggerPool flippedHostilePool;
    public TriggerPool pickupAutoCollectPool;
    public TriggerPool pickupAutoCollectTrailPool;
    public TriggerPool tutorialPathPool;
    public TriggerPool beamDownFXPool;
    public TriggerPool tileDrainPool;
    public TriggerPool nitriumTileHurtPool;
    public TriggerPool tileDetonationPool;
    public TriggerPool tileDetonationYellowPool;
    public TriggerPool tileDetonationPurplePool;
    public TriggerPool tileDetonationRedPool;
    public TriggerPool tileDetonationGreenPool;
    public TriggerPool tileDetonationNitriumPool;
    public TriggerPool damageIndicatorPool;
    public TriggerPool freezingColdPool;
    public TriggerPool aboutToMutatePool;
    public ExplodeLaserController explodeLaserController;
    public TriggerStandard targetGridFX;
    private LevelControl levelControl;
    public Material dropShadowMaterial;

    public static EnvironmentControl instance {
        get {
            if (pInstance) { return pInstance; }
            pInstance = FindObjectOfType<EnvironmentControl>();
            return pInstance;
        }
    }

    private void OnEnable()
    {
        pInstance = this;
    }

    private void OnDisable()
    {
        dropShadowMaterial.SetColor("_ShadowColor", defaultShadowColor);

        pInstance = null;
    }

    public CollectibleStaticMeshControl collectibleStaticMesh { get; private set; }

    /// <summary>
    /// Returns false when the chosen resource does not load, and must succeed before the Switch
    /// methods are used, since they rely on the renders and levelControl it stores. Path choice
    /// example: in AR mode with levelRenderResourceAR empty, the first test fails, so a non-mobile
    /// renderer with levelRenderResourceHI set still uses the HI path; otherwise
    /// levelRenderResource is kept.
    /// </summary>
    public bool Init(LevelControl levelControl)
    {
        this.levelControl = levelControl;
        string useLevelRenderResource = levelControl.levelRenderResource;

        if (MasterControl.instance.inARMode && !string.IsNullOrEmpty(levelControl.levelRenderResourceAR))
            useLevelRenderResource = levelControl.levelRenderResourceAR;
        else if (!PlatformUtility.isMobileRender && !string.IsNullOrEmpty(levelControl.levelRenderResourceHI))
            useLevelRenderResource = levelControl.levelRenderResourceHI;

        defaultShadowColor = dropShadowMaterial.GetColor("_ShadowColor");

        // DestroyImmediate removes an existing render at once rather than at the end of the frame,
        // so it never sits beside the new one under this object.
        levelRender = GetComponentInChildren<LevelRender>();
        if (levelRender)
        {
            DestroyImmediate(levelRender.gameObject);
        }

        Object resourceObject = Resources.Load(useLevelRenderResource);

        // do we have a valid level?
        if (resourceObject != null)
        {
            GameObject resourceGameObject = Instantiate(resourceObject) as GameObject;

            levelRenderBase = resourceGameObject.GetComponent<LevelRender>();

            // Local transform is reset so the render sits at this object's origin whatever the
            // prefab stored.
            levelRenderBase.transform.parent = transform;
            levelRenderBase.transform.localPosition = Vector3.zero;
            levelRenderBase.transform.localRotation = Quaternion.identity;
            levelRenderBase.transform.localScale = Vector3.one;

            levelRenderBase.Init(levelControl);

            // Cleared so SetupLevelRender sees no previous render to disable and treats this as
            // the first activation.
            levelRender = null;

            // swapGrid is false on first setup, so collectibles are not reset and shadows keep the
            // mesh's own state.
            SetupLevelRender(levelRenderBase, false);
        }
        else
        {
            Debug.LogWarning("couldn't load levelrender resource: " + useLevelRenderResource);
            return false;
        }

        if (MasterControl.instance.inARMode)
        {
            Debug.Log("Instantiating floating AR level");

            // Loaded from a fixed path; Init runs on it now, but it stays inactive until
            // SwitchToFloatingCube.
            levelRenderARFloat = Instantiate(Resources.Load<LevelRender>("Prefabs/LevelRender/ArenaCube-AR"));

            levelRenderARFloat.transform.parent = transform;
            levelRenderARFloat.transform.localPosition = Vector3.zero;
            levelRenderARFloat.transform.localRotation = Quaternion.identity;
            levelRenderARFloat.transform.localScale = Vector3.one;

            levelRenderARFloat.Init(levelControl);
            levelRenderARFloat.gameObject.SetActive(false);
        }

        return true;
    }

    public void SwitchToFloatingCube()
    {
        SetupLevelRender(levelRenderARFloat, true);
    }

    public void SwitchToBaseLevelRender()
    {
        SetupLevelRender(levelRenderBase, true);
    }

    /// <summary>
    /// Calling with the render already active does nothing. The old render is disabled before the
    /// new one is activated, so its spawned effects are destroyed and its global settings are
    /// overwritten by the new render's. The light-shadow state is read from the old collectible
    /// mesh before the reference is replaced, so a grid swap can carry it over to the new mesh.
    /// </summary>
    private void SetupLevelRender(LevelRender newLevelRender, bool swapGrid)
    {
        if (newLevelRender == levelRender) { return; }

        if (levelRender != null)
        {
            levelRender.DisableLevelRender();
            levelRender = null;
        }

        newLevelRender.gameObject.SetActive(true);
        newLevelRender.ActivateLevelRender(levelControl);

        bool shadowsWereLight = false;
        if (collectibleStaticMesh != null)
        {
            shadowsWereLight = collectibleStaticMesh.shadowsAreLight;
        }

        collectibleStaticMesh = newLevelRender.GetComponentInChildren<CollectibleStaticMeshControl>();
        if (collectibleStaticMesh == null)
        {
            Debug.LogError("The level render object needs to include a collectible static mesh!");
        }
        // On a swap, collectibles are reset instantly and the new mesh takes the previous light or
        // dark shadow state.
        if (swapGrid)
        {
            CollectibleControl.instance.ResetCollectiblesInstant();
            collectibleStaticMesh.ResetShadows(shadowsWereLight);
        }
        dropShadowMaterial.SetColor("_ShadowColor", newLevelRender.shadowColor);
        if (newLevelRender.jitterCamera)
        {
            CameraAnimControl.instance.StartJitter();
        }
        else
        {
            CameraAnimControl.instance.EndJitter();
        }
        if (newLevelRender.playShakesDuringEnemyTurn)
        {
            CameraAnimControl.instance.PlayLongShakesDuringEnemyTurns(true);
        }
        else
        {
            CameraAnimControl.instance.PlayLongShakesDuringEnemyTurns(false);
        }
        levelRender = newLevelRender;
    }

    /// <summary>
    /// Ignored when disableFieldGridFlash is set in the inspector.
    /// </summary>
    public void ActivateFieldFlash(float time)
    {
        if (!disableFieldGridFlash)
        {
            fieldGridFlash.Activate(time);
        }
    }

    /// <summary>
    /// Uses one shared changedTileFX instance, so a later call moves the effect to the newer tile.
    /// </summary>
    public void ShowTileChangeFX(FieldElement fieldElement)
    {
        changedTileFX.transform.position = fieldElement.transform.position;
        changedTileFX.Activate();
    }

    /// <summary>
    /// Each Get method only forwards to its pool; the caller positions, activates and deactivates
    /// the returned trigger.
    /// </summary>
    public TriggerStandard GetTargetIndicator()
    {
        return targetIndicatorPool.GetTrigger();
    }

    public TriggerStandard GetTileSelectedFX()
    {
        return tileSelectedPool.GetTrigger();
    }

    public TriggerStandard GetLaserImpactFX()
    {
        return laserImpactPool.GetTrigger();
    }

    public TriggerStandard GetHealthFlashFX()
    {
        return healthFlashPool.GetTrigger();
    }

    public TriggerStandard GetCollectibleTrailFX()
    {
        return collectibleTrailPool.GetTrigger();
    }

    public TriggerStandard GetCollectiblePopFX()
    {
        return collectiblePopPool.GetTrigger();
    }

    public TriggerStandard GetShieldFX()
    {
        return shieldHitPool.GetTrigger();
    }

    public TriggerStandard GetShieldActivateFX()
    {
        return shieldActivatePool.GetTrigger();
    }

    public TriggerStandard GetShieldActivateFXSmall()
    {
        return shieldActivateSmallPool.GetTrigger();
    }

    public TriggerStandard GetExplodePlayerOrganic()
    {
        return explodePlayerOrganic.GetTrigger();
    }

    public TriggerStandard GetExplodePlayerTech()
    {
        return explodePlayerTech.GetTrigger();
    }

    /// <summary>
    /// The as cast gives null instead of throwing when the pooled trigger is not a
    /// TriggerPersistentEffectFX; the same holds for the other casting getters below.
    /// </summary>
    public TriggerPersistentEffectFX GetFlippedHostileFX()
    {
        return flippedHostilePool.GetTrigger() as TriggerPersistentEffectFX;
    }

    public TriggerStandard GetPickupAutoCollectFX()
    {
        return pickupAutoCollectPool.GetTrigger();
    }

    public TriggerStandard GetPickupAutoCollectTrailFX()
    {
        return pickupAutoCollectTrailPool.GetTrigger();
    }

    public TutorialPath GetTutorialPathFX()
    {
        return tutorialPathPool.GetTrigger() as TutorialPath;
    }

    public TriggerStandard GetBeamDownFX()
    {
        return beamDownFXPool.GetTrigger();
    }

    public TriggerTileDrainFX GetTileDrainFX()
    {
        return tileDrainPool.GetTrigger() as TriggerTileDrainFX;
    }

    public TriggerStandard GetNitriumTileHurtFX()
    {
        return nitriumTileHurtPool.GetTrigger();
    }

    public TriggerStandard GetTileDetonationFX()
    {
        return tileDetonationPool.GetTrigger();
    }

    public TriggerStandard GetAboutToMutateFX()
    {
        return aboutToMutatePool.GetTrigger();
    }

    /// <summary>
    /// Maps each collectible type to its coloured detonation pool, e.g. Ranged takes a trigger from
    /// tileDetonationPurplePool. Any other type logs a warning and returns null, so callers must
    /// check the result.
    /// </summary>
    public TriggerStandard GetTileDetonationExplodeFX(CollectibleType colType)
    {
        if (colType == CollectibleType.Melee) { return tileDetonationYellowPool.GetTrigger(); }
        if (colType == CollectibleType.Ranged) { return tileDetonationPurplePool.GetTrigger(); }
        if (colType == CollectibleType.Ace) { return tileDetonationRedPool.GetTrigger(); }
        if (colType == CollectibleType.Will) { return tileDetonationGreenPool.GetTrigger(); }
        if (colType == CollectibleType.Nitrium) { return tileDetonationNitriumPool.GetTrigger(); }
        Debug.LogWarning("Unhandled tile type in EnvironmentControl.GetTileDetonateExplodeFX. need to add a new fx pool?");
        return null;
    }

    public TriggerStandard GetDamageIndicatorFX()
    {
        return damageIndicatorPool.GetTrigger();
    }

    public TriggerStandard GetFreezingColdFX()
    {
        return freezingColdPool.GetTrigger();
    }

    public void ShowLaserExplode(Vector3 positionOfKiller, CharacterStateControl target)
    {
        explodeLaserController.Activate(positionOfKiller, target);
    }

    public void ShowTargetFXOnCharacter(Character targetCharacter)
    {
        // Shows the shared grid effect and a pooled indicator on the character; only the pooled
        // indicator is deactivated after one second, and targetGridFX is not deactivated here.
        StartCoroutine(ShowTargetFXOnCharacterRoutine(targetCharacter));
    }

    private IEnumerator ShowTargetFXOnCharacterRoutine(Character targetCharacter)
    {
        targetGridFX.transform.position = targetCharacter.transform.position;
        targetGridFX.Activate();

        // Held locally so overlapping calls each deactivate their own indicator, while
        // targetGridFX is one object moved to the latest target.
        var targetFX = targetIndicatorPool.GetTrigger();
        targetFX.transform.position = targetCharacter.transform.position;
        targetFX.Activate();

        // WaitForSeconds uses scaled time, so at a fast-forward timeScale of 3 this lasts about a
        // third of a second in real time.
        yield return new WaitForSeconds(1);

        targetFX.Deactivate();
    }
}
