/*
 * Information panel whose only action is closing on Back. The instance accessor finds it lazily,
 * and OnDisable clears the cached reference so that a later lookup searches again.
 */
using UnityEngine;

public class UITransitionTitleInfo : UITransition
{
    private static UITransitionTitleInfo pInstance;
    public UIButtonSimple BackButton;

    public static UITransitionTitleInfo instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleInfo>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        this.BackButton.clickEvents += HandleBack;
    }

    internal override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleBack()
    {
        Deactivate();
    }
}
