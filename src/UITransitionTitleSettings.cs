/*
 * Settings panel that loads the saved audio, music, widescreen, frame-rate, blur and game-tip
 * preferences into its controls when opened, and writes the two volume sliders back to storage
 * when closed. The public toggle and slider handlers apply each change at once through
 * RCPlayerPrefs, SaveControl, ForceCameraRatio or MasterAudio volume and mute calls. Buttons open
 * the language dialog, the delete-all-data confirmation, the privacy policy page in a browser, or
 * the difficulty screen, which reopens this panel when done.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UITransitionTitleSettings : UITransition
{
    //--singleton stuff
    static private UITransitionTitleSettings pInstance;
    static public UITransitionTitleSettings instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionTitleSettings>();
            }
            return pInstance;
        }
    }

    public Slider audioSlider;
    public Slider musicSlider;
    public Toggle wideScreenToggle;
    public Toggle frameRateToggle;
    public Toggle blurFXToggle;
    public Toggle gameTipsToggle;
    

    public UIButtonSimple SelectLanguageButton;
    public UIButtonSimple DeleteAllDataButton;
    public UIButtonSimple PrivacyPolicyButton;
    public UIButtonSimple difficultyButton;
    public UIButtonSimple BackButton;

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        SelectLanguageButton.clickEvents += HandleSelectLanguage;
        DeleteAllDataButton.clickEvents += HandleDeleteSaveData;
        PrivacyPolicyButton.clickEvents += HandlePrivacyPolicy;
        BackButton.clickEvents += HandleBack;
        difficultyButton.clickEvents += HandleDifficultyClicked;
    }

    internal override void Activate()
    {
        audioSlider.value = SaveControl.GetAudioVolume();
        musicSlider.value = SaveControl.GetMusicVolume();
        // The toggle is hidden at an aspect ratio of 1.77 or more: 1920×1080 gives 1.78 and hides
        // it, while 1280×1024 gives 1.25 and shows it with its saved state.
        if(Mathf.Abs((float)Screen.width / (float)Screen.height) >= 1.77f)
        {
            wideScreenToggle.gameObject.SetActive(false);
        }
        else
        {
            wideScreenToggle.gameObject.SetActive(true);
            wideScreenToggle.isOn = RCPlayerPrefs.GetInt(ForceCameraRatio.saveKey, 0) == 1;
        }
        // The frame-rate toggle on means 30 fps; with nothing saved, the default of 60 leaves it
        // off.
        frameRateToggle.isOn = RCPlayerPrefs.GetInt("FRAMERATE", 60) == 30;
        // The blur and game-tip toggles show the inverse of the stored disabled flags.
        blurFXToggle.isOn = !SaveControl.GetCameraBlurDisabled();
        gameTipsToggle.isOn = !SaveControl.instance.GetGameTipsDisabled();

        base.Activate();
    }
    public void WideScreenToggled(bool value)
    {
        int isEnabled = value ? 1 : 0;
        // The choice is written to disk at once and then applied to the camera.
        RCPlayerPrefs.SetInt(ForceCameraRatio.saveKey, isEnabled);
        RCPlayerPrefs.Save();
        if(value == true)
        {
            ForceCameraRatio.instance.Activate();
        }
        else
        {
            ForceCameraRatio.instance.Deactivate();
        }
    }
    public void FrameRateToggled(bool value)
    {
        int framerate = value ? 30 : 60;
        Debug.Log("set new framerate: " + framerate);
        RCPlayerPrefs.SetInt("FRAMERATE", framerate);
        // Applied immediately and stored under the same "FRAMERATE" key that Activate reads.
        Application.targetFrameRate = framerate;
    }
    public void BlurFXToggled(bool value)
    {
        if (value == true)
        {
            SaveControl.EnableCameraBlur();
        }
        else
        {
            SaveControl.DisableCameraBlur();
        }
    }

    public override void Deactivate()
    {
        //Save audio settings
        SaveControl.SetMusicVolume(musicSlider.value);
        SaveControl.SetAudioVolume(audioSlider.value);
        // Volumes are only saved here, on close; while the panel is open the sliders change
        // MasterAudio levels but not the stored values.
        SaveControl.SaveAll();

        base.Deactivate();
    }

    private void HandleBack()
    {
        Deactivate();
    }

    private void HandleSelectLanguage()
    {
        UITransitionTitleLanguageSelectDialog.instance.Activate();
    }

    private void HandleDeleteSaveData()
    {
        UITransitionTitleDeleteAllDataConfirmation.instance.Activate();

        Analytics.CustomEvent("titleDeleteAllData");
    }

    private void HandleDifficultyClicked()
    {
        // Closing first saves the current volumes; the callback passed to the difficulty screen
        // reopens this panel, which reloads every control from storage.
        Deactivate();
        UIDifficulty.instance.Activate(() => this.Activate());
    }

    private void HandlePrivacyPolicy()
    {
        Application.OpenURL("https://www.game-site.example/privacy-policy/");
    }


    public void AudioEnabled(bool on)
    {
        SaveControl.SetAudioEnabled(on);
        // Turning sound effects on unmutes everything, then mutes the playlist again if music is
        // off; turning them off mutes everything, then unmutes the playlist if music is on, so
        // music always follows its own setting.
        if (on == true)
        {
            MasterAudio.UnmuteEverything();
            if(SaveControl.GetMusicEnabled() == false)
            {
                MasterAudio.MutePlaylist();
            }
        }
        else
        {
            MasterAudio.MuteEverything();
            if(SaveControl.GetMusicEnabled() == true)
            {
                MasterAudio.UnmutePlaylist();
            }
        }
        //Analytics
        Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
        // The flag is sent as the string "True" or "False".
        analyticsParams["on"] = on.ToString();
        Analytics.CustomEvent("titleSetSFX", analyticsParams);
    }

    public void GameTipsToggled(bool value)
    {
        if (value == true)
        {
            SaveControl.instance.SetGameTipsDisabled(false);
        }
        else
        {
            SaveControl.instance.SetGameTipsDisabled(true);
        }
    }

    public void MusicEnabled(bool on)
    {
        SaveControl.SetMusicEnabled(on);
        if (on == true)
        {
            MasterAudio.UnmutePlaylist();
        }
        else
        {
            MasterAudio.MutePlaylist();
        }
        //Analytics
        Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
        analyticsParams["on"] = on.ToString();
        Analytics.CustomEvent("titleSetMusic", analyticsParams);
    }

    public void MusicVolumeChanged(float value)
    {
        // Reads the slider's current value, not the passed argument.
        MasterAudio.PlaylistMasterVolume = musicSlider.value;
    }

    public void AudioVolumeChanged(float value)
    {
        MasterAudio.MasterVolumeLevel = audioSlider.value;
    }

    public void PlayVolumeTestSound()
    {
        // Plays a button sound once at the slider's volume, so the new level can be heard.
        MasterAudio.PlaySoundAndForget("Button Press Affirmative", audioSlider.value);
    }
}
