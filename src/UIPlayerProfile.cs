/*
 * Lists the saved player profiles as pooled summary items in a scroll view, with a create-new
 * entry kept last, and handles going back, using, creating and deleting a profile. Populate reads
 * the profile list from SaveControl, grows the pool and shows one item per profile.
 * RefreshNavHelpers then rebuilds gamepad neighbour links over every pooled item plus the
 * create-new entry. Populate must run before RefreshNavHelpers or Deactivate, because it is where
 * createNewButton is looked up. Gamepad up and down move currentNavHelper and scroll the chosen
 * item into view. Back and use both deactivate, then wait for the transition state to reach Off
 * before hiding the items.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.Serialization;

public class UIPlayerProfile : UITransition {
	
	/// <summary>
	/// Cached lookup for the accessor below; OnDisable clears it so the next access searches the
	/// scene again.
	/// </summary>
	static UIPlayerProfile pInstance = null;
	
	public TitleScreen titleScreen;
	public Transform profileItemsRoot;
	public PlayerProfileSummary referenceProfileSummary;
	public GameObject newProfileObject;
	public UIButtonSimple buttonBack;
	public ScrollRect scrollRect;
	public RectTransform visibilityCheck;
	
	/// <summary>
	/// Grows in Populate but never shrinks there; only DeleteProfile removes an entry.
	/// </summary>
	List<PlayerProfileSummary> createdProfileButtons;
	
	List<ButtonNavigationHelper> navHelpers;
	ButtonNavigationHelper currentNavHelper;
	PlayerProfileCreateNew createNewButton;
	
	/// <summary>
	/// Set while ScrollTillVisibleRoutine runs so EnsureVisible starts only one scroll at a time.
	/// </summary>
	bool currentlyScrolling;
	/// <summary>
	/// Normalized scroll units per second; at 60 fps each frame moves 5/60 ≈ 0.083, so the whole
	/// range takes about 0.2 s.
	/// </summary>
	const float gamepadScrollSpeed = 5.0f;
	
	public static UIPlayerProfile instance
	{
		get{
			if(pInstance == null){
				pInstance = (UIPlayerProfile) FindObjectOfType(typeof(UIPlayerProfile));
			}
			
			return pInstance;
		}
	}
	
	private void OnDisable()
	{
		pInstance = null;
	}
	
	protected override void Awake ()
	{
		base.Awake();
		if (buttonBack)
		{
			buttonBack.clickEvents += OnClickBack;
		}
	}
	
	void Start()
	{
        // Builds the pool here, then the loop hides every item so they only appear once Activate
        // repopulates them.
        Populate();
		
		for(int i=0; i<createdProfileButtons.Count; ++i)
		{
			createdProfileButtons[i].gameObject.SetActive(false);
		}
	}
	
	public void Activate(bool showBackButton, float delay = 0f)
	{
		// A positive delay defers the whole call; the coroutine calls back with 0 so the back
		// button is set only when the delay ends.
		if (delay > 0f)
		{
			StartCoroutine(DelayActivation(showBackButton, delay));
			return;
		}
		
		buttonBack.gameObject.SetActive(showBackButton);
		Activate();
	}
	
	IEnumerator DelayActivation(bool showBackButton, float delay)
	{
		yield return new WaitForSeconds(delay);
		Activate(showBackButton, 0f);
	}
	
	internal override void Activate ()
	{
		// Populate must come before RefreshNavHelpers, which reads createNewButton and the pool
		// that Populate sets up.
		base.Activate ();
		TakeGamepadFocus();
		Populate();
		RefreshNavHelpers();
	}
	
	public override void Deactivate ()
	{
		base.Deactivate ();
		// Relies on createNewButton, which Populate assigns; Start runs Populate, so this holds
		// after Start.
		createNewButton.createNewButton.Hover(false);
		LoseGamepadFocus();
	}
	
	void RefreshNavHelpers()
	{
		// Old helpers are cleared before the list is rebuilt in pool order with the create-new
		// helper appended last.
		if(navHelpers != null)
		{
			if(navHelpers.Count > 0)
			{
				for(int i=0; i<navHelpers.Count; ++i)
				{
					navHelpers[i].Clear();
				}
			}
		}
		
		navHelpers = new List<ButtonNavigationHelper>();
		for(int i=0; i<createdProfileButtons.Count; ++i)
		{
			navHelpers.Add(createdProfileButtons[i].navHelper);
		}
		
		navHelpers.Add(createNewButton.createNewButton.GetComponent<ButtonNavigationHelper>());
		
		for(int i=0; i<navHelpers.Count; ++i)
		{
			navHelpers[i].ConnectToBestNeighbours(navHelpers, 0.1f, 5f);
		}
		
		// The first entry is the first pooled profile, or the create-new helper when the pool is
		// empty.
		currentNavHelper = navHelpers[0];
		
		if(GamepadInputManagerMap.instance.gamepadInputEnabled)
		{
			// Check how many profiles there are 0 or 1 or many
			if(navHelpers.Count == 1) // The 1 here is just the create new button
			{
				createNewButton.createNewButton.Hover(true);
			}
			else
			{
				SelectProfileButton(currentNavHelper.GetComponentInParent<PlayerProfileSummary>());
			}
		}
	}
	
	public void Populate()
	{
		List<PlayerProfile> profileList = SaveControl.GetPlayerProfileList();
		
		if(createdProfileButtons == null)
		{
			createdProfileButtons = new List<PlayerProfileSummary>();
		}
		// Pool items
		int itemsNeeded = profileList.Count - createdProfileButtons.Count;
		for(int i=0; i<itemsNeeded; ++i)
		{
			PlayerProfileSummary profileSummary = Instantiate(referenceProfileSummary, profileItemsRoot) as PlayerProfileSummary;
			createdProfileButtons.Add(profileSummary);
		}
		
		// Set the info on each prefab
		for(int i=0; i<createdProfileButtons.Count; ++i)
		{
			if(i<profileList.Count)
			{
				createdProfileButtons[i].gameObject.SetActive(true);
				createdProfileButtons[i].Populate(profileList[i]);
			}
			else
			{
				createdProfileButtons[i].gameObject.SetActive(false);
			}
		}
		
		// Keeps the create-new entry below all profile items, including ones just instantiated,
		// which are appended at the end.
		newProfileObject.transform.SetAsLastSibling();
		
		if(createNewButton == null)
			createNewButton = newProfileObject.GetComponentInChildren<PlayerProfileCreateNew>();
		
		// Forces layout so the scroll content reflects the new item count before the position is
		// clamped to 0..1.
		Canvas.ForceUpdateCanvases();
		scrollRect.verticalNormalizedPosition = Mathf.Clamp(scrollRect.verticalNormalizedPosition, 0f, 1f);
	}
	
	public void CreateNewProfile (string profileName) {
		Debug.Log("Create new player profile: "+ profileName);
		if (!String.IsNullOrEmpty(profileName))
		{
			SaveControl.CreatePlayerProfile(profileName, "", true);
			Populate();
			RefreshNavHelpers();
		}
		else
		{
			Debug.Log("Cant create profile with an empty name");
		}
	}
	
	public void DeleteProfile(string id, PlayerProfileSummary profileSummary)
	{
		Debug.LogWarning("Deleting profile: " + id);
		
		SaveControl.DeletePlayerProfile(id, true);
		
		// With no profile left selected, there is nothing to go back to, so the back button is
		// hidden.
		if(SaveControl.SelectedPlayerProfile == "")
		{
			buttonBack.gameObject.SetActive(false);
		}
		
		// The deleted item leaves the pool before Populate, so the remaining items are remapped
		// onto the shorter list rather than one being reused.
		if(createdProfileButtons.Contains(profileSummary))
		{
			createdProfileButtons.Remove(profileSummary);
			Destroy(profileSummary.gameObject);
		}
		
		Populate();
		RefreshNavHelpers();
	}
	
	public void OnClickBack()
	{
		StartCoroutine(BackRoutine());
	}
	
	IEnumerator BackRoutine()
	{
		Deactivate();
		
		// Polled once per frame until the transition reports Off, so the items are hidden only
		// after the closing transition finishes.
		while (state != State.Off)
		{
			yield return null;
		}

		for (int i=0; i<createdProfileButtons.Count; ++i)
		{
			createdProfileButtons[i].gameObject.SetActive(false);
		}
		
		yield return new WaitForSeconds(0.5f);
		
		titleScreen.ShowPCMacButtons();
	}
	
	public void UseProfile(string id)
	{
		StartCoroutine(UseProfileRoutine(id));
	}
	
	IEnumerator UseProfileRoutine(string id)
	{
		// The profile is selected in the save before deactivation so the checks below read that
		// profile's data.
		SaveControl.SelectPlayerProfile(id);
		Deactivate();
		
		while (state != State.Off)
		{
			yield return null;
		}
		
		// make them appear deactivated
		for (int i=0; i<createdProfileButtons.Count; ++i)
		{
			createdProfileButtons[i].gameObject.SetActive(false);
		}
		
		SessionSettings.instance.playerProfileIsSelected = true;
		
		yield return new WaitForEndOfFrame(); // need to wait for the Populate to take effect
		
		// Check for the prologue to episode 2
		if(SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter1) && 
		   SaveControl.instance.GetChapterAvailable(Chapter.Chapter2) && 
		   SaveControl.instance.GetChapterUnlocked(Chapter.Chapter2) &&
		   !SaveControl.instance.GetChapterCompletedStory(Chapter.Chapter2) && 
		   !SaveControl.instance.GetHasShownChapter2Prologue())
		{
			
			// Tell the save that we've done the cutscene
			SaveControl.instance.SetHasPlayedCutscene("CutScene-Ch2-1-DocIntro", false);
			
			// Reset Doc stats
			SaveControl.instance.SetupDefaultCharacterStats(PlayerType.Doc, true);	// Reset in local save only
			SaveControl.instance.SetHasResetDocForEpisode2(true); // Will reset on a per mastersave basis
			
			// Go to the cutscene
			UITransitionLevelLoad.instance.Activate("CutScene-Ch2-0-WorldMap");
		}
		else
		{
			titleScreen.LoadBackdropForChapter(SaveControl.instance.GetFurthestChapterUnlocked());
			
			titleScreen.ShowPCMacButtons();
		}
	}
	
	public void SelectProfileButton(PlayerProfileSummary profile)
	{
		Debug.LogWarning("xxx Select Profile Button");
		for(int i=0; i<createdProfileButtons.Count; ++i)
		{
			// Marks only the matching item as selected; passing null deselects all, which KeyDown
			// does when moving onto create-new.
			createdProfileButtons[i].Select(createdProfileButtons[i] == profile);
		}
	}
	
	// Gamepad Input
	public override void TakeGamepadFocus()
	{
		// First clear it
		LoseGamepadFocus();
		
		GamepadInputManagerMap.instance.upEvent += KeyUp;
		GamepadInputManagerMap.instance.downEvent += KeyDown;
		GamepadInputManagerMap.instance.submitEvent += KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
		// A quick debug function
		GamepadInputManagerMap.instance.yEvent += KeyY;
	}
	
	public override void LoseGamepadFocus()
	{
		GamepadInputManagerMap.instance.upEvent -= KeyUp;
		GamepadInputManagerMap.instance.downEvent -= KeyDown;
		GamepadInputManagerMap.instance.submitEvent -= KeySubmit;
		GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
		GamepadInputManagerMap.instance.yEvent -= KeyY;
	}
	
	void KeyUp()
	{
		// Only moves when the neighbour above carries a PlayerProfileSummary on the same object;
		// the create-new hover is dropped when leaving it.
		if(currentNavHelper)
		{
			if(currentNavHelper.up)
			{
				if(currentNavHelper == createNewButton.navHelper)
				{
					createNewButton.createNewButton.Hover(false);
				}
				
				PlayerProfileSummary profile = currentNavHelper.up.GetComponent<PlayerProfileSummary>();
				if(profile)
				{
					SelectProfileButton(profile);
					currentNavHelper = profile.navHelper;
					EnsureVisible(profile.gameObject);
				}
			}
		}
	}
	
	void KeyDown()
	{
		if(currentNavHelper)
		{
			if(currentNavHelper.down)
			{
				// First see if it's a profile button
				PlayerProfileSummary profile = currentNavHelper.down.GetComponent<PlayerProfileSummary>();
				if(profile)
				{
					SelectProfileButton(profile);
					currentNavHelper = profile.navHelper;
					EnsureVisible(profile.gameObject);
					return;
				}
				
				PlayerProfileCreateNew createNew = currentNavHelper.down.GetComponentInParent<PlayerProfileCreateNew>();
				if(createNew)
				{
					SelectProfileButton(null);
					currentNavHelper = createNew.navHelper;
					createNew.createNewButton.Hover(true);
					
					EnsureVisible(createNew.gameObject);
				}
			}
		}
	}
	
	void KeySubmit()
	{
		// Gamepad focus is dropped before acting so further input does not reach this list while
		// the chosen action takes over.
		if(currentNavHelper == createNewButton.navHelper)
		{
			LoseGamepadFocus();
			createNewButton.ClickCreateNew();
		}
		else
		{
			// First see if it's a profile button
			PlayerProfileSummary profile = currentNavHelper.GetComponent<PlayerProfileSummary>();
			if(profile)
			{
				LoseGamepadFocus();
				profile.OnClickPlay();
			}
		}
	}
	
	void KeyCancel()
	{
		OnClickBack();
	}
	
	// For debug
	void KeyY()
	{
		// Y deletes the profile under the gamepad cursor, dropping focus first as KeySubmit does.
		PlayerProfileSummary profile = currentNavHelper.GetComponent<PlayerProfileSummary>();
		if(profile)
		{
			LoseGamepadFocus();
			profile.OnClickDelete();
		}
	}
	
	void EnsureVisible(GameObject obj)
	{
		// Does nothing for a null object, one already inside visibilityCheck, or while a scroll
		// runs, so a new target during a scroll is ignored.
		if(obj == null) return;
		if(Utilities.IsObjectInRect(obj, visibilityCheck)) return;
		if(currentlyScrolling) return;
		
		StartCoroutine(ScrollTillVisibleRoutine(obj, visibilityCheck, scrollRect));
	}
	
	IEnumerator ScrollTillVisibleRoutine(GameObject obj, RectTransform rectMask, ScrollRect scrollRect)
	{
		currentlyScrolling = true;
		float scrollSpeed = gamepadScrollSpeed;
		
		// Is the object above or below?
		float scrollDirection;
		// A target lower in world space than the mask needs a lower normalized position, since
		// ScrollRect uses 1 for top and 0 for bottom.
		if(obj.transform.position.y < rectMask.transform.position.y)
		{
			scrollDirection = -1.0f;
		}
		else
		{
			scrollDirection = 1.0f;
		}
		
		int iterationCount = 0;
		// Capped at 100 frames so the loop ends even if the clamp at 0 or 1 stops the target from
		// ever entering the mask.
		while(!Utilities.IsObjectInRect(obj.gameObject, rectMask) && iterationCount < 100)
		{
			++iterationCount;
			scrollRect.verticalNormalizedPosition = Mathf.Clamp(scrollRect.verticalNormalizedPosition + scrollDirection * scrollSpeed * Time.deltaTime, 0f, 1f);
			yield return new WaitForEndOfFrame();
		}
		
		currentlyScrolling = false;
	}
}
