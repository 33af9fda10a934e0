/*
 * World map navigation panel that opens itself on wake; its back button returns to the "Start"
 * scene, through the level-load transition when one exists or else by loading the scene directly.
 */
using UnityEngine;


public class UITransitionWorldMapNavigation : UITransition
{
    //--singleton stuff

    static private UITransitionWorldMapNavigation pInstance;
    static public UITransitionWorldMapNavigation instance
    {
        get
        {
            if (pInstance)
            {
                return pInstance;
            }
            pInstance = GameObject.FindObjectOfType<UITransitionWorldMapNavigation>();
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    public UIButtonSimple backButton;

    protected override void Awake()
    {
        base.Awake();

        backButton.clickEvents += BackClicked;

        Activate();
    }

    void BackClicked()
    {
        // Clicks are ignored unless the panel is activated.
        if (isActivated)
        {
            if (UITransitionLevelLoad.instance)
            {
                UITransitionLevelLoad.instance.Activate("Start");
            }
            else
            {
                UnityEngine.SceneManagement.SceneManager.LoadScene("Start");
            }
        }
    }


}
