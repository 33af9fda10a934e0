/*
 * Shows a menu of replayable story movies: the prologue button is always offered, and each other
 * button only once SaveControl records its cutscene as played. Clicking a button, by mouse or by
 * gamepad submit, sets the scene to return to afterwards, allows skipping, hands the movie name to
 * the level-load transition, closes this panel and sends an analytics event. While active, the
 * panel holds the gamepad up, down, submit and cancel events. It moves a hover highlight along
 * each button's navigation links and scrolls the list until the highlighted button lies inside the
 * visibility rectangle. Deactivating gives gamepad focus back to the title screen.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UITransitionTitleMoviePlayer : UITransition
{
    //--singleton stuff
    static private UITransitionTitleMoviePlayer pInstance;
    /// <summary>
    /// Lazily looks up the instance in the scene and caches it; OnDisable clears the cache, so the
    /// next access searches the scene again.
    /// </summary>
    static public UITransitionTitleMoviePlayer instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionTitleMoviePlayer>();
            }
            return pInstance;
        }
    }

    public UIButtonSimple PrologueButton;
    public string PrologueScene;
    public UIButtonSimple RoseIntroButton;
    public string RoseIntroScene;
    public UIButtonSimple WolfIntroButton;
    public string WolfIntroScene;
    public UIButtonSimple DocIntroButton;
    public string docIntroScene;
    public UIButtonSimple BeaconButton;
    public string beaconScene;
    public UIButtonSimple FreezerButton;
    public string freezerBurnScene;
    public UIButtonSimple CoreExplosionButton;
    public string coreExplosionScene;
    public UIButtonSimple DepartureButton;
    public string departureScene;
    public UIButtonSimple RevolutionButton;
    public string revolutionScene;
    public UIButtonSimple RevelationButton;
    public string revelationScene;
    public UIButtonSimple EndgameButton;
    public string endgameScene;
    public UIButtonSimple JusticeButton;
    public string justiceScene;
    public bool debugAll;

    public UIButtonSimple BackButton;

    public RectTransform visCheckRect;
    public ScrollRect scroller;

    Transform buttonRoot;
    /// <summary>
    /// Button that holds the hover highlight; gamepad navigation and submit start from it, and
    /// every Activate resets it to the prologue button.
    /// </summary>
    UIButtonSimple currentButton;
    /// <summary>
    /// True while ScrollTillVisibleRoutine runs, so only one scrolling coroutine drives the
    /// ScrollRect at a time.
    /// </summary>
    bool currentlyScrolling;

    /// <summary>
    /// Change in the normalized vertical scroll position per second, so at full speed the whole
    /// list is crossed in a fifth of a second.
    /// </summary>
    const float gamepadScrollSpeed = 5f;

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        buttonRoot = PrologueButton.transform.parent;

        // Each lambda reads its scene field when clicked, not when subscribed, so changing a field
        // later changes which movie loads.
        PrologueButton.clickEvents += () => { HandleLoadMovie(PrologueScene); };
        RoseIntroButton.clickEvents += () => { HandleLoadMovie(RoseIntroScene); };
        WolfIntroButton.clickEvents += () => { HandleLoadMovie(WolfIntroScene); };
        DocIntroButton.clickEvents += () => { HandleLoadMovie(docIntroScene); };
        BeaconButton.clickEvents += () => { HandleLoadMovie(beaconScene); };
        FreezerButton.clickEvents += () => { HandleLoadMovie(freezerBurnScene); };
        CoreExplosionButton.clickEvents += () => { HandleLoadMovie(coreExplosionScene); };
        DepartureButton.clickEvents += () => { HandleLoadMovie(departureScene); };
        RevolutionButton.clickEvents += () => { HandleLoadMovie(revolutionScene); };
        RevelationButton.clickEvents += () => { HandleLoadMovie(revelationScene); };
        EndgameButton.clickEvents += () => { HandleLoadMovie(endgameScene); };
        JusticeButton.clickEvents += () => { HandleLoadMovie(justiceScene); };

        BackButton.clickEvents += HandleBack;
    }

    internal override void Activate()
    {
        var control = SaveControl.instance;

        // Visibility is recomputed on every opening, so cutscenes played since the last opening
        // show up; the prologue needs no check.
        PrologueButton.gameObject.SetActive(true);
        currentButton = PrologueButton;

        if (control.GetHasPlayedCutscene(RoseIntroScene))
        {
            RoseIntroButton.gameObject.SetActive(true);
        }
        else
        {
            RoseIntroButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(WolfIntroScene))
        {
            WolfIntroButton.gameObject.SetActive(true);
        }
        else
        {
            WolfIntroButton.gameObject.SetActive(false);
        }

        if(control.GetHasPlayedCutscene(docIntroScene))
        {
            DocIntroButton.gameObject.SetActive(true);
        }
        else
        {
            DocIntroButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(beaconScene))
        {
            BeaconButton.gameObject.SetActive(true);
        }
        else
        {
            BeaconButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(freezerBurnScene))
        {
            FreezerButton.gameObject.SetActive(true);
        }
        else
        {
            FreezerButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(coreExplosionScene))
        {
            CoreExplosionButton.gameObject.SetActive(true);
        }
        else
        {
            CoreExplosionButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(departureScene))
        {
            DepartureButton.gameObject.SetActive(true);
        }
        else
        {
            DepartureButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(revolutionScene))
        {
            RevolutionButton.gameObject.SetActive(true);
        }
        else
        {
            RevolutionButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(revelationScene))
        {
            RevelationButton.gameObject.SetActive(true);
        }
        else
        {
            RevelationButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(endgameScene))
        {
            EndgameButton.gameObject.SetActive(true);
        }
        else
        {
            EndgameButton.gameObject.SetActive(false);
        }

        if (control.GetHasPlayedCutscene(justiceScene))
        {
            JusticeButton.gameObject.SetActive(true);
        }
        else
        {
            JusticeButton.gameObject.SetActive(false);
        }

        base.Activate();

        // Gamepad handlers are subscribed either way; the first highlight on the prologue button
        // is only drawn when gamepad input is enabled.
        this.TakeGamepadFocus();
        if (GamepadInputManagerMap.instance.gamepadInputEnabled)
        {
            GamepadSelectButton(currentButton);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();

        this.LoseGamepadFocus();
        // Focus returns to the title screen whether the panel closed through Back, cancel or
        // starting a movie.
        TitleScreen.instance.TakeGamepadFocus();
    }

    private void HandleLoadMovie(string movieName)
    {
        // After the movie, a full build returns to the "Start" scene and a demo build to its
        // configured start scene.
        if(SessionSettings.instance.demoBuild == false)
        {
            SessionSettings.instance.sceneToLoadAfterMovie = "Start";
        }
        else
        {
            SessionSettings.instance.sceneToLoadAfterMovie = SessionSettings.instance.demoBuildStartScene;
        }
        
        SessionSettings.instance.showSkipInMovie = true;
        // The level load starts before this panel closes and gives focus to the title screen; the
        // analytics event is sent last with the same movie name.
        UITransitionLevelLoad.instance.Activate(movieName);
        Deactivate();
        RecordAnalytics(movieName);
    }

    private void HandleBack()
    {
        Deactivate();
    }

    private void RecordAnalytics(string sceneName)
    {
        Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
        analyticsParams["movie"] = sceneName;
        Analytics.CustomEvent("titleMovie", analyticsParams);
    }

    #region Gamepad Methods
    public override void TakeGamepadFocus()
    {
        // Removing the handlers first keeps a repeated call from subscribing them twice, which
        // would move the highlight two steps per press.
        this.LoseGamepadFocus();

        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
    }

    private void KeyUp()
    {
        // Moves the highlight to the button linked as up in the current button's
        // ButtonNavigationHelper; nothing happens if there is no helper, no link, or no
        // UIButtonSimple on the link. KeyDown does the same with the down link.
        if(currentButton)
        {
            var navHelper = currentButton.GetComponent<ButtonNavigationHelper>();
            if(navHelper && navHelper.up)
            {
                var up = navHelper.up.GetComponent<UIButtonSimple>();
                if(up)
                {
                    GamepadSelectButton(up);
                }
            }
        }
    }

    private void KeyDown()
    {
        if(currentButton)
        {
            var navHelper = currentButton.GetComponent<ButtonNavigationHelper>();
            if (navHelper && navHelper.down)
            {
                var down = navHelper.down.GetComponent<UIButtonSimple>();
                if (down)
                {
                    GamepadSelectButton(down);
                }
            }
        }
    }

    private void KeySubmit()
    {
        // Submit runs the same handlers a mouse click would, so on a movie button it starts that
        // movie.
        if (currentButton && currentButton.clickEvents != null)
        {
            currentButton.clickEvents();
        }
    }

    private void KeyCancel()
    {
        HandleBack();
    }
    #endregion

    // Gamepad Handlers
    void GamepadSelectButton(UIButtonSimple button)
    {
        // Only one button is hovered at a time: the old one is unhovered before the new one is
        // stored and hovered.
        if(currentButton)
        {
            currentButton.Hover(false);
        }

        currentButton = button;
        currentButton.Hover(true);

        if (!Utilities.IsObjectInRect(currentButton.gameObject, visCheckRect))
        {
            // While a scroll is running it keeps heading for its first target; a newly selected
            // off-screen button is only scrolled to if it is selected again after that scroll
            // ends.
            if(!currentlyScrolling)
            {
                StartCoroutine(ScrollTillVisibleRoutine(currentButton.gameObject, visCheckRect, scroller));
            }
        }
    }

    IEnumerator ScrollTillVisibleRoutine(GameObject obj, RectTransform rectMask, ScrollRect scrollRect)
    {
        currentlyScrolling = true;
        float scrollSpeed = gamepadScrollSpeed;
        float scrollDirection;
        // The target's world y compared with the mask's y picks the direction: a target below the
        // mask lowers verticalNormalizedPosition, where 0 is the bottom of the content, and one
        // above raises it.
        if(obj.transform.position.y < rectMask.transform.position.y)
        {
            scrollDirection = -1f;
        }
        else
        {
            scrollDirection = 1f;
        }
        int iterationCount = 0;
        // Stops once the object is inside the mask or after 100 frames, so a target that never
        // becomes visible cannot keep the loop running.
        while(!Utilities.IsObjectInRect(obj.gameObject, rectMask) && iterationCount < 100)
        {
            iterationCount++;

            // At 60 frames per second each step is 5 × 0.0167 ≈ 0.083, so going from 1 to 0.5
            // takes about 6 frames; clamping holds the position between 0 and 1 at either end of
            // the list.
            scrollRect.verticalNormalizedPosition = Mathf.Clamp01(scrollRect.verticalNormalizedPosition + (scrollDirection * scrollSpeed * Time.deltaTime));
            //wait till next frame
            yield return new WaitForEndOfFrame();
        }

        currentlyScrolling = false;
    }
}
