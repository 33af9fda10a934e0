/*
 * Title-screen rating prompt with OK and Cancel buttons, both of which only deactivate the panel.
 * The Activate and Deactivate overrides pass straight to the base.
 */
using UnityEngine;

public class UITransitionTitleAppStoreRating : UITransition
{
    static UITransitionTitleAppStoreRating pInstance;
    public UIButtonSimple OKButton;
    public UIButtonSimple CancelButton;

    public static UITransitionTitleAppStoreRating instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionTitleAppStoreRating>();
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

        // Both handlers are added once in Awake. They behave the same, closing the prompt without
        // any further action here.
        OKButton.clickEvents += HandleOK;
        CancelButton.clickEvents += HandleCancel;
    }

    internal override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }
    
    void HandleCancel()
    {
        Deactivate();
    }

    void HandleOK()
    {
        Deactivate();
    }
}
