/*
 * Title-screen quit prompt. Confirm closes the panel and starts a coroutine that waits 0.66
 * seconds and then calls Application.Quit; Cancel only closes the panel.
 */
using System.Collections;
using UnityEngine;

public class UITransitionTitleConfirmQuit : UITransition
{
    public UIButtonSimple ConfirmButton;
    public UIButtonSimple CancelButton;

    protected override void Awake()
    {
        base.Awake();

        this.ConfirmButton.clickEvents += HandleConfirm;
        this.CancelButton.clickEvents += HandleCancel;
    }

    internal override void Activate()
    {
        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleCancel()
    {
        Deactivate();
    }

    private void HandleConfirm()
    {
        Deactivate();
        StartCoroutine( QuitInSeconds( 0.66f ) );
    }

    /// <summary>
    /// Application.Quit has no effect in the Unity editor, so there only the log line appears.
    /// </summary>
    IEnumerator QuitInSeconds(float delay)
    {
        yield return new WaitForSeconds( delay );
        Debug.Log( "Quitting." );
        Application.Quit();
    }
}
