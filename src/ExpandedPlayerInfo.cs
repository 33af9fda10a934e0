/*
 * Shows an expandable panel with the active player's stats. Expand pauses the game through
 * MasterControl and fills the name, class and four stat texts. A coroutine then grows the
 * background's height over 0.2 unscaled seconds, and only after that activates the weapon and
 * status sub-transitions. While the panel is expanded and the inherited currentState is State.On,
 * a left mouse release in Update calls Contract. Contract stops any running expand, unpauses at
 * once, deactivates the sub-transitions, then shrinks the background over 0.1 seconds and shows
 * the tab arrow again.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class ExpandedPlayerInfo : UITransition
{
    /// <summary>
    /// Cached scene instance: instance fills it lazily and OnDisable clears it, so a disabled
    /// object is not returned from the cache.
    /// </summary>
    private static ExpandedPlayerInfo pInstance;
    public Image background;
    public Sprite defaultStatusIcon;
    public UITransitionFadeGroup fadeInTransition;
    public UITransitionStatus statusTransition;
    public UITransitionWeapon weaponTransition;
    public Text playerName;
    public Text classText;
    public Text currentLevelText;
    public Text strengthText;
    public Text agilityText;
    public Text vitalityText;
    public Text willText;
    public Color colPenalty;
    public Color colBonus;
    public Color colNormal;
    /// <summary>
    /// Both durations divide Time.unscaledDeltaTime, so at 60 fps expanding advances about 1/60/0.2
    /// ≈ 0.083 per frame and ends in about 12 frames.
    /// </summary>
    private const float ExpandingTime = 0.2f;
    private const float ContractTime = 0.1f;
    private const string NormalState = "Normal";
    private const string NoDuraction = "-";
    private const string NoneEffect = "None";
    /// <summary>
    /// Captured in Start from the editor layout; the end size keeps that width and swaps the height
    /// for expandedBackgroundHeight.
    /// </summary>
    private Vector2 backgroundStartSize;
    private Vector2 backgroundEndSize;
    private PlayerStateControl playerControl;
    private UITransitionGame gameTransition;
    public Action expandEvents;
    public float minimisedBackgroundHeight = 1.336f;
    public float expandedBackgroundHeight = 9f;
    /// <summary>
    /// Set true at the start of Expand and false at the start of Contract; ExpandButtonClicked
    /// reads it to refuse a second Expand while open.
    /// </summary>
    private bool isExpanded = false;

    public static ExpandedPlayerInfo instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<ExpandedPlayerInfo>();
            }
            return pInstance;
        }
    }

    private void OnDisable()
    {
        pInstance = null;
    }

    public Image tabArrow;

    void Start()
    {
        // Start must run before Expand, because ExpandRoutine lerps from these sizes and calls
        // gameTransition.
        backgroundStartSize = background.rectTransform.sizeDelta;
        backgroundEndSize = new Vector2(backgroundStartSize.x, expandedBackgroundHeight);
        gameTransition = FindObjectOfType<UITransitionGame>();
        isExpanded = false;
    }

    protected void Update()
    {
        // Close when the player clicks.
        if (isExpanded == true)
        {
            // We'll also only check when it's fully open.
            if (currentState == State.On)
            {
                // Both checks must pass, so clicks while the panel is still growing are ignored
                // and only a release while fully on closes it.
                if (Input.GetMouseButtonUp(0))
                {
                    Contract();
                }
            }
        }
    }

    public void Expand(PlayerStateControl playerControl)
    {
        tabArrow.enabled = false;
        isExpanded = true;
        // The animation loops step with Time.unscaledDeltaTime, which Time.timeScale does not
        // affect, so they advance regardless of what Pause does.
        MasterControl.instance.Pause();
        if (expandEvents != null)
        {
            expandEvents();
        }

        // Must be stored before SetPlayerData and ExpandRoutine, which both read it.
        this.playerControl = playerControl;
        SetPlayerData();
        StartCoroutine(ExpandRoutine());
    }

    private IEnumerator ExpandRoutine()
    {
        gameTransition.ExpandedUiOpened();
        Activate();

        float animatingTime = 0f;
        while (animatingTime < 1f)
        {
            // Clamp01 makes the last step land exactly on 1, so the final frame sets the full end
            // size and the loop exits.
            animatingTime = Mathf.Clamp01(animatingTime + Time.unscaledDeltaTime / ExpandingTime);
            background.rectTransform.sizeDelta = Vector2.Lerp(backgroundStartSize, backgroundEndSize, animatingTime);
            yield return null;
        }

        // Reached only if the grow loop finishes; a Contract before then stops this routine and
        // the sub-panels are never activated.
        weaponTransition.Activate(playerControl);
        statusTransition.Activate(playerControl);
    }

    private void SetPlayerData()
    {
        playerName.text = playerControl.characterNameForDisplay;
        classText.text = playerControl.playerClassName;
        strengthText.text = playerControl.GetStrength().ToString();
        agilityText.text = playerControl.GetAgility().ToString();
        vitalityText.text = playerControl.GetVitality().ToString();
        willText.text = playerControl.GetWillpower().ToString();

        // Each stat uses the same rule against its base value: below shows colPenalty, above shows
        // colBonus, equal shows colNormal; for example, strength 8 with baseSTR 10 shows the
        // penalty colour.
        if (playerControl.GetStrength() < playerControl.baseSTR)
        {
            strengthText.color = colPenalty;
        }
        else if (playerControl.GetStrength() > playerControl.baseSTR)
        {
            strengthText.color = colBonus;
        }
        else
        {
            strengthText.color = colNormal;
        }

        if (playerControl.GetAgility() < playerControl.baseAGL)
        {
            agilityText.color = colPenalty;
        }
        else if (playerControl.GetAgility() > playerControl.baseAGL)
        {
            agilityText.color = colBonus;
        }
        else
        {
            agilityText.color = colNormal;
        }

        if (playerControl.GetVitality() < playerControl.baseVIT)
        {
            vitalityText.color = colPenalty;
        }
        else if (playerControl.GetVitality() > playerControl.baseVIT)
        {
            vitalityText.color = colBonus;
        }
        else
        {
            vitalityText.color = colNormal;
        }

        if (playerControl.GetWillpower() < playerControl.baseWILL)
        {
            willText.color = colPenalty;
        }
        else if (playerControl.GetWillpower() > playerControl.baseWILL)
        {
            willText.color = colBonus;
        }
        else
        {
            willText.color = colNormal;
        }
    }


    public void Contract()
    {
        isExpanded = false;
        // Cancels a still-running ExpandRoutine, or an earlier ContractRoutine, so that two loops
        // do not write sizeDelta at once.
        StopAllCoroutines();
        StartCoroutine(ContractRoutine());
    }

    private IEnumerator ContractRoutine()
    {
        // Teardown and unpause happen right away, so the game resumes while the background is
        // still shrinking.
        Deactivate();
        MasterControl.instance.UnPause();
        gameTransition.ExpandedUiClosed();

        statusTransition.Deactivate();
        weaponTransition.Deactivate();
        yield return StartCoroutine(Utilities.WaitForRealSeconds(0.05f));

        float animatingTime = 0f;
        while (animatingTime < 1f)
        {
            animatingTime = Mathf.Clamp01(animatingTime + Time.unscaledDeltaTime / ContractTime);
            // Always starts from the full end size, so a background stopped partway through
            // expanding jumps to full height and then shrinks.
            background.rectTransform.sizeDelta = Vector2.Lerp(backgroundEndSize, backgroundStartSize, animatingTime);
            yield return null;
        }
        tabArrow.enabled = true;
    }

    public void SpecialInfoTapped(UISpecialPower uiSpecialPower)
    {
    }

    public void ExpandButtonClicked(PlayerStateControl activePlayer)
    {
        if (isExpanded == false) {
            Expand(activePlayer);
        }
    }
}
