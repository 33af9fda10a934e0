/*
 * Enemy information panel that opens when the player long-holds, strong-presses or right-clicks an
 * enemy during their own turn. At each turn start the acting player's input tracker gets LongHold
 * attached, and at turn end it is removed again. Activate pauses the game, hides the game HUD and
 * fills the name, race, health, portrait and tip. It also builds one page list, with persistent
 * effects first and temporary immunities after them, and resizes the panel for zero, one or
 * several pages. The next and previous buttons move between pages and refresh the fading effect
 * labels. Deactivate restores the HUD, unpauses the game and re-enables player input. A separate
 * coroutine chain shows and hides a tutorial prompt.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;

using I2.Loc;


public class UIEnemyStatus : UITransition {
    //instance
    static private UIEnemyStatus pInstance;
    /// <summary>
    /// Falls back to a scene search when no enabled instance has registered itself through
    /// OnEnable.
    /// </summary>
    static public UIEnemyStatus instance {
        get {
            if (pInstance) {
                return pInstance;
            }
            pInstance = MonoBehaviour.FindObjectOfType<UIEnemyStatus>();
            return pInstance;
        }
    }

    //remove static ref on disable
    void OnDisable() {
        pInstance = null;
    }
    
    void OnEnable() {
        pInstance = this;
    }


    //settings
    public UIButtonSimpleRaw closeButton;
    /// <summary>
    /// Character currently on display; Deactivate also uses it to trigger that character's vision
    /// display briefly.
    /// </summary>
    CharacterStateControl enemyStateControl;
    public Image enemyIcon;
    public Text enemyName;
    public Text enemyClass;
    public Text enemyHitPointsCurrent;
    public Text enemyHitPointsTotal;
    public RectTransform backgroundImage;
    /// <summary>
    /// Height used when there are two or more pages. The other two heights move the panel down by
    /// half of their difference from this one. For example, with 400 here and 200 for no status,
    /// the panel sits at initialY - 100.
    /// </summary>
    public float backgroundHeightAll;
    public float backgroundHeightStatusSingle;
    public float backgroundHeightNoStatus;
    /// <summary>
    /// Copied from the background's sizeDelta in Awake, so only y is changed later and the width
    /// set in the editor is kept.
    /// </summary>
    Vector2 backgroundHeight;

    //effect label
    public Text effectNameLabel;
    public Text effectDurationLabel;
    public Text pageCountLabel;
    public Text effectFlavourTextLabel;
    public Image effectIcon;
    public Sprite effectEmptySprite;
    /// <summary>
    /// Text and images whose alpha FadeEffectElements animates.
    /// </summary>
    public Text[] effectFadeText;
    public Image[] effectFadeImage;
    /// <summary>
    /// Index over the combined pages. Values 0 to numEffects-1 are effects, and numEffects to
    /// numEffectsAndImmunities-1 are immunities.
    /// </summary>
    int currentEffectIndex;
    const float FADE_DURATION = 0.15f;

    //protips
    public Text proTipText;
    
    //etc
    public UIButtonSimpleTintSwap effectNextButton;
    public UIButtonSimpleTintSwap effectPrevButton;
    List<PersistentTargetedEffect> effects;
    int numEffects;
    int numImmunities;
    /// <summary>
    /// Total page count, recomputed on each Activate.
    /// </summary>
    int numEffectsAndImmunities;

    public GameObject hasEffectsGroup;
    public GameObject hasMultipleEffectsGroup;

    //assign in editor
    public TriggerStandard tutorialGroup;
    

    /// <summary>
    /// When true, LongHold ignores every input.
    /// </summary>
    public bool disabled;

    /// <summary>
    /// Each Activate works out the panel position from this value, not from the current one, so
    /// repeated openings never add up their offsets.
    /// </summary>
    float initialY; //keep track of the initial y position

    //MONOBEHAVIOURS
    protected override void Awake () {
        base.Awake();

        //add ref to events
        MasterControl.instance.turnStartedEvents += CharacterTurnBegins;
        MasterControl.instance.turnCompletedEvents += CharacterTurnEnds;

        effects = new List<PersistentTargetedEffect>();

        effectNextButton.clickEvents += ClickNext;
        effectPrevButton.clickEvents += ClickPrev;

        // Cached here so later resizes can change only the height.
        backgroundHeight = backgroundImage.sizeDelta;
        closeButton.clickEvents += Deactivate;

        // The close button stays hidden and inert until Activate shows it.
        closeButton.gameObject.SetActive(false);
        closeButton.interactable = false;

        initialY = transform.localPosition.y;
    }

    void Start() {
        // The tutorial stays hidden until ShowTutorial turns it on.
        tutorialGroup.gameObject.SetActive(false);
    }

    public override void Deactivate() {
        // The guard means repeated close requests, from the close button or from gamepad submit or
        // cancel, restore the game state only once.
        if (isActivated) {
            closeButton.gameObject.SetActive(false);
            closeButton.interactable = false;

            UITransitionGame.instance.Activate();
            MasterControl.instance.UnPause();
            // playerStateControl is null outside a player's turn, so player input and player info
            // are restored only while a player turn is running.
            if (playerStateControl) {
                playerStateControl.disablePlayerInput = false; //player input
                UITransitionGame.instance.EnablePlayerInfo();
            }
            if (enemyStateControl && enemyStateControl.characterVision) {
                enemyStateControl.characterVision.ActivateThenDeactivate(2.0f);
            }

            base.Deactivate();
            // Removes the submit and cancel handlers that TakeGamepadFocus added.
            LoseGamepadFocus();
        }
    }

    //
    //player's awareness of what to do
    //

    PlayerStateControl playerStateControl;

    void CharacterTurnBegins(CharacterStateControl whichCharacter) {
        // Cleared at each turn start, so during a non-player turn there is no player reference and
        // LongHold does nothing.
        playerStateControl = null;
        if (whichCharacter is PlayerStateControl) {
            playerStateControl = whichCharacter as PlayerStateControl;
            // Removing the handler before adding it keeps exactly one LongHold subscription per
            // event, even when the same player starts several turns.
            playerStateControl.selectionControlRef.inputTrackerRef.MouseHoldEvent -= LongHold;
            playerStateControl.selectionControlRef.inputTrackerRef.MouseHoldEvent += LongHold;

            playerStateControl.selectionControlRef.inputTrackerRef.MouseStrongPressEvent -= LongHold;
            playerStateControl.selectionControlRef.inputTrackerRef.MouseStrongPressEvent += LongHold;

            playerStateControl.selectionControlRef.inputTrackerRef.RightClickEvent -= LongHold;
            playerStateControl.selectionControlRef.inputTrackerRef.RightClickEvent += LongHold;
        }
    }

    /// <summary>
    /// Only the tracked player's tracker is unsubscribed, but the reference is cleared either way.
    /// </summary>
    void CharacterTurnEnds(CharacterStateControl whichCharacter) {
        //remove reference
        if (whichCharacter == playerStateControl) {
            playerStateControl.selectionControlRef.inputTrackerRef.MouseHoldEvent -= LongHold;
            playerStateControl.selectionControlRef.inputTrackerRef.MouseStrongPressEvent -= LongHold;
            playerStateControl.selectionControlRef.inputTrackerRef.RightClickEvent -= LongHold;
        }
        playerStateControl = null;
    }

    void LongHold(GameObject objectClicked, Vector3 mousePosition) {
        //stop long hold inputs when command confirm or other UIs are active
        if (!disabled) {   //command confirm waiting often doesn't remove this callback in time
            // Opens only when no move confirmation is waiting, the game HUD is active and this
            // panel is not already open.
            if (!UIMoveConfirm.instance.IsWaitingForInput() && UITransitionGame.instance.isActivated && !isActivated) {
                if (playerStateControl) {
                    // The clicked object needs a FieldElement that holds a character; any other
                    // object is ignored.
                    FieldElement fe = objectClicked.GetComponent<FieldElement>();
                    if (fe) {
                        Character thisCharacter = fe.GetCharacter();
                        if (thisCharacter != null) {
                            CharacterStateControl newEnemyState = thisCharacter.characterStateControl;

                            // The check excludes only the acting player's own state; every other
                            // character opens the panel.
                            if (newEnemyState != playerStateControl) {      //only if enemy
                                Activate(newEnemyState);
                            }
                        }
                    }
                }
            }
        }
    }

    public void ClickNext() {
        // With zero pages the index is left unchanged and no refresh runs.
        if (numEffectsAndImmunities > 0) {
            currentEffectIndex = Utilities.IntRepeat(++currentEffectIndex, numEffectsAndImmunities);

            StartCoroutine(RefreshTextRoutine(currentEffectIndex));
        }
    }

    public void ClickPrev() {
        if (numEffectsAndImmunities > 0) {
            // Stepping back from the first page goes to the last one. With 3 pages, index 0
            // becomes 2 and index 2 becomes 1.
            currentEffectIndex = (currentEffectIndex - 1 == -1) ? numEffectsAndImmunities - 1 : currentEffectIndex - 1;

            StartCoroutine(RefreshTextRoutine(currentEffectIndex));
        }
    }

    //
    //activation & deactivation
    //

    //do the deed
    public void Activate(CharacterStateControl characterStateControl) {
        // playerStateControl is set by CharacterTurnBegins, and LongHold calls this method only
        // after checking that it is not null.
        playerStateControl.disablePlayerInput = true; //player input
        playerStateControl.selectionControlRef.ClearSelectionIfSafe();
        UITransitionGame.instance.Deactivate();
        MasterControl.instance.Pause();

        // Every opening starts at the first page.
        currentEffectIndex = 0;

        //character info
        enemyStateControl = characterStateControl;
        enemyName.text = enemyStateControl.characterNameForDisplay;
        enemyClass.text = enemyStateControl.characterRaceForDisplay;
        enemyHitPointsCurrent.text = enemyStateControl.currHealth.ToString();
        enemyHitPointsTotal.text = enemyStateControl.currMaxHealth.ToString();

        //class image
        if (enemyClassImage != null)
        {
            // HUMAN, CYBER and OUTSIDER each get their own class sprite; every other race falls
            // through to the obstacle sprite. The whole block is skipped when no class image is
            // assigned.
            if (enemyStateControl.characterRace == CharacterRace.HUMAN)
                enemyClassImage.sprite = humanClassSprite;
            else if (enemyStateControl.characterRace == CharacterRace.CYBER)
                enemyClassImage.sprite = robotClassSprite;
            else if (enemyStateControl.characterRace == CharacterRace.OUTSIDER)
                enemyClassImage.sprite = mutantClassSprite;
            else
                enemyClassImage.sprite = obstacleClassSprite;
        }


        // The portrait image is hidden when the character has no turn portrait.
        if (enemyStateControl.turnPortrait) {
            enemyIcon.gameObject.SetActive(true);
            enemyIcon.sprite = enemyStateControl.turnPortrait;
        }
        else {
            enemyIcon.gameObject.SetActive(false);
        }
        //effect group
        effects = enemyStateControl.persistentStateControl.GetEffectsAsList();
        numEffects = effects.Count;

        numImmunities = 0;
        // A null immunity list counts as zero immunities.
        if (enemyStateControl.persistentStateControl.temporaryImmunity != null) {
            numImmunities = enemyStateControl.persistentStateControl.temporaryImmunity.Count;
        }

        // For example, 2 effects and 1 immunity give 3 pages: pages 0 and 1 are effects, and page
        // 2 is immunity 0.
        numEffectsAndImmunities = numEffects + numImmunities;
        
        //hide or show the relevant effect information, and resize the panel
        if (numEffectsAndImmunities == 0) {
            hasEffectsGroup.SetActive(false);
            hasMultipleEffectsGroup.SetActive(false);

            backgroundHeight.y = backgroundHeightNoStatus;
            backgroundImage.sizeDelta = backgroundHeight;

            Vector3 currPos = transform.localPosition;
            transform.localPosition = new Vector3(currPos.x, initialY - (backgroundHeightAll - backgroundHeightNoStatus)*0.5f, currPos.z);

        }
        else if (numEffectsAndImmunities < 2) {
            hasEffectsGroup.SetActive(true);
            hasMultipleEffectsGroup.SetActive(false);

            backgroundHeight.y = backgroundHeightStatusSingle;
            backgroundImage.sizeDelta = backgroundHeight;

            Vector3 currPos = transform.localPosition;
            transform.localPosition = new Vector3(currPos.x, initialY - (backgroundHeightAll - backgroundHeightStatusSingle) * 0.5f, currPos.z);
        }
        else {
            hasEffectsGroup.SetActive(true);
            hasMultipleEffectsGroup.SetActive(true);

            backgroundHeight.y = backgroundHeightAll;
            backgroundImage.sizeDelta = backgroundHeight;
        
            Vector3 currPos = transform.localPosition;
            // With the full height the panel goes back to its original y with no offset.
            transform.localPosition = new Vector3(currPos.x, initialY, currPos.z);
        }

        if (numEffectsAndImmunities > 0) {
            // With no pages the labels are not refreshed, because the effect group is hidden
            // anyway.
            StartCoroutine(RefreshTextRoutine(currentEffectIndex));
        }

        //display protip
        string tip = enemyStateControl.characterProTip;
        // A null or empty tip is replaced by the localized no-tip text.
        if (string.IsNullOrEmpty(tip))   tip = I2.Loc.ScriptLocalization.EnemyTip.NoTip;
        proTipText.text = tip;

        //close button
        closeButton.gameObject.SetActive(true);
        closeButton.interactable = true;

        //start this UI
        base.Activate();
        // From here, gamepad submit or cancel closes the panel.
        TakeGamepadFocus();

        // Custom Analytics Event
        var enemyEvent = new Dictionary<string, object>();

        // Removes the "(Clone)" suffix that Unity adds to instantiated objects, so every copy of
        // an enemy prefab reports the same name.
        enemyEvent["enemy"] = enemyStateControl.gameObject.name.Replace("(Clone)", "").Trim();

        Analytics.CustomEvent("gameEnemyInfo", enemyEvent);
    }

    /// <summary>
    /// Fills the labels for one page. A coroutine runs synchronously up to its first yield, so
    /// every label is set in the frame it is started, and the single final yield does nothing more.
    /// </summary>
    IEnumerator RefreshTextRoutine(int currentIndex) {
        //enable buttons
        effectNextButton.gameObject.SetActive(true);
        effectPrevButton.gameObject.SetActive(true);

        // With one page the arrows are still shown but cannot be pressed.
        if (numEffectsAndImmunities <= 1) {
            effectNextButton.interactable = false;
            effectPrevButton.interactable = false;
        }
        else {
            effectPrevButton.interactable = true;
            effectNextButton.interactable = true;
        }

        if (currentIndex >= 0 && currentIndex < numEffects) {
            //display a persistent effect
            PersistentTargetedEffect currentEffect = effects[currentIndex];

            // A null entry in the effect list shows the empty state instead.
            if (currentEffect == null) {
                ClearDisplayedText();
            }
            else {
                // Starts the fade out. The fade in is started later in this same frame, so both
                // run at the same time.
                StartCoroutine(FadeEffectElements(1, 0, FADE_DURATION));

                //effect name
                effectNameLabel.text = currentEffect.GetEffectName();

                //flavour text
                effectFlavourTextLabel.text = currentEffect.GetFlavourTextString();

                //durations
                int effectDuration = currentEffect.GetDisplayDuration();
                // A duration of -1 shows no text, 0 or 1 shows the one-round text, and a larger
                // value replaces "#" in the localized text. For example, 3 turns "#" into "3".
                if (effectDuration == -1) {
                    effectDurationLabel.text = "";
                }
                else if (effectDuration <= 1) {
                    effectDurationLabel.text = ScriptLocalization.Effect._1RoundRemaining;
                }
                else {
                    string durationText = ScriptLocalization.Effect.XRoundsRemaining;
                    durationText = durationText.Replace("#", effectDuration.ToString());

                    effectDurationLabel.text = durationText;
                }

                //icons
                effectIcon.sprite = currentEffect.uiIcon;

                // Pages are numbered from 1, so index 1 of three pages reads "2 of 3".
                pageCountLabel.text = (currentIndex + 1).ToString() + " of " + numEffectsAndImmunities.ToString();

                StartCoroutine(FadeEffectElements(0, 1, FADE_DURATION));
            }
        }
        else if(currentIndex >= numEffects && currentIndex < numEffectsAndImmunities) {
            //display an immunity
            int immunityIndex = currentIndex - numEffects;

            // The index is checked against the list's current count, not the count taken in
            // Activate.
            if (immunityIndex >= 0 && immunityIndex < enemyStateControl.persistentStateControl.temporaryImmunity.Count) {
                PersistentStateControl.TemporaryImmunity currentImmunity = enemyStateControl.persistentStateControl.temporaryImmunity[immunityIndex];
                
                StartCoroutine(FadeEffectElements(1, 0, FADE_DURATION));

                //effect name
                effectNameLabel.text = PersistentStateControl.GetTemporaryImmunityName(currentImmunity);

                //immunity flavour text
                effectFlavourTextLabel.text = PersistentStateControl.GetTemporaryImmunityFlavourText(currentImmunity);

                //immunity durations
                int effectDuration = PersistentStateControl.GetTemporaryImmunityDuration(currentImmunity);
                if (effectDuration == -1) {
                    effectDurationLabel.text = "";
                }
                else if (effectDuration <= 1) {
                    effectDurationLabel.text = ScriptLocalization.Effect._1RoundRemaining;
                }
                else {
                    string durationText = ScriptLocalization.Effect.XRoundsRemaining;
                    durationText = durationText.Replace("#", effectDuration.ToString());

                    effectDurationLabel.text = durationText;
                }

                //immunity icons
                effectIcon.sprite = ImmunityIconHelper.instance.getImmunityIcon(currentImmunity.type);

                pageCountLabel.text = (currentIndex + 1).ToString() + " of " + numEffectsAndImmunities.ToString();
                
                StartCoroutine(FadeEffectElements(0, 1, FADE_DURATION));
            }
            else {
                ClearDisplayedText();
            }
        }
        else {
            // Any index outside both ranges shows the empty state.
            ClearDisplayedText();
        }

        yield return null;
    }

    //clear whatever's being displayed
    void ClearDisplayedText() {
        //effect name
        effectNameLabel.text = ScriptLocalization.Effect.NoStatusEffects;

        //effect flavour text
        effectFlavourTextLabel.text = "";

        //effect durations
        effectDurationLabel.text = "";

        //icons
        effectIcon.sprite = effectEmptySprite;

        pageCountLabel.text = "- of -";
    }

    /// <summary>
    /// Unscaled time keeps the fade independent of Time.timeScale. Because t is clamped to 1, the
    /// last frame sets alpha exactly to alphaTo. With an interval of 0.15, alpha is halfway at
    /// 0.075 seconds.
    /// </summary>
    IEnumerator FadeEffectElements(float alphaFrom, float alphaTo, float interval) {
        float timer = 0;

        while (timer < interval) {
            timer += Time.unscaledDeltaTime;

            float t = Mathf.Clamp01(timer / interval);

            //tint text
            for (int i = 0; i < effectFadeText.Length; i++) {
                Color currColor = effectFadeText[i].color;
                currColor.a = Mathf.Lerp(alphaFrom, alphaTo, t);

                effectFadeText[i].color = currColor;
            }
            for (int i = 0; i < effectFadeImage.Length; i++) {
                Color currColor = effectFadeImage[i].color;
                currColor.a = Mathf.Lerp(alphaFrom, alphaTo, t);

                effectFadeImage[i].color = currColor;
            }

            yield return null;
        }
    }

    //show the tutorial
    public void ShowTutorial() {
        StartCoroutine(ShowTutorialRoutine(false));
    }

    /// <summary>
    /// Unless it is being reactivated, waits for a player turn with the HUD active, then keeps the
    /// prompt up until an exit condition is met. ShowTutorial and ReactivateTutorial both pass
    /// false here.
    /// </summary>
    IEnumerator ShowTutorialRoutine(bool isBeingReactivated) {
        tutorialGroup.gameObject.SetActive(true);
        tutorialGroup.Activate();

        if (!isBeingReactivated) {
            //wait for player turn
            while (!(MasterControl.instance.currCharacter is PlayerStateControl)) {
                yield return null;
            }
            //wait for environment HUD show
            while (!UITransitionGame.instance.isActivated) {
                yield return null;
            }
        }

        // Read after the waits, so it is the player whose turn is running.
        PlayerStateControl player = MasterControl.instance.currCharacter as PlayerStateControl;

        tutorialGroup.delay = 0.2f;

        bool doStayOnScreen = true;
        // Checked once per frame. When the HUD is hidden or the camera is zoomed,
        // ReactivateTutorial is started so the prompt comes back later. The other exits (a
        // non-player turn, any death, this panel opening, or fewer than 2 actions left) end the
        // prompt for good.
        while (doStayOnScreen) {
            if (!(MasterControl.instance.currCharacter is PlayerStateControl)) {
                doStayOnScreen = false;
            }
            else if (MasterControl.instance.charactersKilled.Count > 0) {   //any character died
                doStayOnScreen = false;
            }
            else if (isActivated) {
                doStayOnScreen = false;
            }
            else if (!UITransitionGame.instance.isActivated) {   //if this panel isn't active anymore, hide the tutorial
                doStayOnScreen = false;
                StartCoroutine(ReactivateTutorial());
            }
            else if (CameraControl.instance && CameraControl.instance.isZoomed) {  //camera is zoomed
                doStayOnScreen = false;
                StartCoroutine(ReactivateTutorial());
            }
            else if (player.numActionsRemainThisTurn < 2) {
                doStayOnScreen = false;
            }
            yield return null;
        }

        tutorialGroup.Deactivate();
    }

    /// <summary>
    /// Waits for the HUD to return and the zoom to end, then restarts the routine, which again
    /// waits for a player turn.
    /// </summary>
    IEnumerator ReactivateTutorial() {
        //wait till HUD is active again
        while (!UITransitionGame.instance.isActivated) {
            yield return null;
        }
        //wait till zoom is done
        while (CameraControl.instance.isZoomed) {
            yield return null;
        }
        StartCoroutine(ShowTutorialRoutine(false));
    }

    //
    //gamepad handling
    //

    public override void TakeGamepadFocus() {
        // Removing the handlers first means repeated focus calls never add them twice.
        LoseGamepadFocus();

        //any key to close
        GamepadInputManagerMap.instance.submitEvent += AnyKeyClose;
        GamepadInputManagerMap.instance.cancelEvent += AnyKeyClose;
    }

    public override void LoseGamepadFocus() {
        GamepadInputManagerMap.instance.submitEvent -= AnyKeyClose;
        GamepadInputManagerMap.instance.cancelEvent -= AnyKeyClose;
    }

    /// <summary>
    /// Bound to both submit and cancel, so either one closes the panel.
    /// </summary>
    void AnyKeyClose() {
        Deactivate();
    }



    //class iconography
    public Image enemyClassImage;
    public Sprite humanClassSprite;
    public Sprite robotClassSprite;
    public Sprite mutantClassSprite;
    public Sprite obstacleClassSprite;
}
