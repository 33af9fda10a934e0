/*
 * Shows a popup for choosing between Easy and Normal difficulty, with the choice stored through
 * SaveControl. Awake wires both buttons and fills the localized labels. Activate sets the title,
 * opens the popup, matches the buttons to the saved difficulty and installs a close handler that
 * hides the popup and then runs the caller's callback. Each click saves the new difficulty and
 * calls SetButtonsPerDifficulty again, so the saved option is the one that is not interactable and
 * uses the selected text colour.
 */
using UnityEngine;
using UnityEngine.UI;

using I2.Loc;


public class UIDifficulty : UITransition
{
    static private UIDifficulty pInstance;
    /// <summary>
    /// Set only while the component is enabled and never searched for in the scene, so it is null
    /// whenever the popup object is disabled.
    /// </summary>
    static public UIDifficulty instance
    {
        get {
            return pInstance;
        }
    }

    void OnEnable() {
        pInstance = this;
    }

    void OnDisable() {
        pInstance = null;
    }

    //settings
    public Text titleText;  //change depending on where this is accessed from
    public Text descriptionText;    //displays the description for the difficult selected

    //easy button
    public UIButtonSimpleTintSwap buttonEasy;
    public Text buttonEasyText;

    //normal button
    public UIButtonSimpleTintSwap buttonNormal;
    public Text buttonNormalText;

    //colours
    public Color textColorSelected;
    public Color textColorUnselected;

    //close
    public UIButtonSimple closeButton;

    //MONOBEHAVIOURS
    protected override void Awake () {
        base.Awake();

        //add button callbacks
        buttonEasy.clickEvents = ClickedEasy;
        // Plain assignment rather than += replaces any earlier handler on each button.
        buttonNormal.clickEvents = ClickedNormal;

        titleText.text = ScriptLocalization.Start_Settings.DifficultyTitle;
        buttonEasyText.text = ScriptLocalization.Start_Settings.Easy;
        buttonNormalText.text = ScriptLocalization.Start_Settings.Normal;
    }

    //Activate the UI popup
    public void Activate(System.Action closeCallback) {
        Activate(ScriptLocalization.Start_Settings.DifficultyTitle, closeCallback);
    }

    //Activate with a custom title
    public void Activate(string titleString, System.Action closeCallback) {
        titleText.text = titleString;

        //do base activation
        base.Activate();

        // Reads the saved difficulty on every opening, so a change made elsewhere appears the next
        // time the popup opens.
        SetButtonsPerDifficulty();
        
        //set the close button callback
        closeButton.clickEvents = delegate () {
            // The close handler is replaced on each Activate call, so only the most recent
            // closeCallback runs. Invoking a null delegate throws, and here that would happen
            // after the popup had already been hidden.
            Deactivate();
            closeCallback();
        };
    }

    //
    //FUNCTIONS
    //

    public void ClickedEasy() {
        SaveControl.instance.SetDifficulty(SaveControl.Difficulty.Easy);
        SetButtonsPerDifficulty();
    }

    public void ClickedNormal() {
        SaveControl.instance.SetDifficulty(SaveControl.Difficulty.Normal);
        SetButtonsPerDifficulty();
    }

    //sets up the difficulty buttons according to the current difficulty level and description
    public void SetButtonsPerDifficulty() {
        //availability
        SaveControl.Difficulty currDifficulty = SaveControl.instance.GetDifficulty();
        // Any value other than Easy is handled as Normal here, both for the button state and for
        // the description chosen below.
        if (currDifficulty == SaveControl.Difficulty.Easy) {
            buttonEasy.interactable = false;
            buttonNormal.interactable = true;

            buttonEasyText.color = textColorSelected;
            buttonNormalText.color = textColorUnselected;
        }
        else {
            buttonEasy.interactable = true;
            buttonNormal.interactable = false;

            buttonNormalText.color = textColorSelected;
            buttonEasyText.color = textColorUnselected;
        }

        //description
        string desc;
        if (currDifficulty == SaveControl.Difficulty.Easy) {
            desc = ScriptLocalization.Start_Settings.EasyDescription;
        }
        else {
            desc = ScriptLocalization.Start_Settings.NormalDescription;
        }

        descriptionText.text = desc;
    }
}
