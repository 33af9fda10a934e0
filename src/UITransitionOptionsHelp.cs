/*
 * Shows a help popup with a title and body text. The static instance is set when the popup is
 * enabled, cleared when it is disabled and otherwise found lazily. ShowMessage fills the texts and
 * then activates the popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionOptionsHelp : UITransition
{
    public Text                                             title                       = null;
    public Text                                             body                        = null;

    private static UITransitionOptionsHelp  pInstance   = null;

    /// <summary>
    /// When the cached instance is null, this searches with FindObjectOfType, which finds only
    /// active objects, so the result can still be null.
    /// </summary>
    public static UITransitionOptionsHelp instance
    {
        get
        {
            if(pInstance == null)
            {
                pInstance = FindObjectOfType<UITransitionOptionsHelp>();
            }

            return  pInstance;
        }
    }

    void OnEnable()
    {
        pInstance = this;
    }

    void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// The texts are set before Activate so the popup never opens showing the previous message.
    /// </summary>
    public void ShowMessage(string titleText, string bodyText)
    {
        title.text = titleText;
        body.text = bodyText;
        Activate();
    }

    public void ClickDismiss()
    {
        Deactivate();
    }
}
