/*
 * Per-level environment component holding inspector-set lighting, fog, reflection and effect
 * settings, which it writes into Unity's global RenderSettings. Init must run first, since it
 * creates the list that tracks spawned effects and sets up any PrefabLightmapData.
 * ActivateLevelRender spawns effect prefabs under environmentFX and then applies the world
 * settings. DisableLevelRender destroys those spawned objects and deactivates this render.
 * Subclasses override Init or add methods for level-specific events.
 */
using UnityEngine;
using UnityEngine.Rendering;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityStandardAssets.ImageEffects;

public class LevelRender : MonoBehaviour
{
    /// <summary>
    /// Each is switched off when this render is applied; a null entry is logged and skipped.
    /// </summary>
    public Light[] bakedLights;

    [Header("Used for mobile ambience")]
    public Color ambientColor;

    [Header("Used for desktop ambience")]
    public Color ambientSkyColor = Color.white;
    public Color ambientEquatorColor = Color.white;
    public Color ambientGroundColor = Color.white;

    /// <summary>
    /// Applied to the drop-shadow material by EnvironmentControl when this render becomes active.
    /// </summary>
    public Color shadowColor = new Color(0.2117647f, 0.156862f, 0.160784f, 1);

    public Light realtimeLight;
    public string[] sfxOnLoad;
    public TriggerStandard environmentFX;
    public string[] environmentFXPaths;

    public bool useLinearFog;
    public bool useHeightFogIfDesktop = true;
    public Color fogColor;
    public float height = 1f;
    public float heightDensity = 0.5f;
    public float fogStart = 15f;
    public float fogEnd = 60f;
    [Range(0.0f, 1.0f)]
    public float reflectionIntensity = 1.0f;
    public bool jitterCamera;
    public bool playShakesDuringEnemyTurn;
    /// <summary>
    /// Prefix for Resources paths, so an entry "X" in environmentFXPaths loads
    /// Prefabs/EnvironmentFX/X.
    /// </summary>
    private const string fxPrefix = "Prefabs/EnvironmentFX/";

    public Cubemap optionalReflectionForDesktop;
    public bool alsoUseReflectionInMobile;

    public Material optionalSkyboxForDesktop;

    [Header("Assign stuff to this if you need to trigger a custom environment effect from a level-activity")]

    public TriggerStandard customTrigger;

    /// <summary>
    /// Objects spawned by LoadEnvironmentFX and destroyed by DisableLevelRender; created in Init,
    /// so both need Init to have run.
    /// </summary>
    private List<GameObject> instantiatedObjects;

    public virtual void Init(LevelControl levelControl)
    {
        instantiatedObjects = new List<GameObject>();

        PrefabLightmapData lmap = GetComponent<PrefabLightmapData>();
        if (lmap)
            lmap.Init();
    }

    public void ActivateLevelRender(LevelControl levelControl)
    {
        LoadEnvironmentFX();

        ApplyLevelRenderSettingsToWorld(levelControl);
    }

    public void DisableLevelRender()
    {
        if (instantiatedObjects != null)
        {
            for (int i = 0; i < instantiatedObjects.Count; i++)
            {
                Destroy(instantiatedObjects[i]);
            }
        }
        instantiatedObjects.Clear();
        gameObject.SetActive(false);
    }

