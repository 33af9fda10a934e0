/*
 * Shows a fail screen with restart and quit buttons. Activate stores both callbacks, and the
 * clicked button runs its callback before the screen deactivates.
 */
using UnityEngine;
using I2.Loc;

public class UITransitionGameFail : UITransition
{

    public UnityEngine.UI.Text failExplanation;
    public UIButtonRectAnim restartButton;
    public UIButtonRectAnim quitButton;
    System.Action restartCallback;
    System.Action quitCallback;

    protected override void Awake()
    {
        base.Awake();

        // Handlers are hooked once in Awake, so each Activate only swaps the stored callbacks.
        restartButton.clickEvents += RestartClicked;
        quitButton.clickEvents += QuitClicked;
    }

    public void Activate(System.Action restartCallback, System.Action quitCallback)
    {
        LevelControl levelControl = MasterControl.instance.currLevelControl;

        this.restartCallback = restartCallback;
        this.quitCallback = quitCallback;
        base.Activate();
    }

    void QuitClicked()
    {
        quitCallback();
        Deactivate();
    }

    void RestartClicked()
    {
        restartCallback();
        Deactivate();
    }


}
