/*
 * Exposes the scene's map transition through a lazily found, cached instance, and hands out
 * new-location effect triggers taken from its pool.
 */
using UnityEngine;
using UnityEngine.Analytics;

public class UITransitionMap : UITransition {
    private static UITransitionMap pInstance;
    public static UITransitionMap instance {
        get {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionMap>();
            }
            return pInstance;
        }
    }
    void OnDisable() {
        pInstance = null;
    }
    public TriggerPool newLocationFXPool;
    public TriggerStandard GetNewLocationFX() {
        return newLocationFXPool.GetTrigger();
    }
}