    /// <summary>
    /// All values go into global RenderSettings, so the render applied last wins. Mobile rendering
    /// uses one flat ambient colour, while desktop uses three-colour trilight ambience and always
    /// sets the custom reflection, even when the cubemap is null.
    /// </summary>
    private void ApplyLevelRenderSettingsToWorld(LevelControl levelControl)
    {
        for (int i = 0; i < bakedLights.Length; i++)
        {
            if (bakedLights[i] != null)
            {
                bakedLights[i].enabled = false;
            }
            else
            {
                Debug.LogError("LevelRender " + transform.name + " has a null baked light. why? Rebake it?");
            }
        }

        if (PlatformUtility.isMobileRender)
        {
            RenderSettings.ambientMode = AmbientMode.Flat;
            RenderSettings.ambientSkyColor = ambientColor;

            // The desktop cubemap is reused on mobile only when alsoUseReflectionInMobile is set;
            // otherwise reflections come from the skybox.
            if (alsoUseReflectionInMobile)
            {
                RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
                RenderSettings.customReflection = optionalReflectionForDesktop;
            }
            else
            {
                RenderSettings.defaultReflectionMode = DefaultReflectionMode.Skybox;
                RenderSettings.customReflection = null;
            }
        }
        else
        {
            RenderSettings.ambientMode = AmbientMode.Trilight;
            RenderSettings.ambientLight = ambientSkyColor;
            RenderSettings.ambientEquatorColor = ambientEquatorColor;
            RenderSettings.ambientGroundColor = ambientGroundColor;
            RenderSettings.defaultReflectionMode = DefaultReflectionMode.Custom;
            RenderSettings.customReflection = optionalReflectionForDesktop;
            RenderSettings.reflectionIntensity = reflectionIntensity;
            // Skybox and camera clear mode change only when a desktop skybox is assigned;
            // otherwise the current ones stay.
            if (optionalSkyboxForDesktop != null)
            {
                Camera.main.clearFlags = CameraClearFlags.Skybox;
                RenderSettings.skybox = optionalSkyboxForDesktop;
            }
        }

        if (realtimeLight)
        {
            realtimeLight.gameObject.SetActive(true);
            realtimeLight.enabled = true;
            // The shadow mode is changed on the light itself and is not restored later.
            if (PlatformUtility.isMobileRender && realtimeLight.shadows != LightShadows.None)
            {
                Debug.LogWarning("Disabling shadows on realtime light... You should probably disable this in the prefab.");

                realtimeLight.shadows = LightShadows.None; // mobile shadows look bad...
            }
        }

        // AR mode turns built-in fog off and returns early, skipping GlobalFog and the fog
        // distances entirely.
        if (MasterControl.instance.inARMode)
        {
            RenderSettings.fog = false;
            return;
        }

        // Used as is on mobile, or when the camera has no GlobalFog; on desktop with GlobalFog,
        // the branch below sets both fogs together.
        RenderSettings.fog = useLinearFog;

        GlobalFog globalFog;

        if (!PlatformUtility.isMobileRender)
        {
            globalFog = Camera.main.GetComponent<GlobalFog>();

            if (globalFog)
            {
                if (!useLinearFog)
                {
                    RenderSettings.fog = false;
                    globalFog.enabled = false;
                }
                else
                {
                    RenderSettings.fog = true;
                    globalFog.enabled = true;
                    globalFog.heightFog = useHeightFogIfDesktop;
                    globalFog.heightDensity = heightDensity;
                    globalFog.height = height;
                }
            }
        }

        // Distances and colour are written only for linear fog, e.g. the defaults start fog at 15
        // and make it full at 60 units. With fog off, the earlier values stay in RenderSettings.
        if (useLinearFog)
        {
            RenderSettings.fogStartDistance = fogStart;
            RenderSettings.fogEndDistance = fogEnd;
            RenderSettings.fogColor = fogColor;
        }
    }

    private void LoadEnvironmentFX()
    {
        // Each loaded instance is parented under environmentFX at zero local position and tracked
        // for later destruction; an instance that is not a GameObject makes the cast give null and
        // is not tracked.
        if (environmentFXPaths.Length > 0)
        {
            for (int i = 0; i < environmentFXPaths.Length; i++)
            {
                GameObject instFX = Instantiate(Resources.Load(fxPrefix + environmentFXPaths[i])) as GameObject;
                if (instFX)
                {
                    instantiatedObjects.Add(instFX);
                    // Scale is saved before SetParent and restored after, because SetParent keeps
                    // world scale by default and would change localScale under a scaled parent.
                    Vector3 scale = instFX.transform.localScale;
                    instFX.transform.SetParent(environmentFX.transform);
                    instFX.transform.localPosition = new Vector3(0, 0, 0);
                    instFX.transform.localScale = scale;
                }
            }
        }
        // Runs even when no paths are listed, so effects already placed under environmentFX are
        // still started.
        environmentFX.GatherTargets();
        environmentFX.Activate();
    }
}
