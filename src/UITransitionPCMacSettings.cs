/*
 * Runs the desktop settings screen. Activate fills the resolution, quality and antialiasing
 * dropdowns from Screen, QualitySettings and a SaveControl enum, then Refresh copies the saved and
 * current values into the controls. Audio, music, blur and tip changes go to SaveControl and
 * MasterAudio as their UI callbacks fire, but slider volumes are only saved in Deactivate. A
 * resolution change runs in a coroutine and then opens a timed confirmation screen, and
 * RevertToPreviousResolution can restore the screen state captured beforehand. Gamepad handlers
 * are added in TakeGamepadFocus and must be removed by LoseGamepadFocus, which Deactivate calls.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using DarkTonic.MasterAudio;

public class UITransitionPCMacSettings : UITransition
{
    /// <summary>
    /// Finds the scene instance on first access and caches it. OnDisable clears the cache, so the
    /// next access searches again. It returns null when no instance is in the scene.
    /// </summary>
    public static UITransitionPCMacSettings instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UITransitionPCMacSettings>();
            }

            return pInstance;
        }
    }

    private static UITransitionPCMacSettings pInstance;

    public Toggle audioToggle;
    public Toggle musicToggle;
    public Toggle gameTipsToggle;

    public Slider audioSlider;
    public Slider musicSlider;

    public Dropdown resolutionDropdown;
    public Dropdown qualityDropdown;
    public Dropdown antialiasingDropdown;
    public UIButtonSimple setResolutionButton;

    public Toggle fullscreenToggle;
    public Toggle blurFXToggle;
    public UIButtonSimple SelectLanguageButton;

    public UIButtonSimple DeleteAllDataButton;
    public UIButtonSimple BackButton;
    public UIButtonSimple difficultyButton;

    /// <summary>
    /// Index into resolutionDropdown.options, set by NewResolutionSelected and read by
    /// SetSelectedResolution; the previous index is what RevertToPreviousResolution restores.
    /// </summary>
    int currentResolutionIndex;
    int previousResolutionIndex;

    /// <summary>
    /// Screen state taken in Activate and again just before each resolution change;
    /// RevertToPreviousResolution applies it.
    /// </summary>
    bool previousWasFullscreen;
    int previousWidth;
    int previousHeight;

    /// <summary>
    /// Filled once in Awake; every resolution change resizes each of these.
    /// </summary>
    public UICanvasScaler[] uiCanvasScalers;

    public CurrentUIIndicator currentUIIndicator;
    /// <summary>
    /// Navigation node the gamepad indicator is on; the Key handlers move it along its neighbours.
    /// </summary>
    ButtonNavigationHelper currentButtonNavHelper;


    /// <summary>
    /// Clearing the cache stops the instance property from returning a disabled object.
    /// </summary>
    void OnDisable()
    {
        pInstance = null;
    }

    /// <summary>
    /// Button handlers are subscribed once here. The toggles start non-interactable and stay that
    /// way until Activate enables them; Deactivate disables them again.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        SelectLanguageButton.clickEvents += HandleSelectLanguage;
        BackButton.clickEvents += HandleBack;
        DeleteAllDataButton.clickEvents += HandleDeleteAllData;
        setResolutionButton.clickEvents += SetSelectedResolution;

        // Holds only the scalers that exist when Awake runs.
        uiCanvasScalers = FindObjectsOfType<UICanvasScaler>();

        fullscreenToggle.interactable = false;
        audioToggle.interactable = false;
        musicToggle.interactable = false;
        gameTipsToggle.interactable = false;

        difficultyButton.clickEvents += ClickDifficulty;
    }

    internal override void Activate()
    {
        base.Activate();

        // Sets a revert target even if no resolution has been applied yet.
        previousWidth = Screen.width;
        previousHeight = Screen.height;
        previousWasFullscreen = Screen.fullScreen;

        Resolution[] resolutions = Screen.resolutions;

        List<Dropdown.OptionData> resolutionOptions = new List<Dropdown.OptionData>();

        // Screen.resolutions can list one size at several refresh rates. Options are compared by
        // text, so 1920x1080 at 60 Hz and at 144 Hz become a single "1920x1080" entry.
        foreach (Resolution resolution in resolutions)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            string resolutionString = resolution.width.ToString() + "x" + resolution.height.ToString();
            option.text = resolutionString;
            if (!resolutionOptions.Exists(o => o.text == resolutionString))
            {
                resolutionOptions.Add(option);
            }
        }
        // Replaces the whole list on each Activate, so the options never pile up across visits.
        resolutionDropdown.options = resolutionOptions;
        fullscreenToggle.interactable = true;

        string[] qualityNames = QualitySettings.names;

        List<Dropdown.OptionData> qualityOptions = new List<Dropdown.OptionData>();

        foreach (string qualityName in qualityNames)
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = qualityName;
            qualityOptions.Add(option);
        }

        qualityDropdown.options = qualityOptions;

        List<Dropdown.OptionData> antialiasingOptions = new List<Dropdown.OptionData>();

        // Options follow the enum's declaration order. A dropdown index maps back to the setting
        // by a plain cast here and in Refresh, which holds when the enum values run 0, 1, 2 in
        // that order.
        foreach (string antialiasingName in System.Enum.GetNames(typeof(SaveControl.AntialiasingSetting)))
        {
            Dropdown.OptionData option = new Dropdown.OptionData();
            option.text = antialiasingName;
            antialiasingOptions.Add(option);
        }
        antialiasingDropdown.options = antialiasingOptions;

        musicToggle.interactable = true;
        audioToggle.interactable = true;
        gameTipsToggle.interactable = true;

        // Runs after all three option lists exist, so the dropdown values it sets point into
        // filled lists.
        Refresh();

        // Gamepad focus handling

        TakeGamepadFocus();

        // Gamepad navigation always starts from the resolution dropdown.
        currentButtonNavHelper = resolutionDropdown.gameObject.GetComponentInChildren<ButtonNavigationHelper>();
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            currentUIIndicator.MoveTo(resolutionDropdown.gameObject);
        }
    }

    /// <summary>
    /// Closing here saves the volumes. The callback reopens this screen when the difficulty screen
    /// finishes, which rebuilds the dropdowns.
    /// </summary>
    public void ClickDifficulty()
    {
        Deactivate();
        UIDifficulty.instance.Activate(() => { Activate(); });
    }

    /// <summary>
    /// Copies saved and live settings into the controls. Blur and tips are stored as "disabled"
    /// flags, so their values are inverted. The resolution loop selects the entry whose text
    /// matches the current screen size. If no entry matches, for example a window size missing from
    /// the list, the dropdown keeps its old value.
    /// </summary>
    public void Refresh()
    {
        audioSlider.value = SaveControl.GetAudioVolume();
        musicSlider.value = SaveControl.GetMusicVolume();
        audioToggle.isOn = SaveControl.GetAudioEnabled();
        musicToggle.isOn = SaveControl.GetMusicEnabled();
        blurFXToggle.isOn = !SaveControl.GetCameraBlurDisabled();
        gameTipsToggle.isOn = !SaveControl.instance.GetGameTipsDisabled();
        fullscreenToggle.isOn = Screen.fullScreen;
        qualityDropdown.value = QualitySettings.GetQualityLevel();
        antialiasingDropdown.value = (int)SaveControl.GetAntialiasingSetting();

        string resolutionString = Screen.width.ToString() + "x" + Screen.height.ToString();

        for (int i = 0; i < resolutionDropdown.options.Count; i++)
        {
            if (resolutionDropdown.options[i].text == resolutionString)
            {
                resolutionDropdown.value = i;

                return;
            }
        }
    }

    /// <summary>
    /// Enable flags are saved by their own handlers as they change, but volumes are only written
    /// here. SaveAll then persists everything before gamepad focus is dropped.
    /// </summary>
    public override void Deactivate()
    {
        SaveControl.SetMusicVolume(musicSlider.value);
        SaveControl.SetAudioVolume(audioSlider.value);
        SaveControl.SaveAll();

        fullscreenToggle.interactable = false;
        audioToggle.interactable = false;
        musicToggle.interactable = false;
        gameTipsToggle.interactable = false;

        LoseGamepadFocus();

        base.Deactivate();
    }

    /// <summary>
    /// Hands gamepad input back to the title screen once this screen is closed.
    /// </summary>
    void HandleBack()
    {
        Deactivate();

        TitleScreen.instance.TakeGamepadFocus();
    }

    void HandleSelectLanguage()
    {
        UITransitionTitleLanguageSelectDialog.instance.Activate();
    }

    void HandleDeleteAllData()
    {
        UITransitionTitleDeleteAllDataConfirmation.instance.Activate();
    }


    /// <summary>
    /// Saves the flag, then squares the mute state with the music setting. Audio off with music on
    /// mutes everything and then unmutes the playlist, so music keeps playing. Audio on with music
    /// off unmutes everything and then mutes the playlist. The analytics value is the bool's
    /// string, "True" or "False".
    /// </summary>
    public void AudioEnabled(bool on)
    {
        SaveControl.SetAudioEnabled(on);

        if (on)
        {
            MasterAudio.UnmuteEverything();

            if(!SaveControl.GetMusicEnabled())
            {
                //Certain sounds might not be covered by default Audio Grouping setup
                MasterAudio.MutePlaylist();
            }
        }
        else
        {
            MasterAudio.MuteEverything();

            if (SaveControl.GetMusicEnabled())
            {
                //If music is enabled, ignore the Mute everything option.
                MasterAudio.UnmutePlaylist();
            }
        }

        Dictionary<string, object> eventValuesDict = new Dictionary<string, object>();
        eventValuesDict["on"] = on.ToString();

        Analytics.CustomEvent("titleSetSFX", eventValuesDict);
    }

    /// <summary>
    /// Only the playlist is muted or unmuted here; sound effects are left alone.
    /// </summary>
    public void MusicEnabled(bool on)
    {
        SaveControl.SetMusicEnabled(on);

        if (on)
            MasterAudio.UnmutePlaylist();
        else
            MasterAudio.MutePlaylist();

        Dictionary<string, object> eventValuesDict = new Dictionary<string, object>();
        eventValuesDict["on"] = on.ToString();

        Analytics.CustomEvent("titleSetMusic", eventValuesDict);
    }

    /// <summary>
    /// Changes the volume at once; it is saved only in Deactivate.
    /// </summary>
    public void MusicVolumeChanged(float value)
    {
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
    }

    /// <summary>
    /// Changes the volume at once; it is saved only in Deactivate.
    /// </summary>
    public void AudioVolumeChanged(float value)
    {
        MasterAudio.MasterVolumeLevel = audioSlider.value;
    }

    public void PlayVolumeTestSound()
    {
        // Plays a fixed sound at the slider's level so the player can hear the new volume.
        MasterAudio.PlaySoundAndForget("Button Press Affirmative", audioSlider.value);
    }

    /// <summary>
    /// Reads the option chosen through NewResolutionSelected and parses its "WxH" text. For
    /// example, "1920x1080" splits on 'x' into "1920" and "1080". Fullscreen is taken from the
    /// toggle, so a toggle change only takes effect here. After starting the change it closes this
    /// screen and opens the timed confirmation.
    /// </summary>
    public void SetSelectedResolution()
    {
        Dropdown.OptionData chosenNewResolution = resolutionDropdown.options[currentResolutionIndex];

        Debug.Log(chosenNewResolution.text);
        string resolutionString = chosenNewResolution.text;

        string[] trimmedString = resolutionString.Split('x');

        // Text that does not split into exactly two parts is logged, and the screen stays as it
        // is. int.Parse throws if either part is not a number.
        if (trimmedString.Length == 2)
        {
            int width = int.Parse(trimmedString[0]);
            int height = int.Parse(trimmedString[1]);

            // Captured just before the change so that a revert returns to this exact state.
            previousWidth = Screen.width;
            previousHeight = Screen.height;
            previousWasFullscreen = Screen.fullScreen;

            Debug.Log("setting resolution: " + width + "x" + height);

            StartCoroutine(SetResolutionRoutine(width, height, fullscreenToggle.isOn));

            Deactivate();

            UITitleConfirmResolutionTimedRevert.instance.Activate();
        }
        else
        {
            Debug.LogError("Error setting resolution: " + resolutionString);
        }
    }

    /// <summary>
    /// Keeps the prior index for revert; RefreshShownValue updates the dropdown's caption text.
    /// </summary>
    public void NewResolutionSelected(int newIndex)
    {
        Debug.Log("selected resolution " + newIndex);
        previousResolutionIndex = currentResolutionIndex;
        currentResolutionIndex = newIndex;
        Debug.Log(resolutionDropdown.options[newIndex].text);
        resolutionDropdown.RefreshShownValue();
    }

    public void NewQualitySelected(int newIndex)
    {
        Debug.Log("selected quality " + newIndex);
        // Applied at once; nothing is saved here.
        QualitySettings.SetQualityLevel(newIndex);
    }

    public void NewAntialiasingSelected(int newIndex)
    {
        Debug.Log("selected antialiasing " + (SaveControl.AntialiasingSetting)newIndex);
        SaveControl.SetAntialiasingSetting((SaveControl.AntialiasingSetting)newIndex, true);
    }

    /// <summary>
    /// Only logs; SetSelectedResolution reads the toggle itself.
    /// </summary>
    public void NewFullscreenSelected(bool selected)
    {
        Debug.Log("selected fullscreen: " + selected + " (Press set to use this setting.)");
    }

    /// <summary>
    /// Restores the index and the state captured in Activate or in the last SetSelectedResolution,
    /// using the same coroutine as a forward change.
    /// </summary>
    public void RevertToPreviousResolution()
    {
        currentResolutionIndex = previousResolutionIndex;

        StartCoroutine(SetResolutionRoutine(previousWidth, previousHeight, previousWasFullscreen));
    }

    public void BlurFXToggled(bool selected)
    {
        if (selected)
            SaveControl.EnableCameraBlur();
        else
            SaveControl.DisableCameraBlur();
    }

    /// <summary>
    /// Saves the inverse of the toggle as the "tips disabled" flag.
    /// </summary>
    public void GameTipsToggled()
    {
        if (gameTipsToggle.isOn)
        {
            SaveControl.instance.SetGameTipsDisabled(false, true);
        }  
        else
        {
            SaveControl.instance.SetGameTipsDisabled(true, true);
        }   
    }


    /// <summary>
    /// Screen.SetResolution does not take effect at once. The coroutine waits two end-of-frame
    /// points before resizing the canvas scalers, and it passes them the requested size rather than
    /// Screen.width and Screen.height.
    /// </summary>
    IEnumerator SetResolutionRoutine(int width, int height, bool fullscreen)
    {
        Screen.SetResolution(width, height, fullscreen);

        yield return new WaitForEndOfFrame();
        yield return new WaitForEndOfFrame();

        for (int i = 0; i < uiCanvasScalers.Length; i++)
        {
            uiCanvasScalers[i].UpdateWidth(width, height);
        }
    }


    #region Gamepad

    // OVERRIDE

    public override void TakeGamepadFocus()
    {
        // Each call adds another subscription, so it must be matched by one LoseGamepadFocus call;
        // two calls in a row would make every handler fire twice.
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;

        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
    }

    public override void LoseGamepadFocus()
    {
        // Removing a handler that was never added has no effect on a C# event.
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;

        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }

    /// <summary>
    /// Left and right move a slider when the indicator is locked on one. Otherwise they move the
    /// indicator, if CanMove allows it, to the neighbour on that side. With no neighbour, the
    /// indicator stays put.
    /// </summary>
    private void KeyLeft()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
            return;

        if (currentUIIndicator.IsLockedOnSlider())
        {
            currentUIIndicator.SliderLeft();
            return;
        }

        if (currentUIIndicator.CanMove())
        {
            GameObject leftButton = currentButtonNavHelper.GetButton(Position.CENTRE_LEFT);

            if (leftButton)
            {
                currentButtonNavHelper = leftButton.GetComponent<ButtonNavigationHelper>();
                currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
            }
        }
    }

    private void KeyRight()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
            return;

        if (currentUIIndicator.IsLockedOnSlider())
        {
            currentUIIndicator.SliderRight();
            return;
        }

        if (currentUIIndicator.CanMove())
        {
            GameObject rightButton = currentButtonNavHelper.GetButton(Position.CENTRE_RIGHT);

            if (rightButton)
            {
                currentButtonNavHelper = rightButton.GetComponent<ButtonNavigationHelper>();
                currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
            }
        }
    }

    /// <summary>
    /// Up and down do nothing while the indicator is locked on a dropdown. Unlike left and right,
    /// they do not check CanMove.
    /// </summary>
    private void KeyUp()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
            return;

        if (currentUIIndicator.IsLockedOnDropdown())
            return;

        GameObject leftButton = currentButtonNavHelper.GetButton(Position.TOP_CENTRE);

        if (leftButton)
        {
            currentButtonNavHelper = leftButton.GetComponent<ButtonNavigationHelper>();
            currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    private void KeyDown()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
            return;

        if (currentUIIndicator.IsLockedOnDropdown())
            return;

        GameObject rightButton = currentButtonNavHelper.GetButton(Position.BOTTOM_CENTRE);

        if (rightButton)
        {
            currentButtonNavHelper = rightButton.GetComponent<ButtonNavigationHelper>();
            currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    /// <summary>
    /// Passes the press to whatever element the indicator is on.
    /// </summary>
    private void KeySubmit()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled)
            return;

        currentUIIndicator.Click();
    }

    /// <summary>
    /// Acts the same as HandleBack. Unlike the other keys, it does not check gamepadInputEnabled.
    /// </summary>
    private void KeyCancel()
    {
        // Back

        Deactivate();

        TitleScreen.instance.TakeGamepadFocus();
    }

    #endregion

}
