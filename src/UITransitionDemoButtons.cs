using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

/// <summary>
/// Demo-build (kiosk) button over the map, with a label set by the demo chapter group; it restarts the demo from its
/// start scene. Hidden while an attract video plays.
/// </summary>
public class UITransitionDemoButtons : UITransition
{
    static UITransitionDemoButtons pInstance;
    public static UITransitionDemoButtons instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UITransitionDemoButtons>();
            }
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public Text label;
    public UIButtonSimple restartButton;

    protected override void Awake()
    {
        if (restartButton)
        {
            restartButton.clickEvents += RestartClicked;
        }
        base.Awake();
    }

    public void SetLabel(string text)
    {
        if (label)
        {
            label.text = text;
        }
    }

    void RestartClicked()
    {
        if (!isActivated)
        {
            return;
        }
        string scene = SessionSettings.instance.demoBuildStartScene;
        if (UITransitionLevelLoad.instance)
        {
            UITransitionLevelLoad.instance.Activate(scene);
        }
        else
        {
            SceneManager.LoadScene(scene);
        }
    }
}
