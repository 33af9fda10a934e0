/*
 * Runs the in-game options panel. Awake subscribes whichever buttons are assigned and caches a
 * width scaler for each objective text. Activate copies saved settings into the sliders and
 * toggles, fills the objective rows from the level's ordered missions, starts a per-frame
 * rescaling coroutine and takes gamepad focus. Close, restart, quit and AR setup each dismiss the
 * shared help popup, write the two slider volumes to SaveControl and deactivate the panel before
 * handing off. Toggle changes are written to SaveControl as they happen, through Click wrappers
 * that act only while the panel is activated.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class UITransitionOptions : UITransition
{
    /// <summary>
    /// Each button is optional; Awake subscribes a handler only when the reference is assigned, so
    /// an unassigned button is simply inert.
    /// </summary>
    public UIButtonSimple   buttonCloseOptions          = null;
    public UIButtonSimple   buttonRestart               = null;
    public UIButtonSimple   buttonQuit                  = null;
    public UIButtonSimple   buttonSetupAR               = null;
    public UIButtonSimple   buttonCheat                 = null;
    public UIButtonSimple   buttonCheatCharge           = null;
    public UIButtonSimple   buttonSaveData              = null;
    public UIButtonSimple   zoomHelpButton              = null;
    public UIButtonSimple   fastForwardHelpButton       = null;
    public UIButtonSimple   confirmMoveHelpButton       = null;
    /// <summary>
    /// Activate loads these controls from SaveControl; the toggles save on change, while slider
    /// values are written only when the panel is left through close, restart, quit or AR setup.
    /// </summary>
    public Toggle           audioToggle                 = null;
    public Toggle           musicToggle                 = null;
    public Slider           audioSlider                 = null;
    public Slider           musicSlider                 = null;
    public Toggle           zoomToggle                  = null;
    public Toggle           fastForwardToggle           = null;
    public Toggle           confirmMoveToggle           = null;

    /// <summary>
    /// Refreshed on every Activate; mission i is shown in objectiveTitles[i] and
    /// objectiveProgress[i].
    /// </summary>
    private MissionObjective[] missions;
    /// <summary>
    /// Parallel to objectiveProgress; Activate and the scale coroutine index both arrays with
    /// objectiveTitles.Length, so objectiveProgress must be at least as long.
    /// </summary>
    public Text[]           objectiveTitles;
    public Text[]           objectiveProgress;
    /// <summary>
    /// Filled in Awake by GetComponent on the matching text, so index i lines up with
    /// objectiveTitles[i] and objectiveProgress[i].
    /// </summary>
    private ScaleRectTransformForWidth[] objectiveTitlesScalers;
    private ScaleRectTransformForWidth[] objectiveProgressScalers;

    /// <summary>
    /// Cleared and rebuilt in each Activate with the scalers of the rows that show a mission.
    /// </summary>
    private List<ScaleRectTransformForWidth> workingTitleScale;
    private List<ScaleRectTransformForWidth> workingProgressScale;

    public CanvasGroup secondaryObjectivesGroup         = null;
    public Text noSecondaryObjectivesText               = null;
    
    /// <summary>
    /// Where the gamepad indicator starts on each TakeGamepadFocus; it needs a
    /// ButtonNavigationHelper because the handlers navigate from that component.
    /// </summary>
    public GameObject defaultButtonFocusObject = null;
    public CurrentUIIndicator currentButtonIndicator = null;
    /// <summary>
    /// The control the gamepad indicator is on; the direction handlers ask it for its neighbour and
    /// replace it with that neighbour.
    /// </summary>
    private ButtonNavigationHelper currentButtonNavHelper = null;

    /// <summary>
    /// Runs once per component, so each handler is added to its button's clickEvents once and never
    /// removed here.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        if(buttonCloseOptions)
        {
            buttonCloseOptions.clickEvents += CloseOptions;
        }
        if(buttonRestart)
        {
            buttonRestart.clickEvents += RestartGame;
        }
        if(buttonQuit)
        {
            buttonQuit.clickEvents += QuitGame;
        }
        if(buttonSetupAR)
        {
            buttonSetupAR.clickEvents += SetupAR;
        }
        if(buttonCheat)
        {
            buttonCheat.clickEvents += ClickCheatButton;
        }
        if(buttonCheatCharge)
        {
            buttonCheatCharge.clickEvents += ClickCheatChargeButton;
        }
        if(buttonSaveData)
        {
            buttonSaveData.clickEvents += ClickSaveDataButton;
        }
        if(zoomHelpButton)
        {
            zoomHelpButton.clickEvents += ClickZoomHelpButton;
        }
        if(fastForwardHelpButton)
        {
            fastForwardHelpButton.clickEvents += ClickFastForwardHelpButton;
        }
        if(confirmMoveHelpButton)
        {
            confirmMoveHelpButton.clickEvents += ClickMoveConfirmHelpButton;
        }

        // Scalers are looked up once here so the per-frame coroutine avoids calling GetComponent.
        objectiveTitlesScalers = new ScaleRectTransformForWidth[objectiveTitles.Length];
        for(int i = 0; i < objectiveTitles.Length; i++)
        {
            objectiveTitlesScalers[i] = objectiveTitles[i].GetComponent<ScaleRectTransformForWidth>();
        }

        objectiveProgressScalers = new ScaleRectTransformForWidth[objectiveProgress.Length];
        for(int i = 0; i < objectiveProgress.Length; i++)
        {
            objectiveProgressScalers[i] = objectiveProgress[i].GetComponent<ScaleRectTransformForWidth>();
        }

        workingTitleScale = new List<ScaleRectTransformForWidth>();
        workingProgressScale = new List<ScaleRectTransformForWidth>();
    }

    /// <summary>
    /// Order matters: the controls and rows are filled before base.Activate so the panel opens
    /// showing current values, and focus is taken last.
    /// </summary>
    internal override void Activate()
    {
        audioSlider.value = SaveControl.GetAudioVolume();
        musicSlider.value = SaveControl.GetMusicVolume();

        audioToggle.isOn = SaveControl.GetAudioEnabled();
        musicToggle.isOn = SaveControl.GetMusicEnabled();
        zoomToggle.isOn = SaveControl.GetCameraZoomEnabled();
        fastForwardToggle.isOn = SaveControl.GetFastForwardEnabled();
        confirmMoveToggle.isOn = SaveControl.GetMoveConfirmEnabled();

        // The ordered array decides which mission lands in which row; index 0 is the row the
        // coroutine never shrinks.
        missions = MasterControl.instance.currLevelControl.GetOrderedMissionArray();

        // Only exactly one mission hides the secondary group; with zero missions the group still
        // shows and every row is tagged Ignore.
        if(missions.Length == 1)
        {
            secondaryObjectivesGroup.gameObject.SetActive(false);
            noSecondaryObjectivesText.gameObject.SetActive(true);
        }
        else
        {
            secondaryObjectivesGroup.gameObject.SetActive(true);
            noSecondaryObjectivesText.gameObject.SetActive(false);
        }

        workingTitleScale.Clear();
        workingProgressScale.Clear();

        // Example: 3 missions and 5 rows fill rows 0 to 2 and tag them Untagged, while rows 3 and
        // 4 are tagged Ignore and keep whatever text they had.
        for(int i = 0; i < objectiveTitles.Length; i++)
        {
            if(i < missions.Length)
            {
                objectiveTitles[i].tag = "Untagged";
                objectiveProgress[i].tag = "Untagged";

                objectiveTitles[i].text = missions[i].GetUIMissionName();
                // Completion is checked before failure, so a mission reporting both shows its
                // complete text.
                if(missions[i].CheckIsCompleted())
                {
                    objectiveProgress[i].text = missions[i].GetUITextComplete();
                }
                else if(missions[i].CheckIsFailed())
                {
                    objectiveProgress[i].text = missions[i].GetUITextFailed();
                }
                else
                {
                    objectiveProgress[i].text = missions[i].GetUIMissionProgress();
                }

                workingTitleScale.Add(objectiveTitlesScalers[i]);
                workingProgressScale.Add(objectiveProgressScalers[i]);
            }
            else
            {
                objectiveTitles[i].tag = "Ignore";
                objectiveProgress[i].tag = "Ignore";
            }
        }

        // The coroutine's first check runs at once inside StartCoroutine; its loop continues only
        // while state is State.TransitionOn, and otherwise it ends without touching any scale.
        base.Activate();
        StartCoroutine(YieldAndUpdateScale());

        TakeGamepadFocus();
    }

    public override void Deactivate()
    {
        LoseGamepadFocus();
        base.Deactivate();
    }

    /// <summary>
    /// Every frame during the transition-on, it rescales each row; row 0 is always fitted, and any
    /// other row shrinks only when one of its two texts overflows.
    /// </summary>
    IEnumerator YieldAndUpdateScale()
    {
        while(state == State.TransitionOn)
        {
            for(int i = 0; i < objectiveTitles.Length; i++)
            {
                if(i == 0)
                {
                    // Any 1st Objective needs to be the same as other dialog options, so don't bother checking
                    // if it's 'too big'
                    objectiveTitlesScalers[i].UpdateScale();
                    objectiveProgressScalers[i].UpdateScale();
                }
                else
                {
                    // A row shrinks when either its title or its progress is too big. If neither
                    // is too big, both go back to their default scale.
                    if(objectiveProgressScalers[i].IsTooBig() || objectiveTitlesScalers[i].IsTooBig())
                    {
                        objectiveProgressScalers[i].UpdateScale();
                        objectiveTitlesScalers[i].UpdateScale();
                    }
                    else
                    {
                        objectiveProgressScalers[i].ResetScale();
                        objectiveTitlesScalers[i].ResetScale();
                    }
                }
            }

            // Waits one frame, then re-checks state, so scaling stops on the first frame the
            // transition is no longer on.
            yield return null;
        }
    }

    /// <summary>
    /// Steps run in this order: help popup closed, slider volumes stored, panel deactivated (which
    /// releases gamepad focus), SaveControl.Save called, and only then MasterControl told the
    /// options are closed.
    /// </summary>
    public void CloseOptions()
    {
        if(UITransitionOptionsHelp.instance.isActivated)
        {
            UITransitionOptionsHelp.instance.Deactivate();
        }

        SaveControl.SetMusicVolume(musicSlider.value);
        SaveControl.SetAudioVolume(audioSlider.value);

        Deactivate();
        SaveControl.instance.Save();
        MasterControl.instance.OptionsClosed();
    }

    /// <summary>
    /// Sends a Restart end event before reloading; unlike CloseOptions it stores the volumes
    /// without calling Save.
    /// </summary>
    public void RestartGame()
    {
        if (UITransitionOptionsHelp.instance.isActivated)
        {
            UITransitionOptionsHelp.instance.Deactivate();
        }

        MasterControl.instance.AnalyticsLevelEndEvent(MasterControl.LevelEndType.Restart);
        SaveControl.SetMusicVolume(musicSlider.value);
        SaveControl.SetAudioVolume(audioSlider.value);

        Deactivate();
        // Reset to normal speed before the load starts, so the reload does not begin under
        // whatever time scale was in effect.
        Time.timeScale = 1.0f;
        if(!MasterControl.instance.inARMode)
        {
            // The scene to reload follows inARMode: "Puzzle" normally, "Puzzle_AR" in AR mode.
            UITransitionLevelLoad.instance.Activate("Puzzle");
        }
        else
        {
            UITransitionLevelLoad.instance.Activate("Puzzle_AR");
        }
    }

    /// <summary>
    /// Mirrors RestartGame with a Quit end event and hands off to
    /// MasterControl.QuitGame_UserRequested; Save is not called here either.
    /// </summary>
    public void QuitGame()
    {
        if (UITransitionOptionsHelp.instance.isActivated)
        {
            UITransitionOptionsHelp.instance.Deactivate();
        }

        MasterControl.instance.AnalyticsLevelEndEvent(MasterControl.LevelEndType.Quit);
        SaveControl.SetMusicVolume(musicSlider.value);
        SaveControl.SetAudioVolume(audioSlider.value);
        
        Deactivate();
        MasterControl.instance.QuitGame_UserRequested();
    }

    /// <summary>
    /// Allowed only when the tutorial state is DISABLED; otherwise the panel stays open and the
    /// help popup shows a fixed English message in place of localized text.
    /// </summary>
    public void SetupAR()
    {
        if (UITransitionOptionsHelp.instance.isActivated)
        {
            UITransitionOptionsHelp.instance.Deactivate();
        }

        if(TutorialControl.instance.currentState == TutorialControl.TutorialState.DISABLED)
        {
            SaveControl.SetMusicVolume(musicSlider.value);
            SaveControl.SetAudioVolume(audioSlider.value);

            Deactivate();
            SaveControl.instance.Save();

            StartCoroutine(setupARCoroutine());
        }
        else
        {
            string  title               = "AR Setup";
            string  body                = "This feature is not available during tutorials.";

            UITransitionOptionsHelp.instance.ShowMessage(title, body);
        }
    }

    /// <summary>
    /// Starts AR placement with false, polls once per frame until isPlacementInProgress clears, and
    /// only then reports the options closed to MasterControl.
    /// </summary>
    IEnumerator setupARCoroutine()
    {
        UITransitionARPlacementHelp placementHelp = UITransitionARPlacementHelp.instance;
        placementHelp.StartPlacement(false);

        while(placementHelp.isPlacementInProgress)
        {
            yield return 0;
        }

        MasterControl.instance.OptionsClosed();
    }

    /// <summary>
    /// The Click wrappers ignore calls while the panel is not activated, so a toggle changed at
    /// such a time writes no setting and sends no analytics.
    /// </summary>
    public void ClickAudioEnabled(bool on)
    {
        if (isActivated)
        {
            AudioEnabled(on);
        }
    }

    public void ClickMusicEnabled(bool on)
    {
        if (isActivated)
        {
            MusicEnabled(on);
        }
    }

    /// <summary>
    /// MuteEverything and UnmuteEverything also reach the playlist, so the playlist is then set
    /// back to match the music setting. Example: sound off with music on gives MuteEverything then
    /// UnmutePlaylist, and music keeps playing.
    /// </summary>
    public void AudioEnabled(bool on)
    {
        SaveControl.SetAudioEnabled(on);
        if (on)
        {
            MasterAudio.UnmuteEverything();
            if (!SaveControl.GetMusicEnabled())
            {
                MasterAudio.MutePlaylist();
            }
        }
        else
        {
            MasterAudio.MuteEverything();
            if (SaveControl.GetMusicEnabled())
            {
                MasterAudio.UnmutePlaylist();
            }
        }
        
        // bool.ToString gives "True" or "False", so the event carries the setting as that string.
        Dictionary<string, object> customData = new Dictionary<string, object>();
        customData["on"] = on.ToString();

        UnityEngine.Analytics.Analytics.CustomEvent("gameSetSFX", customData);
    }

    public void MusicEnabled(bool on)
    {
        SaveControl.SetMusicEnabled(on);
        if(on)
        {
            MasterAudio.UnmutePlaylist();
        }
        else
        {
            MasterAudio.MutePlaylist();
        }

        Dictionary<string, object> customData = new Dictionary<string, object>();
        customData["on"] = on.ToString();

        UnityEngine.Analytics.Analytics.CustomEvent("gameSetMusic", customData);
    }

    /// <summary>
    /// Reads the slider rather than the parameter; the volume applies at once but is saved only
    /// when the panel is left.
    /// </summary>
    public void MusicVolumeChanged(float value)
    {
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
    }

    public void AudioVolumeChanged(float value)
    {
        MasterAudio.MasterVolumeLevel = audioSlider.value;
    }

    /// <summary>
    /// Plays at the current sound slider value so the player can hear the new level.
    /// </summary>
    public void PlayVolumeTestSound()
    {
        MasterAudio.PlaySoundAndForget("Button Press Affirmative", audioSlider.value);
    }

    public void ClickZoomEnabled(bool on)
    {
        if (isActivated)
        {
            ZoomEnabled(on);
        }
    }          

    public void ZoomEnabled(bool on)
    {
        SaveControl.SetCameraZoomEnabled(on);

        Dictionary<string, object> customData = new Dictionary<string, object>();
        customData["on"] = on.ToString();

        UnityEngine.Analytics.Analytics.CustomEvent("gameSetZoom", customData);
    }

    public void ClickConfirmMovementToggle(bool on)
    {
        if (isActivated)
        {
            ConfirmMovementToggle(on);
        }
    }

    public void ConfirmMovementToggle(bool on)
    {
        SaveControl.SetMoveConfirmEnabled(on);

        Dictionary<string, object> customData = new Dictionary<string, object>();
        customData["on"] = on.ToString();

        UnityEngine.Analytics.Analytics.CustomEvent("gameSetMoveConfirm", customData);
    }

    public void ClickFastForwardEnabled(bool on)
    {
        if (isActivated)
        {
            FastForwardEnabled(on);
        }
    }

    /// <summary>
    /// The speed control may be absent from the scene, so the live update is skipped when it is
    /// null; the saved setting is still written.
    /// </summary>
    public void FastForwardEnabled(bool on)
    {
        SaveControl.SetFastForwardEnabled(on);
        if(EnemyTurnSpeedControl.instance != null)
        {
            EnemyTurnSpeedControl.instance.SetIsEnabled(on);
        }

        Dictionary<string, object> customData = new Dictionary<string, object>();
        customData["on"] = on.ToString();

        UnityEngine.Analytics.Analytics.CustomEvent("gameSetFastForward", customData);
    }

    /// <summary>
    /// Arms a victory flag on MasterControl, then closes through CloseOptions so settings are still
    /// stored and saved.
    /// </summary>
    public void ClickCheatButton()
    {
        MasterControl.instance.debugNextTurnIsVictory = true;
        CloseOptions();
    }

    /// <summary>
    /// Makes every SpecialPower found in the scene ready at once and adds justice coins to all four
    /// player types before closing.
    /// </summary>
    public void ClickCheatChargeButton()
    {
        SpecialPower[] powers = FindObjectsOfType<SpecialPower>();
        foreach(SpecialPower power in powers)
        {
            power.SetReadyInstantly();
        }

        SaveControl.instance.AddJusticeCoins(PlayerType.Rose, 10, 10);
        SaveControl.instance.AddJusticeCoins(PlayerType.Wolf, 10, 10);
        SaveControl.instance.AddJusticeCoins(PlayerType.Doc, 10, 10);
        SaveControl.instance.AddJusticeCoins(PlayerType.Seven, 10, 10);

        CloseOptions();
    }

    /// <summary>
    /// Asks SaveControl to show its debug values, then closes the panel.
    /// </summary>
    public void ClickSaveDataButton()
    {
        SaveControl.instance.ShowDebugValues(true);
        CloseOptions();
    }

    /// <summary>
    /// Title and body come from I2 localization terms and are shown in the shared help popup over
    /// this panel.
    /// </summary>
    public void ClickZoomHelpButton()
    {
        string title    = I2.Loc.ScriptLocalization.UI_Help_Title.CameraZoom;
        string body     = I2.Loc.ScriptLocalization.UI_Help_Desc.CameraZoom;

        UITransitionOptionsHelp.instance.ShowMessage(title, body);
    }

    public void ClickFastForwardHelpButton()
    {
        string title    = I2.Loc.ScriptLocalization.UI_Help_Title.FastForward;
        string body     = I2.Loc.ScriptLocalization.UI_Help_Desc.FastForward;

        UITransitionOptionsHelp.instance.ShowMessage(title, body);
    }

    public void ClickMoveConfirmHelpButton()
    {
        string title        = I2.Loc.ScriptLocalization.UI_Help_Title.ConfirmMove;
        string body         = I2.Loc.ScriptLocalization.UI_Help_Desc.ConfirmMove;

        UITransitionOptionsHelp.instance.ShowMessage(title, body);
    }

    /// <summary>
    /// Does nothing unless both gamepad managers exist. Removing each handler before adding it
    /// keeps a single subscription even when focus is taken twice, because removing an absent
    /// delegate is a no-op.
    /// </summary>
    public override void TakeGamepadFocus()
    {
        if(GamepadInputManager.instance == null)
        {
            return;
        }

        if(GamepadInputManagerMap.instance == null)
        {
            return;
        }

        GamepadInputManagerMap.instance.upEvent -= GamepadUp;
        GamepadInputManagerMap.instance.downEvent -= GamepadDown;
        GamepadInputManagerMap.instance.leftEvent -= GamepadLeft;
        GamepadInputManagerMap.instance.rightEvent -= GamepadRight;
        GamepadInputManagerMap.instance.submitEvent -= GamepadSubmit;
        GamepadInputManagerMap.instance.cancelEvent -= GamepadCancel;

        GamepadInputManagerMap.instance.upEvent += GamepadUp;
        GamepadInputManagerMap.instance.downEvent += GamepadDown;
        GamepadInputManagerMap.instance.leftEvent += GamepadLeft;
        GamepadInputManagerMap.instance.rightEvent += GamepadRight;
        GamepadInputManagerMap.instance.submitEvent += GamepadSubmit;
        GamepadInputManagerMap.instance.cancelEvent += GamepadCancel;

        // The indicator is placed and input locked only while gamepad input is enabled; otherwise
        // currentButtonNavHelper keeps its previous value.
        if(GamepadInputManagerMap.instance && GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            currentButtonNavHelper = defaultButtonFocusObject.GetComponent<ButtonNavigationHelper>();
            currentButtonIndicator.MoveTo(defaultButtonFocusObject.gameObject);
            GamepadInputManager.instance.LockInput(true);
        }
    }
    
    /// <summary>
    /// Does nothing if either manager is missing; otherwise it unsubscribes the handlers, cancels
    /// the indicator and unlocks the gamepad input that TakeGamepadFocus locked.
    /// </summary>
    public override void LoseGamepadFocus()
    {
        if(GamepadInputManager.instance == null)
        {
            return;
        }

        if(GamepadInputManagerMap.instance == null)
        {
            return;
        }

        GamepadInputManagerMap.instance.upEvent -= GamepadUp;
        GamepadInputManagerMap.instance.downEvent -= GamepadDown;
        GamepadInputManagerMap.instance.leftEvent -= GamepadLeft;
        GamepadInputManagerMap.instance.rightEvent -= GamepadRight;
        GamepadInputManagerMap.instance.submitEvent -= GamepadSubmit;
        GamepadInputManagerMap.instance.cancelEvent -= GamepadCancel;

        if(currentButtonIndicator)
        {
            currentButtonIndicator.Cancel();
        }

        GamepadInputManager.instance.LockInput(false);
    }

    /// <summary>
    /// Ignored while gamepad input is off or the indicator is locked on a slider; with no neighbour
    /// in that direction the indicator stays where it is.
    /// </summary>
    public void GamepadUp()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        if(currentButtonIndicator.IsLockedOnSlider())
        {
            return;
        }

        GameObject  newNavButton = currentButtonNavHelper.GetButton(Position.TOP_CENTRE);
        if(newNavButton)
        {
            currentButtonNavHelper = newNavButton.GetComponent<ButtonNavigationHelper>();
            currentButtonIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    public void GamepadDown()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        if(currentButtonIndicator.IsLockedOnSlider())
        {
            return;
        }

        GameObject  newNavButton = currentButtonNavHelper.GetButton(Position.BOTTOM_CENTRE);
        if(newNavButton)
        {
            currentButtonNavHelper = newNavButton.GetComponent<ButtonNavigationHelper>();
            currentButtonIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    /// <summary>
    /// While the indicator is locked on a slider, left nudges the slider in place of moving focus;
    /// GamepadRight does the same to the right.
    /// </summary>
    public void GamepadLeft()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        if(currentButtonIndicator.IsLockedOnSlider())
        {
            currentButtonIndicator.SliderLeft();
            return;
        }

        GameObject  newNavButton = currentButtonNavHelper.GetButton(Position.CENTRE_LEFT);
        if(newNavButton)
        {
            currentButtonNavHelper = newNavButton.GetComponent<ButtonNavigationHelper>();
            currentButtonIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    public void GamepadRight()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        if(currentButtonIndicator.IsLockedOnSlider())
        {
            currentButtonIndicator.SliderRight();
            return;
        }

        GameObject  newNavButton = currentButtonNavHelper.GetButton(Position.CENTRE_RIGHT);
        if(newNavButton)
        {
            currentButtonNavHelper = newNavButton.GetComponent<ButtonNavigationHelper>();
            currentButtonIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    /// <summary>
    /// Clicks whatever control the indicator is currently on.
    /// </summary>
    public void GamepadSubmit()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        currentButtonIndicator.Click();
    }

    /// <summary>
    /// Acts like the close button, so cancelling also saves settings and tells MasterControl the
    /// options are closed.
    /// </summary>
    public void GamepadCancel()
    {
        if(!GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            return;
        }

        CloseOptions();
    }
}
