/*
 * Runs a pop-up, shown while the game is paused, that pages through the current character's
 * persistent effects and then its temporary immunities. Activate pauses the game, takes the effect
 * list and both counts from the character's persistent state, and draws the first page. Next and
 * previous wrap one index over the combined count, and a coroutine draws each page, filling the
 * labels and fading them. Deactivate unpauses and hands control back to the game UI.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;

// this UI Transition file controls the status effects pop-up window you can access from selecting any character with an active status effect and clicking their effect icons
// It enables navigation through all actives effects and imunities, showing details on duration, type, description, and appearance.
public class UITransitionPlayerStatusEffects : UITransition
{
    private static UITransitionPlayerStatusEffects pInstance = null;
    /// <summary>
    /// Found on first access and cached. OnEnable sets it directly and OnDisable clears it, so it
    /// follows the enabled instance.
    /// </summary>
    public static UITransitionPlayerStatusEffects instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionPlayerStatusEffects>();
            }

            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    void OnEnable()
    {
        pInstance = this;
    }

    public Text effectNameLabel;
	public Text effectDurationLabel;
	public Text pageCountLabel;
	public Text effectFlavourTextLabel;
	public Image effectIcon;

	public UIButtonSimpleRaw closeButton;
	public UIButtonSimpleTintSwap nextButton;
	public UIButtonSimpleTintSwap prevButton;

	public GameObject singleEffectGroup;
	public GameObject multipleEffectsGroup;
	public GameObject effectGroup;

	// The number of the effect we're currently looking at
	private int currentEffectIndex;
	// The button presses left and right cycle on this value

	private List<PersistentTargetedEffect> effects;
	/// <summary>
	/// Taken at Activate together with the list. Indices below this read from effects, and higher
	/// ones read from the immunity list.
	/// </summary>
	private int numEffects;

	/// <summary>
	/// Zero when the character's immunity list is null.
	/// </summary>
	private int numImmunities;
	/// <summary>
	/// Total page count, used for wrapping the index and for the "of" label.
	/// </summary>
	private int numEffectsAndImmunities;
	private PlayerStateControl currentPlayer;

    /// <summary>
    /// Hooks the three buttons and starts with close hidden and disabled; Activate and Deactivate
    /// toggle close along with the panel.
    /// </summary>
    protected override void Awake()
    {
        base.Awake();

        nextButton.clickEvents += ClickNext;
        prevButton.clickEvents += ClickPrev;
        closeButton.clickEvents += ClickExit;

        closeButton.gameObject.SetActive(false);
        closeButton.interactable = false;
    }

	/// <summary>
	/// Blanks the labels and icon and disables paging. Activate calls it before drawing any page.
	/// </summary>
	void ClearAll()
	{
		effectNameLabel.text = "";
		effectDurationLabel.text = "";
		pageCountLabel.text = "";
        effectFlavourTextLabel.text = "";
		effectIcon.sprite = emptySprite;

        nextButton.interactable = false;
        prevButton.interactable = false;
    }

	/// <summary>
	/// Pauses the game and resets to page one. Only when the current character is a
	/// PlayerStateControl does it clear that character's selection, load the effects and counts,
	/// choose a layout, draw the first page (the empty page if both counts are zero) and log
	/// gameStatusInfo. For any other character the panel stays cleared.
	/// </summary>
	internal override void Activate()
	{
        closeButton.gameObject.SetActive(true);
        closeButton.interactable = true;
        base.Activate();

        MasterControl.instance.Pause();

        currentEffectIndex = 0;

		ClearAll();

		currentPlayer = null;

		if (MasterControl.instance.currCharacter != null && ((MasterControl.instance.currCharacter as PlayerStateControl) != null)) 
		{
			currentPlayer = MasterControl.instance.currCharacter as PlayerStateControl;
			currentPlayer.selectionControlRef.ClearSelectionIfSafe ();

			// Pull the effects into their own lists so we can maintain the order in which they're presented
			effects = currentPlayer.persistentStateControl.GetEffectsAsList ();
			numEffects = currentPlayer.persistentStateControl.PersistentEffectCount ();

			numImmunities = 0;
			if (currentPlayer.persistentStateControl.temporaryImmunity != null)
				numImmunities = currentPlayer.persistentStateControl.temporaryImmunity.Count;

			numEffectsAndImmunities = numEffects + numImmunities;

			// If we only have 1, don't show these buttons
			if (numEffectsAndImmunities < 2) {
				multipleEffectsGroup.SetActive (false);
				singleEffectGroup.SetActive (true);
			} else {
				multipleEffectsGroup.SetActive (true);
				singleEffectGroup.SetActive (false);
			}


			// Assign the first one
			if (numEffectsAndImmunities == 0)
				Populate (-1);
			else
				Populate (0);

            Dictionary<string, object> e = new Dictionary<string, object>();
            e["player"] = currentPlayer.playerType.ToString();
            Analytics.CustomEvent("gameStatusInfo", e);
        }
	}

	public override void Deactivate()
	{
        closeButton.gameObject.SetActive(false);
        closeButton.interactable = false;
        base.Deactivate();
        // Unpauses first, then reactivates the game UI and re-enables its player info.
        MasterControl.instance.UnPause();
        UITransitionGame.instance.Activate();
        UITransitionGame.instance.EnablePlayerInfo();
    }

	public void ClickExit()
	{
        Deactivate();
	}

	public void ClickNext()
	{
		// Moves forward through Utilities.IntRepeat over the combined count.
		currentEffectIndex = Utilities.IntRepeat(currentEffectIndex + 1, numEffectsAndImmunities);
		Populate (currentEffectIndex);
	}

	public void ClickPrev()
	{
		// Going back from 0 wraps to the last page: with 3 pages, 0 becomes 2.
		currentEffectIndex = (currentEffectIndex - 1 == -1) ? numEffectsAndImmunities - 1 : currentEffectIndex - 1;
		Populate (currentEffectIndex);
	}

	void Populate(int currIndex)
	{
		// Each call starts a new drawing coroutine.
		StartCoroutine (RefreshTextRoutine (currIndex));
	}

    /// <summary>
    /// Text and images whose alpha FadeElements animates.
    /// </summary>
    public Text[] fadeText;
    public Image[] fadeImage;

    /// <summary>
    /// Moves the alpha of every listed element from alphaFrom to alphaTo over interval seconds. It
    /// uses unscaled time, so it runs while the game is paused. Example: 0.15 s at 60 fps reaches
    /// the target in about 9 frames.
    /// </summary>
    IEnumerator FadeElements(float alphaFrom, float alphaTo, float interval)
    {
        float timer = 0;

        while(timer < interval)
        {
            timer += Time.unscaledDeltaTime;

            float alpha = Mathf.Clamp01(timer / interval);

            for(int i = 0; i < fadeText.Length; i++)
            {
                Color t = fadeText[i].color;
                t.a = Mathf.Lerp(alphaFrom, alphaTo, alpha);
                fadeText[i].color = t;
            }

            for (int i = 0; i < fadeImage.Length; i++)
            {
                Color t = fadeImage[i].color;
                t.a = Mathf.Lerp(alphaFrom, alphaTo, alpha);
                fadeImage[i].color = t;
            }

            yield return null;
        }    
    }

    /// <summary>
    /// Negative indices draw the empty page, indices below numEffects draw an effect, and indices
    /// up to the total draw an immunity. A duration of -1 leaves the label blank, 1 or less uses
    /// the single-round text, and larger values replace "#" in the rounds text.
    /// </summary>
    IEnumerator RefreshTextRoutine(int currIndex)
	{
		CheckButtons ();

		if (currIndex < 0) {
			ClearDisplayedText ();
		}
		// Display a persistent_targeted_effect
		else if (currIndex >= 0 && currIndex < numEffects) 
		{
			PersistentTargetedEffect toDisplay = effects[currIndex];
			StartCoroutine(FadeElements(1.0f, 0.0f, 0.15f));
            
			effectNameLabel.text = toDisplay.GetEffectName ();
            effectFlavourTextLabel.text = toDisplay.GetFlavourTextString();

			int durationToDisplay = toDisplay.GetDisplayDuration ();
			if(durationToDisplay == -1)
			{
				effectDurationLabel.text = "";
			}
			else if(durationToDisplay <= 1)
			{
				effectDurationLabel.text = I2.Loc.ScriptLocalization.Effect._1RoundRemaining;
			}
			else
			{
				string dur = I2.Loc.ScriptLocalization.Effect.XRoundsRemaining;
				dur = dur.Replace("#", durationToDisplay.ToString());
				effectDurationLabel.text = dur;
			}

			effectIcon.sprite = toDisplay.uiIcon;

			pageCountLabel.text = (currentEffectIndex + 1).ToString() + " of " + numEffectsAndImmunities.ToString ();
            StartCoroutine(FadeElements(0.0f, 1.0f, 0.15f));
        }
		// Display a temporary immunity
		else if (currIndex >= numEffects && currIndex < numEffectsAndImmunities) 
		{
			// Example: with 2 effects and 1 immunity, index 2 maps to immunity 0. An out-of-range
			// immunity index draws nothing and leaves the previous page's text.
			int immunityIndex = currIndex - numEffects;

			if (immunityIndex >= 0 && immunityIndex < currentPlayer.persistentStateControl.temporaryImmunity.Count) 
			{
				PersistentStateControl.TemporaryImmunity toDisplay = currentPlayer.persistentStateControl.temporaryImmunity [immunityIndex];
                StartCoroutine(FadeElements(1.0f, 0.0f, 0.15f));

                effectNameLabel.text = PersistentStateControl.GetTemporaryImmunityName (toDisplay);
                effectFlavourTextLabel.text = PersistentStateControl.GetTemporaryImmunityFlavourText(toDisplay);

				int durationToDisplay = PersistentStateControl.GetTemporaryImmunityDuration(toDisplay);
				if(durationToDisplay == -1)
				{
					effectDurationLabel.text = "";
				}
				else if(durationToDisplay <= 1)
				{
					effectDurationLabel.text = I2.Loc.ScriptLocalization.Effect._1RoundRemaining;
				}
				else
				{
					string dur = I2.Loc.ScriptLocalization.Effect.XRoundsRemaining;
					dur = dur.Replace("#", durationToDisplay.ToString());
					effectDurationLabel.text = dur;
				}

				effectIcon.sprite = ImmunityIconHelper.instance.getImmunityIcon (toDisplay.type);

				pageCountLabel.text = (currentEffectIndex + 1).ToString() + " of " + numEffectsAndImmunities.ToString ();
                StartCoroutine(FadeElements(0.0f, 1.0f, 0.15f));
            }
        }
		// Shouldn't be able to get here, but just in case...
		else {
			ClearDisplayedText ();
		}
       yield return null;
	}

	void ClearDisplayedText()
	{
		// Empty-page state: the no-status-effects label, a blank icon and a "- of -" counter.
		effectNameLabel.text = I2.Loc.ScriptLocalization.Effect.NoStatusEffects;
        effectFlavourTextLabel.text = "";
        effectDurationLabel.text = "";
		effectIcon.sprite = emptySprite;
		pageCountLabel.text = "- of -";
	}

	void CheckButtons()
	{
        // Both paging buttons are always shown, but they are interactable only when there are two
        // or more pages.
        nextButton.gameObject.SetActive(true);
        prevButton.gameObject.SetActive(true);

        // Shouldn't show prev/next if only one effect is called for
        if (numEffectsAndImmunities <= 1) 
		{
            nextButton.interactable = false;
            prevButton.interactable = false;
		} else {
            prevButton.interactable = true;
			nextButton.interactable = true;
		}
	}

	/// <summary>
	/// Icon shown whenever no effect is displayed.
	/// </summary>
	public Sprite emptySprite;
}
