/*
 * Keeps one object alive across scene loads. The instance getter finds an existing one or creates
 * a new one. When ensureForwardRenderForMobile is set and the override is Mobile, every camera
 * found gets forward rendering. This runs at Awake and again after each scene load.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/*
    This class makes sure that the instance is kept between scene loads.
*/
public class PlatformUtilitySingleton : MonoBehaviour {
    private static PlatformUtilitySingleton pInstance;

    public enum OverrideSettings
    {
        Disabled,
        Mobile,
        Desktop
    }

    /// <summary>
    /// Only the Mobile value changes anything in this class; Disabled and Desktop leave cameras as
    /// they are.
    /// </summary>
    public OverrideSettings overrideSettings = OverrideSettings.Disabled;
    public bool ensureForwardRenderForMobile = true;

    public static PlatformUtilitySingleton instance
    {
        get
        {
            if (pInstance == null)
            {
                // Searches the loaded scenes first and only creates a new GameObject when none
                // exists.
                pInstance = (PlatformUtilitySingleton)FindObjectOfType(typeof(PlatformUtilitySingleton));
                if (pInstance == null)
                {
                    pInstance = new GameObject("PlatformUtilitySingleton").AddComponent<PlatformUtilitySingleton>();
                }
            }
            return pInstance;
        }
    }

    public bool m_DebugARMode
    {
        get
        {
            return false;
        }
    }

    [SerializeField]
    private bool debugARMode = false;

    void Awake ()
    {
        // The object survives scene changes, so its sceneLoaded handler keeps firing for later
        // scenes.
        DontDestroyOnLoad(gameObject);

        CheckCameras();
        SceneManager.sceneLoaded += SceneLoaded;
    }

    void SceneLoaded(Scene scene, LoadSceneMode mode)
    {
        CheckCameras();
    }

    void CheckCameras()
    {
        if(ensureForwardRenderForMobile)
        { 
            if (overrideSettings == OverrideSettings.Mobile)
            {
                //all other settings should be derived from this override by the cameras detecting even when they are spawned in.
                var cameras = FindObjectsOfType<Camera>();
                foreach (var camera in cameras)
                {
                    // Only cameras that exist at this moment are changed.
                    camera.renderingPath = RenderingPath.Forward;
                }
            }
        }

    }

}
