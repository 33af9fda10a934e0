using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Pop-up with a game tip; OK (button, Submit or Cancel) closes it and runs the caller's callback once.
/// </summary>
public class TutorialGameTip : UITransition
{
    private static TutorialGameTip pInstance;
    public static TutorialGameTip instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<TutorialGameTip>();
            }
            return pInstance;
        }
    }

    public Text tipText;
    public UIButtonSimple okButton;

    Action onClosed;

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        if (okButton)
        {
            okButton.clickEvents += Close;
        }
    }

    public void Activate(string tip, Action closedCallback)
    {
        if (tipText)
        {
            tipText.text = tip;
        }
        onClosed = closedCallback;
        base.Activate();
    }

    private void Update()
    {
        // Keys count only once the tip is fully up, so the press that opened it does not close it.
        if (state == State.On && (RCInput.GetButtonDown_Submit() || RCInput.GetButtonDown_Cancel()))
        {
            Close();
        }
    }

    void Close()
    {
        if (!isActivated)
        {
            return;
        }
        Deactivate();
        Action callback = onClosed;
        onClosed = null;
        if (callback != null)
        {
            callback();
        }
    }
}
