/*
 * Shows a scrollable list of completed and skipped levels for one chapter at a time, so the player
 * can pick one to replay. Activate picks the chapter from the map, makes the loading cover opaque
 * and starts ActivateWithLoadingYield. That coroutine waits for the transition to finish, builds a
 * sorted, filtered list of level names, clones the template button as needed, fills each button,
 * sums the tokens and fades the cover out. The chapter buttons and the gamepad bumpers rerun the
 * same coroutine with a new filter. Gamepad up and down step through the shown buttons and scroll
 * until the selection sits inside rectMask.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;

public class UIReplayMissions : UITransition {

	

	
	/// <summary>
	/// Set in OnEnable and cleared in OnDisable; the instance getter falls back to FindObjectOfType
	/// when it is null.
	/// </summary>
	static UIReplayMissions pInstance;
	
	// Replay mission button and total of all tokens earned/Tokens per level
	public UIReplayMissionButton missionButton;
	/// <summary>
	/// The first entry is the template missionButton from the scene, and clones are appended after
	/// it. The list only grows: rows beyond the current level count are hidden, not destroyed.
	/// </summary>
	private List<UIReplayMissionButton> missionButtons;
	public Text tokensCollected;
	public Text tokensTotal;
    public Text mapAreaName;
	public CanvasGroup loadingScreen;
	// Specific list filters
	public string currentFilter;
	public string filterCh1 = "Ch1";
	public string filterCh2 = "Ch2";
	public string filterCh3 = "Ch3";
    public string filterCh4 = "Ch4";
	public UIButtonSimpleTintSwap ch1FilterButton;
	public UIButtonSimpleTintSwap ch2FilterButton;
	public UIButtonSimpleTintSwap ch3FilterButton;
	public UIButtonSimpleTintSwap ch4FilterButton;
	public ScrollRect scroller;
	public static UIReplayMissions instance {
		get {
			if(pInstance == null)
			{
				pInstance = FindObjectOfType<UIReplayMissions>();	
			}
			
			return pInstance;
		}
	}
	
	private void OnEnable()
	{
		pInstance = this;
	}
	
	private void OnDisable()
	{
		pInstance = null;	
	}

	/// <summary>
	/// Taken from the template's Image in Start and put back on the template before each clone, so
	/// every clone starts with that color.
	/// </summary>
	private Color missionButtonColor;
	
	protected override void Awake()
	{
		base.Awake();
		
		missionButtons = new List<UIReplayMissionButton>();
		// The template is reused as the first row instead of being kept as a hidden prefab.
		missionButtons.Add(missionButton);
		ch1FilterButton.clickEvents += ClickCh1Filter;
		ch2FilterButton.clickEvents += ClickCh2Filter;
		ch3FilterButton.clickEvents += ClickCh3Filter;
        ch4FilterButton.clickEvents += ClickCh4Filter;

        // This is only the starting state: SetActiveButton later overwrites interactable, and
        // Activate hides locked chapters outright.
        ch2FilterButton.interactable = SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2);
        ch3FilterButton.interactable = SaveControl.instance.GetChapterUnlocked(Chapter.Chapter3);
        ch4FilterButton.interactable = SaveControl.instance.GetChapterUnlocked(Chapter.Chapter4);
    }

	protected void Start()
	{
		if(missionButton != null) {
			var img = missionButton.GetComponent<Image>();
			if(img != null) {
				missionButtonColor = img.color;
			}
		}
	}

	internal override void Activate ()
	{	
		// The first visit plays the replay tutorial. Later visits set skipActivate so the back
		// button stays down until the coroutine has loaded the list; the coroutine then clears the
		// flag and activates the button.
		if (!SaveControl.instance.GetDisplayedReplayTutorial())
		{
			UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.ReplayTutorial, UITransitionCharacterSwitcher.CharacterBackground.Solar);
			StartCoroutine(ReplayTutorial());
		}
		else
		{
			UITransitionCharacterSwitcher.instance.backButtonTransition.skipActivate = true;
			UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar);
		}
		
		// Stays fully opaque until the fade at the end of ActivateWithLoadingYield.
		loadingScreen.alpha = 1;
		base.Activate();

        Chapter c = MapMasterControl.instance.CurrentChapter;
        // Maps the map's current chapter to a filter, a highlighted chapter button and an area
        // title. Any other chapter clears the filter, so levels from all chapters are listed and
        // the buttons and title are left as they were.
        switch (c)
        {
            case Chapter.Chapter1:
                currentFilter = filterCh1;
                SetActiveButton(1);
                SetAreaText(1);
                break;
            case Chapter.Chapter2:
                currentFilter = filterCh2;
                SetActiveButton(2);
                SetAreaText(2);
                break;
            case Chapter.Chapter3:
                currentFilter = filterCh3;
                SetActiveButton(3);
                SetAreaText(3);
                break;
            case Chapter.Chapter4:
                currentFilter = filterCh4;
                SetActiveButton(4);
                SetAreaText(4);
                break;
            default:
                currentFilter = "";
                break;
        }

        // The click handlers return early when their button is inactive, so hiding a locked
        // chapter here also blocks the bumpers from reaching it.
        ch2FilterButton.gameObject.SetActive(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2));
        ch3FilterButton.gameObject.SetActive(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter3));
        ch4FilterButton.gameObject.SetActive(SaveControl.instance.GetChapterUnlocked(Chapter.Chapter4));

        StartCoroutine(ActivateWithLoadingYield(currentFilter));
        TakeGamepadFocus();
	}
	
	IEnumerator ActivateWithLoadingYield (string levelFilter = "")
	{
		// Waits until the inherited transition leaves TransitionOn before building the list.
		while (state == State.TransitionOn)
		{
			yield return null;	
		}

		var levelCompleteHistory = SaveControl.instance.GetLevelCompleteHistory();
		var levelSkippedHistory = SaveControl.instance.GetLevelSkippedHistory();
		var levels = new List<string>();
		
		//Filter out the AR mode levels
		for (int i = 0; i < levelCompleteHistory.Count; i++)
		{
			string levelname = levelCompleteHistory[i];
			// Takes the first three characters, so "AR.Intro" yields "AR." and is dropped. A
			// completed-level name shorter than three characters makes Substring throw.
			string fragment = levelname.Substring (0, 3);
			if (!(fragment.Contains ("AR.")))
			{
				if (string.IsNullOrEmpty (levelFilter) || levelname.Contains (levelFilter))
				{
					levels.Add (levelname);
				}
			}
		}

		// Skipped levels are not checked for the AR prefix, and a name found in both histories is
		// added twice.
		for(int i = 0; i < levelSkippedHistory.Count; i++)
		{
			string skippedLevelName = levelSkippedHistory[i];
			if(string.IsNullOrEmpty(levelFilter) || skippedLevelName.Contains(levelFilter))
				levels.Add(skippedLevelName);
		}
		// String.CompareTo is a culture-aware text comparison, so digits inside names order
		// character by character, not by numeric value.
		levels.Sort((x, y) => x.CompareTo(y));

		if (missionButtons == null)
			missionButtons = new List<UIReplayMissionButton>();

		// Clones only the shortfall. For example, 1 existing button and 7 levels gives 6 new
		// clones.
		if(levels.Count > missionButtons.Count) {
			int countToCreate = levels.Count - missionButtons.Count;
			
			for(int i = 0; i < countToCreate; i++)
			{
				
				missionButton.GetComponent<Image>().color = missionButtonColor;
				UIReplayMissionButton newMission = Instantiate(missionButton);
				newMission.transform.position = missionButton.transform.position;
				newMission.transform.rotation = missionButton.transform.rotation;
				// SetParent keeps the world transform by default, which can leave an odd local
				// scale, so the scale is reset to one afterwards.
				newMission.transform.SetParent(missionButton.transform.parent);
				newMission.transform.localScale = Vector3.one;


				missionButtons.Add(newMission);
			}	
		}
		
		// Collected again after cloning so the inherited transition also covers the new buttons.
		this.graphics = GetComponentsInChildren<Graphic> ();
		this.renders = GetComponentsInChildren<Renderer> ();
		
		int tokenCountForLevels = 0;
		int tokenTotalForLevels = 0;
		// Each Init adds its level's tokens through the ref totals. When a level has no cached
		// information, its button keeps its previous active state and contents and adds no tokens.
		for(int i = 0; i < missionButtons.Count; i++)
		{
			if(i < levels.Count)
			{
				SessionSettings.CachedLevelInformation levelInformation = SessionSettings.instance.GetCachedLevelInformation(levels[i], true);
				if (levelInformation != null) {
					missionButtons[i].gameObject.SetActive (true);

					missionButtons [i].Init (levelInformation, ref tokenCountForLevels, ref tokenTotalForLevels);
				}
			}
			else
			{
				missionButtons[i].gameObject.SetActive(false);
	
			}
		}
		
		// FormatInt pads single digits, so 7 shows as "07".
		tokensCollected.text = FormatInt(tokenCountForLevels);
		tokensTotal.text = FormatInt(tokenTotalForLevels);
		
		UITransitionCharacterSwitcher.instance.backButtonTransition.skipActivate = false;
		UITransitionCharacterSwitcher.instance.backButtonTransition.Activate();
		UITransitionCharacterSwitcher.instance.SetBackButtonAction(Deactivate);
	
		// At 5 alpha per second the cover goes from 1 to 0 in about 0.2 seconds, roughly 12 frames
		// at 60 fps.
		float fadeSpeed = 5;	
		float currentFade = 1;
		while (currentFade > 0)
		{
			currentFade = Mathf.Clamp01(currentFade - Time.deltaTime*fadeSpeed);
			loadingScreen.alpha = currentFade;
			yield return null;	
		}
		
		// Scrolls back to the top once the new list is in place.
		if (scroller)
			scroller.verticalNormalizedPosition = 1;
	}
	
	//Level Selection
	private void ClickCh1Filter()
	{
        if(!ch1FilterButton.gameObject.activeSelf)
        {
            return;
        }

		SetNameFilter(filterCh1);
		SetActiveButton (1);
	}
	
	private void ClickCh2Filter()
	{
        if (!ch2FilterButton.gameObject.activeSelf)
        {
            return;
        }

        SetNameFilter (filterCh2);
		SetActiveButton (2);
	}
	
	private void ClickCh3Filter()
	{
        if (!ch3FilterButton.gameObject.activeSelf)
        {
            return;
        }

        SetNameFilter (filterCh3);
		SetActiveButton (3);
	}

    private void ClickCh4Filter()
    {
        if(!ch4FilterButton.gameObject.activeSelf)
        {
            return;
        }
        SetNameFilter(filterCh4);
        SetActiveButton(4);
    }

	/// <summary>
	/// Starts another full rebuild of the list for the new filter. The area title comes from the
	/// first digit found in the order 1, 2, 3, 4, so "Ch3" gives 3.
	/// </summary>
	private void SetNameFilter(string filter)
	{
		this.currentFilter = filter;
		StartCoroutine(ActivateWithLoadingYield(currentFilter));

        if (filter.Contains("1"))
        {
            SetAreaText(1);
        }
        else if (filter.Contains("2"))
        {
            SetAreaText(2);
        }
        else if (filter.Contains("3"))
        {
            SetAreaText(3);
        }
        else if (filter.Contains("4"))
        {
            SetAreaText(4);
        }
	}
	
	public void ActivateForTutorial()
	{
		Activate();
	}
	
	/// <summary>
	/// Waits for the dialogue's completion callback, then records that the tutorial was shown so
	/// the next Activate takes the other branch. Finally it switches to the same character as a
	/// normal visit.
	/// </summary>
	IEnumerator ReplayTutorial()
	{
		
		bool dialogueComplete = false;
		DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.G", () =>
		                                          {
			dialogueComplete = true;
			
		});
		
		while(!dialogueComplete)
			yield return null;
		
		
		SaveControl.instance.SetDisplayedReplayTutorial();
		UITransitionCharacterSwitcher.instance.ActivateSpecialCase(UITransitionCharacterSwitcher.SpecialCaseCharacter.Crystal, UITransitionCharacterSwitcher.CharacterBackground.Solar);

	}

	/// <summary>
	/// Values under 10 get a leading zero, for example 3 becomes "03" and 12 stays "12".
	/// </summary>
	private string FormatInt(int index)
	{
		if (index < 10) return "0" + index;
		
		return index.ToString();
	}

	public override void Deactivate ()
	{
		StartCoroutine(DeactivateRoutine());	
	}
	
	/// <summary>
	/// Resets the scroll and hides every row before base.Deactivate, so the next activation starts
	/// at the top with no stale rows.
	/// </summary>
	IEnumerator DeactivateRoutine()
	{
		LoseGamepadFocus();
		scroller.verticalNormalizedPosition = 1;
		scroller.velocity = Vector2.zero;

		for(int i = 0; i < missionButtons.Count; i++)
		{
			missionButtons[i].gameObject.SetActive(false);	
		}
		base.Deactivate();

        UITransitionCharacterSwitcher.instance.Deactivate();

		yield return null;			
	}

    /// <summary>
    /// The current chapter's button becomes non-interactable to mark it as selected, and all the
    /// others become interactable; locked chapters stay unreachable because Activate hides them.
    /// </summary>
    private void SetActiveButton(int activeButton)
    {
        ch1FilterButton.interactable = activeButton != 1;
        ch2FilterButton.interactable = activeButton != 2;
        ch3FilterButton.interactable = activeButton != 3;
        ch4FilterButton.interactable = activeButton != 4;
    }

    /// <summary>
    /// Any number other than 1 to 4 leaves the title unchanged.
    /// </summary>
    private void SetAreaText(int chapter)
    {
        switch (chapter)
        {
            case 1:
                mapAreaName.text = Utilities.CamelCase(ScriptLocalization.WorldMap_Chapter.LandsEnd);
                break;
            case 2:
                mapAreaName.text = Utilities.CamelCase(ScriptLocalization.WorldMap_Chapter.BeaconsField);
                break;

            case 3:
                mapAreaName.text = Utilities.CamelCase(ScriptLocalization.WorldMap_Chapter.RineheartRefinery);
                break;
            case 4:
                mapAreaName.text = Utilities.CamelCase(ScriptLocalization.WorldMap_Chapter.FirstLanding);
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Unsubscribes first so that repeated calls never register a handler twice.
	/// </summary>
	public override void TakeGamepadFocus()
	{
		GamepadInputManagerMap.instance.upEvent -= KeyUp;
		GamepadInputManagerMap.instance.downEvent -= KeyDown;
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
		GamepadInputManagerMap.instance.bumperLeftEvent -= KeyBumperLeft;
		GamepadInputManagerMap.instance.bumperRightEvent -= KeyBumperRight;

		GamepadInputManagerMap.instance.upEvent += KeyUp;
		GamepadInputManagerMap.instance.downEvent += KeyDown;
		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
		GamepadInputManagerMap.instance.bumperLeftEvent += KeyBumperLeft;
		GamepadInputManagerMap.instance.bumperRightEvent += KeyBumperRight;
	}

	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.upEvent -= KeyUp;
		GamepadInputManagerMap.instance.downEvent -= KeyDown;
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
		GamepadInputManagerMap.instance.bumperLeftEvent -= KeyBumperLeft;
		GamepadInputManagerMap.instance.bumperRightEvent -= KeyBumperRight;
	}

	/// <summary>
	/// An index into missionButtons that moves only through SelectFirstButton, GetNextButton and
	/// GetPrevButton.
	/// </summary>
	int currentButtonIndex = 0;
	UIReplayMissionButton currentButton;

	/// <summary>
	/// Selects the first row that is active in the hierarchy. If no row is active, the index stays
	/// 0 and nothing is selected.
	/// </summary>
	void SelectFirstButton()
	{
		currentButtonIndex = 0;

		for(int i = 0; i < missionButtons.Count; i++)
		{
			if( missionButtons[i].gameObject.activeInHierarchy ) 
			{
				currentButtonIndex = i;
				GamepadSelectedButton( missionButtons[i] );
				return;
			}
		}
	}

	/// <summary>
	/// Skips hidden rows. At the end of the list it returns null without moving the index, so
	/// pressing down on the last row does nothing.
	/// </summary>
	private UIReplayMissionButton GetNextButton() {
		for(int i = currentButtonIndex + 1; i < missionButtons.Count; i++)
		{
			if( missionButtons[i].gameObject.activeInHierarchy ) 
			{
				currentButtonIndex = i;
				return missionButtons[i];
			}
		}
		return null;
	}

	private UIReplayMissionButton GetPrevButton() {
		for(int i = currentButtonIndex - 1; i >= 0; i--)
		{
			if( missionButtons[i].gameObject.activeInHierarchy ) 
			{
				currentButtonIndex = i;
				return missionButtons[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Deselects the previous button before selecting the new one, so only one row at a time is
	/// highlighted.
	/// </summary>
	private void GamepadSelectedButton(UIReplayMissionButton button)
	{
		if (button == null)
			return;

		if(currentButton != null) 
		{
			currentButton.Deselect();
		}

		currentButton = button;
		currentButton.Select();

		EnsureCurrentButtonIsOnscreen();
	}

	/// <summary>
	/// The visible viewport that EnsureCurrentButtonIsOnscreen and the scroll routine test the
	/// selected row against.
	/// </summary>
	public RectTransform rectMask;

	public void KeyUp()
	{
		var button = GetPrevButton();
		if(button != null) {
			GamepadSelectedButton( button );
		}
	}

	public void KeyDown()
	{
		var button = GetNextButton();
		// Unity's bool conversion is also false for a destroyed object.
		if(button) {
			GamepadSelectedButton( button );
		}
	}

	public void KeySubmit()
	{
		if(currentButton != null) 
			currentButton.Click();
	}

	public void KeyCancel()
	{
		Deactivate();
	}

	public void KeyBumperLeft()
	{
		Debug.Log("replay bumper left");
		ShowPrevEpisode();
	}

	public void KeyBumperRight()
	{
		Debug.Log("replay bumper right");
		ShowNextEpisode();
	}

	/// <summary>
	/// Chapter 1 has no previous chapter and the empty filter matches no branch, so both do
	/// nothing; the click handlers still refuse chapters whose buttons are hidden.
	/// </summary>
	private void ShowPrevEpisode()
	{
		if(currentFilter == "Ch2")
		{
			ClickCh1Filter();
		}
		else if(currentFilter == "Ch3")
		{
			ClickCh2Filter();
		}
        else if(currentFilter == "Ch4")
        {
            ClickCh3Filter();
        }
	}

	private void ShowNextEpisode()
	{
		if(currentFilter == "Ch1")
		{
			ClickCh2Filter();
		}
		else if(currentFilter == "Ch2")
		{
			ClickCh3Filter();
		}
        else if(currentFilter == "Ch3")
        {
            ClickCh4Filter();
        }
	}

	

	private void EnsureCurrentButtonIsOnscreen()
	{
		if(!Utilities.IsObjectInRect(currentButton.gameObject, rectMask)) {
			StartCoroutine(ScrollTillPowervisibleRoutine(currentButton.gameObject));
		}
	}

	/// <summary>
	/// Compares world heights: a row below the mask's pivot scrolls down, toward normalized
	/// position 0. At 5 units per second the whole range takes about 0.2 seconds, and the loop
	/// stops once the row is visible or after 1000 frames.
	/// </summary>
	private IEnumerator ScrollTillPowervisibleRoutine(GameObject obj)
	{
		float scrollSpeed = 5.0f;
		float scrollDirection = 0.0f;
		if(obj.transform.position.y < rectMask.transform.position.y) {
			scrollDirection = -1.0f;
		}else {
			scrollDirection = 1.0f;
		}

		int iterationCount = 0;
		while(!Utilities.IsObjectInRect(obj, rectMask) && iterationCount < 1000) {
			iterationCount++;
			scroller.verticalNormalizedPosition = Mathf.Clamp01( scroller.verticalNormalizedPosition + (scrollDirection * scrollSpeed * Time.deltaTime) );

			yield return new WaitForEndOfFrame();
		}
		yield return null;
	}
}
