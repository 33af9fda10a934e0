/*
 * Title-screen achievements panel that the back button closes. The Activate and Deactivate
 * overrides only call the base.
 */
using UnityEngine;

public class UITransitionTitleAchievements : UITransition
{
    static UITransitionTitleAchievements pInstance;
    public UIButtonSimple BackButton;

    public static UITransitionTitleAchievements instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionTitleAchievements>();
            }
            return pInstance;
        }
    }
    
    void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        // The handler is added once in Awake; the back button only deactivates this panel.
        BackButton.clickEvents += HandleBack;
    }

    internal override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    void HandleBack()
    {
        // This panel's only exit; nothing else is notified here.
        Deactivate();
    }
}
