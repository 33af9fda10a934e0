/*
 * Language picker for the title screen. Each language button closes the dialog, logs the choice
 * and sets the localization library's current language code; Cancel only closes it.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionTitleLanguageSelectDialog : UITransition
{
    private static UITransitionTitleLanguageSelectDialog pInstance;
    public UIButtonSimple EnglishButton;
    public UIButtonSimple GermanButton;
    public UIButtonSimple FrenchButton;
    public UIButtonSimple CancelButton;

    public static UITransitionTitleLanguageSelectDialog instance
    {
        get
        {
            if ( pInstance == null )
            {
                pInstance = FindObjectOfType<UITransitionTitleLanguageSelectDialog>();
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

        this.EnglishButton.clickEvents += HandleEnglish;
        this.GermanButton.clickEvents += HandleGerman;
        this.FrenchButton.clickEvents += HandleFrench;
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

    private Action OkHandlerRef;

    /// <summary>
    /// The dialog closes before the language changes, and no handler here stores the choice itself.
    /// </summary>
    private void HandleEnglish()
    {
        Deactivate();
        Debug.Log( "Setting language to English." );
        // Codes are language-region tags, such as "de-DE" for German as used in Germany and
        // "fr-FR" for French as used in France.
        I2.Loc.LocalizationManager.CurrentLanguageCode = "en-US";
    }

    private void HandleGerman()
    {
        Deactivate();
        Debug.Log( "Setting language to German." );
        I2.Loc.LocalizationManager.CurrentLanguageCode = "de-DE";
    }

    private void HandleFrench()
    {
        Deactivate();
        Debug.Log( "Setting language to French." );
        I2.Loc.LocalizationManager.CurrentLanguageCode = "fr-FR";
    }

    private void HandleCancel()
    {
        Deactivate();
    }
}
