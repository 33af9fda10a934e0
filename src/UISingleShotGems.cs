/*
 * Holds a panel whose Activate opens it through the UITransition base and then deactivates it at
 * once. Other code reaches the panel through a lazily found singleton.
 */
using UnityEngine;
using UnityEngine.UI;

public class UISingleShotGems : UITransition
{
    private static UISingleShotGems pInstance;
    public static UISingleShotGems instance
    {
        get
        {
            // On a miss the scene is searched and the result cached. OnDisable clears the cache,
            // so the next access searches again.
            if (pInstance)
                return pInstance;
            else
            {
                pInstance = FindObjectOfType<UISingleShotGems>();
                return pInstance;
            }
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    internal void Activate(CharacterStateControl csc, CraftedGem gem)
    {
        base.Activate();

        Deactivate();
    }
}
