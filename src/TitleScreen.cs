/*
 * Drives the title screen. On load it picks a chapter from the save, swaps in that chapter's
 * backdrop prefab and title text, and shows either the mobile or the PC/Mac button set. Every
 * start button and the gamepad submit event go to HandleBegin. On mobile that leads straight into
 * ResumeGame; on PC/Mac it fades the title out, then shows the PC/Mac menu or the profile picker.
 * ResumeGame uses save flags to choose which chapter to continue and whether a cutscene plays
 * first, then hands a scene name to UITransitionLevelLoad. Gamepad up/down/submit handlers are
 * subscribed only while the PC/Mac menu has focus, and they move currentUIIndicator between
 * ButtonNavigationHelper neighbours.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

/// <summary>
/// New title screen for Episode 2!
/// </summary>
public class TitleScreen : MonoBehaviour
{
    /// <summary>
    /// Cached instance, filled lazily by the getter and cleared in OnDisable, so after this screen
    /// is disabled the next getter call searches the scene again instead of returning the old
    /// object.
    /// </summary>
    private static TitleScreen pInstance = null;
    public static TitleScreen instance
    {
        get
        {
            if (pInstance == null)
            {
                // The scene search runs only while the cache is null; if no TitleScreen exists the
                // getter returns null and searches again on the next call.
                pInstance = FindObjectOfType<TitleScreen>();
            }
            return pInstance;
        }
    }

    [Header("Enable this setting for any mobile platforms with restrictions on external links etc. like Hatch")]
    public bool socialRestricted = false;

    [Space(10)]
    public UIButtonSimpleRaw[] startButtons;
    /// <summary>
    /// Parent for the instantiated backdrop; the new backdrop is moved to first sibling so it draws
    /// behind the other children.
    /// </summary>
    public Transform backdropRoot;

    [Space(10)]
    [Header("Mobile Buttons")]
    public UIButtonSimple infoButton;
    public UIButtonSimple settingsButton;
    public UIButtonSimple cloudButton;
    public UIButtonSimple movieButton;
    public UIButtonSimple ratingButton;
    public UIButtonSimple achievementsButton;
    public UIButtonSimple twitterButton;
    public UIButtonSimple facebookButton;
    public UIButtonSimple arButton;
    public UIButtonSimple googlePlayLoginButton;
    public UIButtonSimple offscreenAndroidExitButton;
    public UIButtonSimple previewButton;
    public UIButtonSimple recapButton;
    public UIButtonSimple retailDemoInfoButton;
    public UIButtonSimple cheatButton;
    public UIButtonSimple paxDemoButton;

    [Space(10)]
    [Header("PCMac Buttons")]
    public UIButtonSimple pcNewGameButton;  // Start
    public UIButtonSimple pcProfileButton;
    public UIButtonSimple pcSettingsButton;
    public UIButtonSimple pcMoviesButton;
    public UIButtonSimple pcCreditsButton;  // Info
    public UIButtonSimple pcPreviewButton;
    public UIButtonSimple pcRecapButton;
    public UIButtonSimple pcExitButton;
    /// <summary>
    /// Optional; if it is unassigned the exit button does nothing.
    /// </summary>
    public UITransition quitConfirmTransition;

    [Space(10)]
    public string creditsScene;
    public string previewScene;
    public string recapScene;

    public UITransition  slideTransition;
    public CanvasGroup  titleGroup;

    public CanvasGroup  mobileButtonGroup;
    public CanvasGroup  pcMacButtonGroup;
    /// <summary>
    /// Animates the PC/Mac menu in and out; the group's interactable and raycast flags are set by
    /// hand alongside each call.
    /// </summary>
    public UITransition  pcMacButtonTransition;

    public GameObject textCh1;
    public GameObject textCh2;
    public GameObject textCh3;
    public GameObject textCh4;
    public Text betaText;

    public CurrentUIIndicator currentUIIndicator;

    /// <summary>
    /// Button the gamepad highlight sits on. It is reset to the new-game button each time focus is
    /// taken, then replaced by a neighbour on each up/down press.
    /// </summary>
    private ButtonNavigationHelper currentButtonNavHelper;

    private bool mIsAppLeft;
    /// <summary>
    /// Lets HandleBeginPCMac start the fade-and-show coroutine only once, even if several start
    /// buttons or the submit event fire.
    /// </summary>
    private bool isAlreadyBeginning = false;

    /// <summary>
    /// Backdrop now under backdropRoot. LoadBackdropForChapter compares its chapter to skip a
    /// reload, and destroys it before creating a replacement.
    /// </summary>
    private StartSceneBackdrop currentBackdrop = null;

    private void OnDisable()
    {
        pInstance = null;
    }

    private void Awake()
    {
        mIsAppLeft = false;
        // Picks up a backdrop already placed in the scene, so Start can skip instantiating one
        // when it already matches the chosen chapter.
        currentBackdrop = gameObject.GetComponentInChildren<StartSceneBackdrop>();

        for (int i = 0, max = startButtons.Length; i < max; i++)
        {
            startButtons[i].clickEvents += HandleBegin;
        }
        // HandleBegin removes this subscription after the first begin, so a gamepad submit starts
        // the game only once; later submits reach KeySubmit after the PC/Mac menu takes focus.
        GamepadInputManagerMap.instance.submitEvent += HandleBegin;

        // Mobile
        infoButton.clickEvents += HandleInfo;
        // The info, settings, achievements, rating, social and cheat buttons are subscribed
        // without null checks, so each must be assigned on every platform.
        settingsButton.clickEvents += HandleSettings;
        if (cloudButton)
        {
            cloudButton.clickEvents += HandleiCloud;
        }

        if (movieButton)
        {
            movieButton.clickEvents += HandleMoviePlayer;
        }
        achievementsButton.clickEvents += HandleAchievements;
        ratingButton.clickEvents += HandleRating;
        twitterButton.clickEvents += HandleTwitter;
        facebookButton.clickEvents += HandleFacebook;
        cheatButton.clickEvents += HandleCheat;

        if (arButton)
        {
            arButton.clickEvents += HandleAR;
        }

        // PCMac
        if (pcProfileButton)
        {
            pcProfileButton.clickEvents += ShowPlayerProfiles;
        }

        if (pcNewGameButton)
        {
            pcNewGameButton.clickEvents += ResumeGame;
        }

        if (pcCreditsButton)
        {
            // Shares HandleInfo with the mobile info button, so both load creditsScene.
            pcCreditsButton.clickEvents += HandleInfo;
        }

        if (pcSettingsButton)
        {
            pcSettingsButton.clickEvents += HandlePCSettings;
        }
    
        if (pcExitButton)
        {
            pcExitButton.clickEvents += HandleQuit;
        }

        if (pcMoviesButton)
        {
            pcMoviesButton.clickEvents += HandleMoviePlayer;
        }

       if(pcRecapButton)
        {
            pcRecapButton.clickEvents += ShowRecap;
        }

        if (recapButton)
        {
            recapButton.clickEvents += ShowRecap;
        }

        if(previewButton)
        {
            previewButton.clickEvents += HandlePreview;
        }

       if(pcPreviewButton)
        {
            pcPreviewButton.clickEvents += HandlePreview;
        }

        if (retailDemoInfoButton)
        {
            retailDemoInfoButton.clickEvents += HandleRetailDemoInfoButton;
        }

        if (paxDemoButton)
        {
            paxDemoButton.clickEvents += HandlePaxDemo;

            // The demo flag follows whether the button is active in the hierarchy at Awake. That
            // flag later makes ResumeGame skip the chapter cutscenes and makes HandleInfo return
            // to the demo start scene.
            if(paxDemoButton.gameObject.activeInHierarchy)
            {
                //sony pax demo debug
                Debug.Log("Pax Demo session setting enabled");
                SessionSettings.instance.demoBuild = true;
            }
            else
            {
                SessionSettings.instance.demoBuild = false;
            }
        }

        if (googlePlayLoginButton)
        {
            googlePlayLoginButton.clickEvents += HandleLogin;
        }

    }

    // Use this for initialization
    void Start()
    {
        // Forces English localization every time the title screen starts, whatever was set before.
        I2.Loc.LocalizationManager.CurrentLanguage = "English";

        Chapter startChapter;
        // Mobile uses the furthest unlocked chapter. Other platforms use the stored start-scene
        // chapter, which LoadBackdropForChapter writes back, so the desktop backdrop carries over
        // between sessions.
        if (PlatformUtility.isMobilePlatform)
        {
            startChapter = SaveControl.instance.GetFurthestChapterUnlocked();
        }
        else
        {
            startChapter = SaveControl.GetStartSceneChapter();
        }
        LoadBackdropForChapter(startChapter);
        ShowTitleTextForChapter(startChapter);

        if (slideTransition != null)
        {
            slideTransition.Activate();
        }

        // These four are used without null checks, so they must be assigned. StartMobile or
        // ShowPCMacButtons later re-enables the preview and recap buttons for the active platform
        // from save flags.
        previewButton.gameObject.SetActive(false);        // Default to hidden
        pcPreviewButton.gameObject.SetActive(false);      // Default to hidden
        pcRecapButton.gameObject.SetActive(false);
        recapButton.gameObject.SetActive(false);

        if(retailDemoInfoButton)
        {
            retailDemoInfoButton.gameObject.SetActive(false);  // Always hidden
        }

        if (PlatformUtility.isMobilePlatform)
        {
            StartMobile();
        }
        else
        {
            StartPCMac();
        }

        if (betaText)
        {
            betaText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Each title object is active only when its chapter matches, so exactly one shows for
    /// Chapter1–4 and none for any other chapter value.
    /// </summary>
    private void ShowTitleTextForChapter(Chapter chapter)
    {
        textCh1.gameObject.SetActive(chapter == Chapter.Chapter1);
        textCh2.gameObject.SetActive(chapter == Chapter.Chapter2);
        textCh3.gameObject.SetActive(chapter == Chapter.Chapter3);
        textCh4.gameObject.SetActive(chapter == Chapter.Chapter4);
    }

    /// <summary>
    /// Stores the chapter as the start-scene chapter first, so it is saved even when the backdrop
    /// stays. Example: asking for Chapter3 while a Chapter3 backdrop is present saves and returns;
    /// with a Chapter1 backdrop present, that one is destroyed and the Episode3 prefab is loaded
    /// from Resources.
    /// </summary>
    public void LoadBackdropForChapter(Chapter chapter)
    {
        SaveControl.SetStartSceneChapter(chapter);

        if (currentBackdrop != null && chapter == currentBackdrop.chapter)
        {
            return;     // No change, skip
        }

        string resourcePath = "";
        if (chapter == Chapter.Chapter1)
        {
            resourcePath = "Prefabs/StartSceneBackdrops/Episode1";
        }
        else if (chapter == Chapter.Chapter2)
        {
            resourcePath = "Prefabs/StartSceneBackdrops/Episode2";
        }
        else if (chapter == Chapter.Chapter3)
        {
            resourcePath = "Prefabs/StartSceneBackdrops/Episode3";
        }
        else if (chapter == Chapter.Chapter4)
        {
            resourcePath = "Prefabs/StartSceneBackdrops/Episode4";
        }
        else
        {
            // Chapter values outside 1–4, such as AR or the demo chapters, fall back to the
            // Episode1 backdrop.
            resourcePath = "Prefabs/StartSceneBackdrops/Episode1";
        }

        // The old backdrop is destroyed before the load is tried, so a missing resource leaves no
        // backdrop and currentBackdrop stays null.
        if (currentBackdrop != null)
        {
            Destroy(currentBackdrop.gameObject);
            currentBackdrop = null;
        }

        GameObject backdropPrefab = Resources.Load(resourcePath) as GameObject;
        if (backdropPrefab != null)
        {
            GameObject go = Object.Instantiate(backdropPrefab, backdropRoot) as GameObject;
            // The prefab must carry StartSceneBackdrop on its root object, because the next line
            // uses that component directly.
            currentBackdrop = go.GetComponent<StartSceneBackdrop>();
            currentBackdrop.transform.SetAsFirstSibling();
        }
        else
        {
            Debug.LogError("Loading backdrop, couldn't find resource at : " + resourcePath);
        }
    }

    public void ShowPlayerProfiles()
    {
        // Removing the PC/Mac menu also drops the gamepad subscriptions before the profile panel
        // opens.
        HidePCMacButtons();
        UIPlayerProfile.instance.Activate(true, 0.5f);
    }

    /// <summary>
    /// Fills in default character stats first. If no difficulty has been chosen yet, it opens the
    /// difficulty picker and continues only from that callback, after saving the choice; otherwise
    /// it continues at once.
    /// </summary>
    public void ResumeGame()
    {
        Debug.Log("Resume Game");
        SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();

        if (!SaveControl.instance.GetPlayerHasSelectedDifficulty())
        {
            UIDifficulty.instance.Activate(I2.Loc.ScriptLocalization.Start_Settings.SelectDifficultyTitle, () =>
            {
                SaveControl.instance.SetPlayerHasSelectedDifficulty(true);
                SaveControl.instance.Save();

                ResumeGame_ActivateNextScene();
            });
        }
        else
        {
            ResumeGame_ActivateNextScene();
        }
    }

    /// <summary>
    /// Checks chapters newest first, so a save that fits several branches continues at the highest
    /// one. Example: Chapter2 story completed and Chapter3 available leads to Chapter3, even though
    /// Chapter1 is also completed. When Chapter1 is completed but no later branch matches, the
    /// method returns without loading a scene.
    /// </summary>
    private void ResumeGame_ActivateNextScene()
    {
        if (SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter3) && SaveControl.instance.GetChapterAvailable(Chapter.Chapter4))
        {
            SessionSettings.instance.currentChapter = Chapter.Chapter4;
            UITransitionLevelLoad.instance.Activate("Map");
        }
        else if (SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter2) && SaveControl.instance.GetChapterAvailable(Chapter.Chapter3))
        {

            SessionSettings.instance.currentChapter = Chapter.Chapter3;

            // Seven's stats are reset to defaults only on the first entry into Episode 3; the flag
            // stops later resumes from resetting them again.
            if(!SaveControl.instance.GetHasResetSevenForEpisode3())
            {
                SaveControl.instance.SetupDefaultCharacterStats(PlayerType.Seven, true);
                SaveControl.instance.SetHasResetSevenForEpisode3(true);
            }

            string ep3Cutscene = "CutScene-Ch3-1-FreezerBurn";

            // Non-demo, play the following cutscene
            if (!SaveControl.instance.GetHasPlayedCutscene(ep3Cutscene) && (SessionSettings.instance.demoBuild == false))
            {
                UITransitionLevelLoad.instance.Activate(ep3Cutscene);
            }
            else // Skip cutscenes
            {
                UITransitionLevelLoad.instance.Activate("Map");
            }
        }
        else if (SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1) && SaveControl.instance.GetChapterAvailable(Chapter.Chapter2))
        {
            SessionSettings.instance.currentChapter = Chapter.Chapter2;

            string ep2Cutscene = "CutScene-Ch2-1-DocIntro";
            // Have we played the movie?
            if (!SaveControl.instance.GetHasShownChapter2Prologue())
            {
                SaveControl.instance.SetHasPlayedCutscene(ep2Cutscene, false);

                // Setup Doc's healthy stats until we unlock his exo
                SaveControl.instance.SetupDefaultCharacterStats(PlayerType.Doc, true);
                SaveControl.instance.SetHasResetDocForEpisode2(true);

                if (SessionSettings.instance.demoBuild == false)
                {
                    UITransitionLevelLoad.instance.Activate("CutScene-Ch2-0-WorldMap");
                }
            }
            else
            {
                // Non-demo, play the following cutscene
                if (!SaveControl.instance.GetHasPlayedCutscene(ep2Cutscene))
                {
                    // Tells the cutscene scene where to go when it ends.
                    SessionSettings.instance.sceneToLoadAfterMovie = "Map";
                    UITransitionLevelLoad.instance.Activate(ep2Cutscene);
                }
                else // Skip cutscenes
                {
                    UITransitionLevelLoad.instance.Activate("Map");
                }

            }
        }
        else if (!SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1))
        {
            SessionSettings.instance.currentChapter = Chapter.Chapter1;

            string prologueCutscene = "CutScene-Ch1-Prologue";
            string ep1Cutscene = "CutScene-Ch1-1-RoseIntro";

            // Movie check
            if (!SaveControl.instance.GetHasPlayedCutscene(ep1Cutscene) && (SessionSettings.instance.demoBuild == false))
            {
                // If the prologue is already recorded, RoseIntro loads directly. If the prologue
                // just played after the splash, that session flag is consumed and the prologue is
                // recorded before RoseIntro loads. Otherwise the prologue plays and chains into
                // RoseIntro through sceneToLoadAfterMovie.
                if (SaveControl.instance.GetHasPlayedCutscene(prologueCutscene))
                {
                    UITransitionLevelLoad.instance.Activate(ep1Cutscene);
                }
                else
                {
                    if (SessionSettings.instance.playedPrologueAfterSplash == true)
                    {
                        SessionSettings.instance.playedPrologueAfterSplash = false;
                        SaveControl.instance.SetHasPlayedCutscene(prologueCutscene, true);
                        UITransitionLevelLoad.instance.Activate(ep1Cutscene);
                    }
                    else
                    {
                        SessionSettings.instance.sceneToLoadAfterMovie = ep1Cutscene;
                        UITransitionLevelLoad.instance.Activate(prologueCutscene);
                    }
                }
            }
            else // Go straight to next scene
            {
                // Reached when RoseIntro has been played or this is a demo build.
                UITransitionLevelLoad.instance.Activate("Map");
            }
        }
    }

    /// <summary>
    /// Preview and recap visibility come from save flags. The Google Play login button is hidden,
    /// and the AR button follows session AR support.
    /// </summary>
    private void StartMobile()
    {
        // Show it if we need to -- these are used for ios retail demo
        // Reusing ios retail demo buttons for ar demo buttons also
        previewButton.gameObject.SetActive(SaveControl.instance.GetShouldShowPreviewButton());
        recapButton.gameObject.SetActive(SaveControl.instance.GetShouldShowRecapCh3Button());

        mobileButtonGroup.alpha = 1;
        mobileButtonGroup.interactable = true;
        mobileButtonGroup.blocksRaycasts = true;

        pcMacButtonGroup.alpha = 0;
        pcMacButtonGroup.interactable = false;
        pcMacButtonGroup.blocksRaycasts = false;

        if (googlePlayLoginButton)
        {
            googlePlayLoginButton.gameObject.SetActive(false);
        }

        if(arButton)
        {
            arButton.gameObject.SetActive(SessionSettings.instance.isARSupported);
        }
    }

    /// <summary>
    /// Shows the PC/Mac menu at full alpha but non-interactive and not blocking raycasts; it takes
    /// input only once HandleBeginPCMacRoutine calls ShowPCMacButtons.
    /// </summary>
    private void StartPCMac()
    {
        mobileButtonGroup.alpha = 0;
        mobileButtonGroup.interactable = false;
        mobileButtonGroup.blocksRaycasts = false;

        pcMacButtonGroup.alpha = 1;
        pcMacButtonGroup.interactable = false;
        pcMacButtonGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Shared by every start button and the gamepad submit. After the first call the submit
    /// subscription is removed, but start buttons can still call it, which is why the PC/Mac path
    /// keeps its own once-only guard.
    /// </summary>
    private void HandleBegin()
    {
        if (PlatformUtility.isMobilePlatform)
        {
            HandleBeginMobile();
        }
        else
        {
            HandleBeginPCMac();
        }
        GamepadInputManagerMap.instance.submitEvent -= HandleBegin;
    }

    private void HandleBeginMobile()
    {
        ResumeGame();
    }

    /// <summary>
    /// Disables every start button first, then starts the routine only on the first call.
    /// </summary>
    private void HandleBeginPCMac()
    {
        for (int i = 0, max = startButtons.Length; i < max; i++)
        {
            startButtons[i].interactable = false;
        }

        if (isAlreadyBeginning == false)
        {
            isAlreadyBeginning = true;
            StartCoroutine(HandleBeginPCMacRoutine());
        }
    }

    /// <summary>
    /// Fades the title out over 0.33 s, then waits 0.75 s. After that it shows the PC/Mac menu if a
    /// profile is already selected, or opens the profile picker. The trailing waits gate nothing
    /// else.
    /// </summary>
    IEnumerator HandleBeginPCMacRoutine()
    {
        HideTitleGroup();
        yield return new WaitForSeconds(0.75f);

        if (SessionSettings.instance.playerProfileIsSelected)
        {
            ShowPCMacButtons();
        }
        else
        {
            UIPlayerProfile.instance.Activate(false, 0);
        }

        yield return new WaitForSeconds(5f);
        yield return null;
    }

    /// <summary>
    /// After the credits scene ends, play returns to the title ("Start") or, in a demo build, to
    /// the demo start scene.
    /// </summary>
    private void HandleInfo()
    {
        if (!SessionSettings.instance.demoBuild)
        {
            SessionSettings.instance.sceneToLoadAfterMovie = "Start";
        }
        else //We're in the demo start with castle
        {
            SessionSettings.instance.sceneToLoadAfterMovie = SessionSettings.instance.demoBuildStartScene;
        }
        UITransitionLevelLoad.instance.Activate(creditsScene);
        Analytics.CustomEvent("titleCredits");
    }


    /// <summary>
    /// Returns to the title afterwards and records a "titlePreview" analytics event with the
    /// preview scene name.
    /// </summary>
    private void HandlePreview()
    {
        SessionSettings.instance.sceneToLoadAfterMovie = "Start";
        UITransitionLevelLoad.instance.Activate(previewScene);
        var values = new Dictionary<string, object>
        {
          { "movie", previewScene }
        };
        Analytics.CustomEvent("titlePreview", values );
    }

    private void HandleRetailDemoInfoButton()
    {
        Debug.Log("Retail demo button only works on iOS currently.");
    }

    private void HandleSettings()
    {
        UITransitionTitleSettings.instance.Activate();
    }

    private void HandlePCSettings()
    {
        // Drops gamepad subscriptions before settings open, so up/down presses don't move the
        // title highlight behind the settings panel.
        LoseGamepadFocus();
        UITransitionPCMacSettings.instance.Activate();
    }

    private void HandleiCloud()
    {
        Debug.Log("Handle iCloud button");
    }

    private void HandleMoviePlayer()
    {
        LoseGamepadFocus();
        UITransitionTitleMoviePlayer.instance.Activate();
    }

    private void HandleAchievements()
    {
        
    }

    private void ConnectToGooglePlay()
    {
        
    }

    private void HandleRating()
    {
        UITransitionTitleRating.instance.Activate();
    }

    private void ClickRateAndroid()
    {
       
    }
    
    /// <summary>
    /// Logs a warning and ignores the click when AR is unsupported, and does nothing while a level
    /// load is running. Otherwise it selects the AR chapter, clears the demo flag and loads Map.
    /// </summary>
    private void HandleAR()
    {
        if (!SessionSettings.instance.isARSupported)
        {
            Debug.LogWarning("Clicked AR Button, but AR is not supported.");
            return;
        }

        if (!UITransitionLevelLoad.instance.isLoadingLevel)
        {
            SessionSettings.instance.currentChapter = Chapter.AR;
            SessionSettings.instance.demoBuild = false;

            UITransitionLevelLoad.instance.Activate("Map");
        }
    }

    /// <summary>
    /// Does nothing while a level load is running. Otherwise it plays RoseIntro first, chaining to
    /// Map, unless that cutscene was already played, in which case it goes straight to Map.
    /// </summary>
    private void HandleiOSRetailDemo()
    {
        if (!UITransitionLevelLoad.instance.isLoadingLevel)
        {
            string cutsceneName = "CutScene-Ch1-1-RoseIntro";
            string sceneName = "Map";
            SessionSettings.instance.currentChapter = Chapter.iOSRetailDemo;
            SessionSettings.instance.demoBuild = false;

            if (!SaveControl.instance.GetHasPlayedCutscene(cutsceneName))
            {
                SessionSettings.instance.sceneToLoadAfterMovie = sceneName;
                UITransitionLevelLoad.instance.Activate(cutsceneName);
            }
            else
            {
                UITransitionLevelLoad.instance.Activate(sceneName);
            }
        }
    }

    private void HandleTwitter()
    {
        // Opens an external social page through Application.OpenURL from a coroutine that ends at
        // once.
        StartCoroutine(OpenTwitterCoroutine());
    }

    private void HandleFacebook()
    {
        StartCoroutine(OpenFacebookCoroutine());
    }

    private void HandleCheat()
    {
        UITransitionTitleCheats.instance.Activate();
    }

    /// <summary>
    /// Enters the Episode 3 preview demo chapter and sets the demo flag, unless a level is already
    /// loading.
    /// </summary>
    private void HandlePaxDemo()
    {
        if (!UITransitionLevelLoad.instance.isLoadingLevel)
        {
            SessionSettings.instance.currentChapter = Chapter.DemoEp3Preview;
            SessionSettings.instance.demoBuild = true;
            UITransitionLevelLoad.instance.Activate("Map");
        }
    }
    
    private void HandleQuit()
    {
        if(quitConfirmTransition)
        {
            quitConfirmTransition.Activate();
        }
    }

    /// <summary>
    /// True only when Chapter2 is both unlocked and available.
    /// </summary>
    private bool HasUnlockedMultipleChapters()
    {
        if (SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2) && SaveControl.instance.GetChapterAvailable(Chapter.Chapter2))
        {
            return true;
        }
        return false;
    }

    private void HandleLogin()
    {
        Debug.Log("click Login");
    }

    void OnApplicationPause(bool inIsPause)
    {
        mIsAppLeft = true;
    }

    public void ShowTitleGroup()
    {
        StartCoroutine(FadeTitleGroupTo(1, 0.33f));
    }

    public void HideTitleGroup()
    {
        StartCoroutine(FadeTitleGroupTo(0, 0.33f));
    }

    /// <summary>
    /// Lerps from the alpha held when the fade starts, so a fade begun mid-way blends from the
    /// current value. Example: hiding from 1 over 0.33 s at 60 fps lowers alpha by about 0.05 per
    /// frame.
    /// </summary>
    IEnumerator FadeTitleGroupTo(float newAlpha, float interval)
    {
        float originalAlpha = titleGroup.alpha;
        float timer = 0;
        while (timer < interval)
        {
            timer += Time.deltaTime;

            // The clamp lands the last step exactly on newAlpha even when the final deltaTime
            // overshoots the interval.
            float percentage = Mathf.Clamp01(timer / interval);
            float currentAlpha = Mathf.Lerp(originalAlpha, newAlpha, percentage);
            titleGroup.alpha = currentAlpha;
            yield return null;
        }

        yield return null;
    }

    /// <summary>
    /// Refreshes button visibility from save flags before the menu animates in. With gamepad input
    /// enabled the highlight starts on the new-game button, matching where TakeGamepadFocus sets
    /// currentButtonNavHelper.
    /// </summary>
    public void ShowPCMacButtons()
    {
        pcPreviewButton.gameObject.SetActive(SaveControl.instance.GetShouldShowPreviewButton());  // Show it if we need to
        pcRecapButton.gameObject.SetActive(SaveControl.instance.GetShouldShowRecapCh3Button());

        pcMacButtonTransition.Activate();
        pcMacButtonGroup.interactable = true;
        pcMacButtonGroup.blocksRaycasts = true;
        TakeGamepadFocus();
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            currentUIIndicator.MoveTo(pcNewGameButton.gameObject);
        }
    }

    /// <summary>
    /// Turns off input on the group and drops gamepad subscriptions, so navigation keys do nothing
    /// while the menu is hidden.
    /// </summary>
    public void HidePCMacButtons()
    {
        pcMacButtonTransition.Deactivate();
        pcMacButtonGroup.interactable = false;
        pcMacButtonGroup.blocksRaycasts = false;
        LoseGamepadFocus();
    }

    public void ShowRecap()
    {
        // After the recap scene, play returns to the title.
        SessionSettings.instance.sceneToLoadAfterMovie = "Start";
        UITransitionLevelLoad.instance.Activate(recapScene);
    }

    IEnumerator OpenFacebookCoroutine()
    {
        Application.OpenURL("https://www.facebook.com/ExampleStudioGames");
        yield break;
    }

    IEnumerator OpenTwitterCoroutine()
    {
        Application.OpenURL("http://www.twitter.com/example_studio");
        yield break;
    }

    /// <summary>
    /// Removing before adding keeps each handler subscribed once, however often focus is taken;
    /// navigation always restarts on the new-game button.
    /// </summary>
    public void TakeGamepadFocus()
    {
        if (GamepadInputManagerMap.instance != null)
        {
            GamepadInputManagerMap.instance.upEvent -= KeyUp;
            GamepadInputManagerMap.instance.downEvent -= KeyDown;
            GamepadInputManagerMap.instance.submitEvent -= KeySubmit;

            GamepadInputManagerMap.instance.upEvent += KeyUp;
            GamepadInputManagerMap.instance.downEvent += KeyDown;
            GamepadInputManagerMap.instance.submitEvent += KeySubmit;

            currentButtonNavHelper = pcNewGameButton.GetComponentInChildren<ButtonNavigationHelper>();
        }
    }


    public void LoseGamepadFocus()
    {
        if (GamepadInputManagerMap.instance != null)
        {
            GamepadInputManagerMap.instance.upEvent -= KeyUp;
            GamepadInputManagerMap.instance.downEvent -= KeyDown;
            GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        }
    }

    /// <summary>
    /// Moves to the button above if the current helper has one; at the top edge nothing changes.
    /// </summary>
    void KeyUp()
    {
        Debug.Log("up");
        GameObject top = currentButtonNavHelper.GetButton(Position.TOP_CENTRE);
        if (top)
        {
            currentButtonNavHelper = top.GetComponent<ButtonNavigationHelper>();
            currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    /// <summary>
    /// Moves to the button below if there is one; at the bottom edge nothing changes.
    /// </summary>
    void KeyDown()
    {
        Debug.Log("down");
        GameObject bottom = currentButtonNavHelper.GetButton(Position.BOTTOM_CENTRE);
        if (bottom)
        {
            currentButtonNavHelper = bottom.GetComponent<ButtonNavigationHelper>();
            currentUIIndicator.MoveTo(currentButtonNavHelper.gameObject);
        }
    }

    /// <summary>
    /// Clicks whichever button the highlight is on.
    /// </summary>
    void KeySubmit()
    {
        currentUIIndicator.Click();
    }
}
