/*
 * Modal notice for a revoked power. Activate pauses play, hides the game UI, shows the close
 * button, then runs the base transition. Close is bound to both the close button and the OK
 * button. It unpauses, restores the game UI and the player character UI, hides the close button
 * and deactivates.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class UITransitionPowerRevoked : UITransition
{
    static UITransitionPowerRevoked pInstance;
    public UIButtonSimpleRaw closeButtonQuad;
    public UIButtonSimple okButton;

    public static UITransitionPowerRevoked instance
    {
        get
        {
            if (pInstance != null)
                return pInstance;

            pInstance = GameObject.FindObjectOfType<UITransitionPowerRevoked>();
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

        closeButtonQuad.clickEvents += Close;
        okButton.clickEvents += Close;

        // The close button is marked clickable but stays hidden until Activate shows it.
        closeButtonQuad.interactable = true;
        closeButtonQuad.gameObject.SetActive(false);
    }

    internal override void Activate()
    {
        MasterAudio.PlaySound("UIAttractAttention");
        MasterControl.instance.Pause();
        UITransitionGame.instance.Deactivate();

        closeButtonQuad.gameObject.SetActive(true);
        closeButtonQuad.interactable = true;

        // The base transition runs only after the game is paused and the close button is live.
        base.Activate();
    }

    void Close()
    {
        // Unpauses before restoring the game UI, then rebuilds the player character UI for
        // whichever character currently has the turn.
        MasterControl.instance.UnPause();
        UITransitionGame.instance.Activate();
        UITransitionGame.instance.ActivatePlayerCharacterUI(MasterControl.instance.currCharacter);

        closeButtonQuad.interactable = false;
        closeButtonQuad.gameObject.SetActive(false);

        Deactivate();
    }
}
