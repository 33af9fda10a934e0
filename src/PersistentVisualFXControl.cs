/*
 * Scene-wide lookup that hands out pooled visual effect triggers for persistent effect types. The
 * instance is found lazily in the scene and cached until the component is disabled. GetFXForEffect
 * then maps an effect type to one of four pools and returns null for types that have no pooled
 * visual.
 */
using UnityEngine;


public class PersistentVisualFXControl : MonoBehaviour {

	// Singleton Setup.
	#region Singleton

	static PersistentVisualFXControl pInstance = null;

	/// <summary>Singleton instance of the PersistentVisualFXControl.</summary>
	/// <value>Returns the instance of the PersistentVisualFXControl in the scene.</value>
	public static PersistentVisualFXControl instance
	{
		get
		{
			// Unity's object truth test also fails for a destroyed instance, so a stale reference
			// causes a fresh search; FindObjectOfType returns null when no instance exists.
			if(pInstance) return pInstance;
			else
			{
				pInstance = FindObjectOfType<PersistentVisualFXControl>();
				return pInstance;
			}
		}
	}

	void OnDisable()
	{
		// Clearing the reference on disable makes the next access search the scene again instead
		// of reusing an inactive instance.
		pInstance = null;
	}
	#endregion

    public TriggerPool bleedPool;
   
    public TriggerPool blindPool;

    public TriggerPool burnPool;

    public TriggerPool focusPool;
     
    /// <summary>
    /// Only Bleed, Blind, Fire and Focus draw from a pool; every other listed type returns null, so
    /// callers must cope with having no visual. The as cast also gives null if a pool hands out a
    /// trigger of another kind.
    /// </summary>
    public TriggerPersistentEffectFX GetFXForEffect(PersistentStateControl.PersistentEffectType type)
    {
        switch (type)
        {
            case PersistentStateControl.PersistentEffectType.AutoCrit:
                return null;

            case PersistentStateControl.PersistentEffectType.Bleed:
                return bleedPool.GetTrigger() as TriggerPersistentEffectFX;

            case PersistentStateControl.PersistentEffectType.Blind:
                return blindPool.GetTrigger() as TriggerPersistentEffectFX;

            case PersistentStateControl.PersistentEffectType.Cursed:
                return null;

            case PersistentStateControl.PersistentEffectType.Explode:
                return null;

            case PersistentStateControl.PersistentEffectType.Fire:
                return burnPool.GetTrigger() as TriggerPersistentEffectFX;

            case PersistentStateControl.PersistentEffectType.Focus:
                return focusPool.GetTrigger() as TriggerPersistentEffectFX;

            case PersistentStateControl.PersistentEffectType.Invulnerable:
                return null;

            case PersistentStateControl.PersistentEffectType.Poison:
                return null;

            case PersistentStateControl.PersistentEffectType.Reflect:
                return null;

            case PersistentStateControl.PersistentEffectType.Regen:
                return null;

            case PersistentStateControl.PersistentEffectType.Shaken:
                return null;

            case PersistentStateControl.PersistentEffectType.Sleep:
                return null;

            case PersistentStateControl.PersistentEffectType.Strengthened:
                return null;

            case PersistentStateControl.PersistentEffectType.Stun:
                return null;

            case PersistentStateControl.PersistentEffectType.Terror:
                return null;

            case PersistentStateControl.PersistentEffectType.TimeBomb:
                return null;

            case PersistentStateControl.PersistentEffectType.Virus:
                return null;

            case PersistentStateControl.PersistentEffectType.Weaken:
                return null;

            // This is reached only by enum values not listed above; it logs a warning and still
            // returns null.
            default:
                Debug.LogWarning("Unhandled persistent effect type.. does it need an fx trigger?");
                return null;
        }
    }
}
