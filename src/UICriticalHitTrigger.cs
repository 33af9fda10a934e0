using UnityEngine;

//========NOTES=========//
/*
 * Singleton which automatically triggers whenever there's a critical hit
 */

public class UICriticalHitTrigger : TriggerStandard {
    //instance
    static private UICriticalHitTrigger pInstance;
    /// <summary>
    /// Lazily finds the scene object on first access and caches it; returns null when none is
    /// active in the scene.
    /// </summary>
    static public UICriticalHitTrigger instance {
        get {
            if (pInstance) {
                return pInstance;
            }
            pInstance = MonoBehaviour.FindObjectOfType<UICriticalHitTrigger>();
            return pInstance;
        }
    }

    //remove static ref on disable
    void OnDisable() {
        pInstance = null;
    }
}
