/*
 * Drives a map scene. On Start it sets up music and ambience, may apply a one-shot session unlock
 * cheat to the save, loads the saved map state, hands it to every MapLocation in the scene, and
 * evaluates the map. Evaluation disables the location buttons, clears each location's mission and
 * has the seed activity re-evaluate. A coroutine then animates the icons and finally saves which
 * locations are occupied. An activity may register itself for auto-launch during evaluation; if
 * one does, it is launched and the buttons stay disabled. Public helpers enable, hide or re-icon
 * all locations.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;
using UnityEngine;

public class MapMissionSequence : MonoBehaviour {
    [Space(10)]
    public string localisedNameKey;
    /// <summary>
    /// Root of the activity chain. EvaluateMissionProgression, the cheat and DebugSetAllComplete
    /// all start from it and dereference it without a null check, so it must be assigned.
    /// </summary>
    public MapActivity seedActivity;
    /// <summary>
    /// When set and the session's unlock-all cheat is on, Start marks activities complete up to
    /// this one.
    /// </summary>
    public MapActivity unlockToHereForSessionCheat;

    [Header("!!! Dont edit this - it's used in SaveControl for tracking activities completed")]
	public string mapAreaName = "Evac Settlement";

	public bool backButtonQuitsToStartScene;
    /// <summary>
    /// When true, all location icon transitions start together instead of one after another; see
    /// DisplayIconsAsNeeded.
    /// </summary>
    public bool instantMapLocations;

    [Space(10)]
    public bool lookupMusicAmbienceFromSaveData;
    public string music;
    public string musicKey;

    public string ambience;
    public string ambienceKey;
    /// <summary>
    /// Reset to null at the start of every EvaluateMap and filled by RegisterAutoActivity while the
    /// seed activity is evaluated.
    /// </summary>
    MapActivity autoActivateThisActivity;
    public bool allLevelsIncompleteAndAvailable;

    /// <summary>
    /// Null until Start runs. Some methods below check for that; SetLocationButtonsHidden,
    /// SetLocationsButtonsToIconType and GetActiveMapLocations need it to exist.
    /// </summary>
    List<MapLocation> mapLocations;

    void Start() {

		// The whole music and ambience setup is skipped when no AudioManager is in the scene.
		AudioManager am = FindObjectOfType<AudioManager>();
		if(am != null) {

			if(lookupMusicAmbienceFromSaveData) {

				if(!string.IsNullOrEmpty(musicKey)) {
					// An empty or null saved value means nothing is stored yet, so the inspector
					// value becomes the default; an existing saved value is never overwritten
					// here.
					if(string.IsNullOrEmpty(SaveControl.instance.GetString(musicKey))) {
						SaveControl.instance.SetString(musicKey, music);
					}
				}

				if(!string.IsNullOrEmpty(ambienceKey)) {
					if(string.IsNullOrEmpty(SaveControl.instance.GetString(ambienceKey))) {
						SaveControl.instance.SetString(ambienceKey, ambience);
					}
				}
			}
			else {
				am.playThisTrackAtStart = music;
			}
		}

		// cheat - if unlock all flag and an unlock on here flag set, do it!
		if(SessionSettings.instance.cheatUnlockAll && unlockToHereForSessionCheat != null) {
			// Clearing the flag first makes the cheat apply once per session rather than on every
			// map load.
			SessionSettings.instance.cheatUnlockAll = false;
            seedActivity.SetCompleteUpToThisActivity(unlockToHereForSessionCheat);

			// typical default powers...
			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose,0) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialCoreStrike", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 0, "SpecialCoreStrike", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose,1) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialShockDart", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 1, "SpecialShockDart", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose,2) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialFireBlade", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 2, "SpecialFireBlade", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Rose,3) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Rose, "SpecialMeleeRush", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 3, "SpecialMeleeRush", false);
			}

			SaveControl.instance.SetPlayerSpecialPower(PlayerType.Rose, 4, "SpecialBladesOfJustice", false);

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf,0) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Wolf, "SpecialPointBlankShotTargeted", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Wolf, 0, "SpecialPointBlankShotTargeted", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf,1) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Wolf, "SpecialLuckyShot", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Wolf, 1, "SpecialLuckyShot", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf,2) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Wolf, "SpecialToxinGrenade", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Wolf, 2, "SpecialToxinGrenade", false);
			}

			if(SaveControl.instance.GetPlayerSpecialPower(PlayerType.Wolf,3) == "") {
				SaveControl.instance.PurchaseSpecialPower(PlayerType.Wolf, "SpecialRangedRush", false);
				SaveControl.instance.SetPlayerSpecialPower(PlayerType.Wolf, 3, "SpecialRangedRush", false);
			}

			SaveControl.instance.SetPlayerSpecialPower(PlayerType.Wolf, 4, "SpecialOrbitalStrike", false);

			SaveControl.instance.UnlockShopLocation(ShopType.Info, true);
			SaveControl.instance.UnlockShopLocation(ShopType.Conversation, true);
			SaveControl.instance.UnlockShopLocation(ShopType.Justice, true);
			SaveControl.instance.UnlockShopLocation(ShopType.Talents, true);
			SaveControl.instance.UnlockShopLocation(ShopType.Replay, true);
			SaveControl.instance.UnlockShopLocation(ShopType.Armoury, true);
			// Refinery opens only when its own cheat flag is also set.
			if(SessionSettings.instance.cheatUnlockRefinery) {
				SaveControl.instance.UnlockShopLocation(ShopType.Refinery, true);
			}
			

			SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Rose, true);
			SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Wolf, true);

			// do the chapter specific chars
			if(SessionSettings.instance.currentChapter == Chapter.Chapter2 || SessionSettings.instance.currentChapter == Chapter.Chapter3 || SessionSettings.instance.currentChapter == Chapter.Chapter4) {
				SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Doc, true);
			}

			if(SessionSettings.instance.currentChapter == Chapter.Chapter3 || SessionSettings.instance.currentChapter == Chapter.Chapter4) {
				SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Seven, true);
			}

			// A single save at the end writes all the cheat changes together.
			SaveControl.instance.Save();
		}

        // Every MapLocation found in the scene receives the same saved state before the first
        // evaluation.
        MapState save = SaveControl.instance.LoadMapState();
        mapLocations = new List<MapLocation>(FindObjectsOfType<MapLocation>());
        for (int i = 0; i < mapLocations.Count; i++) {
            mapLocations[i].Init(save);
        }

        EvaluateMap();

		// Sunrise playback only happens when a MapSunriseController sits on this same GameObject.
		MapSunriseController sun = GetComponent<MapSunriseController>();
		if(sun != null) {
			sun.Go();
		}
    }


    /// <summary>
    /// Can be called again to refresh the map. Buttons are disabled and the auto-activity slot is
    /// cleared before evaluation, so a registration from an earlier pass can't launch. The icon
    /// coroutine starts before the launch check and waits 0.5 seconds, so an auto activity launches
    /// before any icon moves.
    /// </summary>
    public void EvaluateMap() {

        SetLocationButtonsEnabled(false);
		
        autoActivateThisActivity = null;
        
        EvaluateMissionProgression();
        StartCoroutine(DisplayIconsAsNeeded());

        // Buttons stay disabled when an activity launches automatically, so no other location can
        // be picked meanwhile.
        if (autoActivateThisActivity) {
            autoActivateThisActivity.LaunchActivity();
            return;
        }

        SetLocationButtonsEnabled(true);
    }
    
    /// <summary>
    /// A location counts as active when it still exists and its buttons are enabled; Unity's null
    /// check skips destroyed entries.
    /// </summary>
    public List<MapLocation> GetActiveMapLocations() {
        List<MapLocation> list = new List<MapLocation>();
        for (int i = 0; i < mapLocations.Count; i++) {
            if (mapLocations[i] != null && mapLocations[i].GetButtonsEnabled()) {
                list.Add(mapLocations[i]);
            }
        }
        return list;
    }


    /// <summary>
    /// The first registration wins unless a later one is a priority mission and the held one isn't.
    /// Example: plain A, then priority B, then priority C leaves B.
    /// </summary>
    public void RegisterAutoActivity(MapActivity mapActivity) {

        if (autoActivateThisActivity == null) {
            autoActivateThisActivity = mapActivity;
            return;
        }

        if (!autoActivateThisActivity.priorityMission && mapActivity.priorityMission) {
            autoActivateThisActivity = mapActivity;
        }

    }

    /// <summary>
    /// Null or empty lookups are returned as they are; only non-empty text goes through
    /// Utilities.CamelCase.
    /// </summary>
    public string GetLocalizedName() {
        string s = I2.Loc.ScriptLocalization.Get(localisedNameKey);
        if(!string.IsNullOrEmpty(s)) {
            s = Utilities.CamelCase(s);
        }
        return s;
    }


    /// <summary>
    /// After a half-second delay, occupied locations are sorted to the end so they transition last.
    /// With instantMapLocations, all transitions start at once and SaveMapState runs right after
    /// starting them. Otherwise each transition finishes before the next begins, and the save
    /// follows the last one.
    /// </summary>
    IEnumerator DisplayIconsAsNeeded() {
        yield return new WaitForSeconds(0.5f);
        mapLocations.Sort(SortLocationsOnActivity);
        for (int i = 0; i < mapLocations.Count; i++) {
            if (instantMapLocations) StartCoroutine(mapLocations[i].TransitionIconToCurrentState());
            else yield return StartCoroutine(mapLocations[i].TransitionIconToCurrentState());
        }
        SaveMapState();
    }

    /// <summary>
    /// Occupied sorts after unoccupied, and two locations with the same flag compare equal.
    /// List.Sort is not stable, so their relative order may change.
    /// </summary>
    int SortLocationsOnActivity(MapLocation location1, MapLocation location2) {
        if (location1.locationOccupied != location2.locationOccupied) {
            if (location1.locationOccupied) return 1;
            return -1;
        }
        return 0;
    }


    /// <summary>
    /// Each location's mission is cleared first, so only locations registered again during the seed
    /// activity's evaluation end up with one.
    /// </summary>
    void EvaluateMissionProgression() {
        for (int i = 0; i < mapLocations.Count; i++) {
            mapLocations[i].RegisterMissionAtLocation(null);
        }
        seedActivity.EvaluateStatus();
    }

    /// <summary>
    /// Records occupied locations as three parallel lists, where index i in each refers to the same
    /// location: its GameObject name, its activity's icon type as an int, and its activity's name.
    /// Does nothing before Start.
    /// </summary>
    public void SaveMapState() {
        if (mapLocations != null) {
            MapState save = new MapState();
            List<string> assetNames = new List<string>();
            List<int> activeMapLocationsIconType = new List<int>();
            List<string> activeMapLocationsMissionName = new List<string>();

            for (int i = 0; i < mapLocations.Count; i++) {
                if (mapLocations[i].locationOccupied) {
                    assetNames.Add(mapLocations[i].name);
                    activeMapLocationsIconType.Add((int)mapLocations[i].mapActivity.activityIconType);
                    activeMapLocationsMissionName.Add(mapLocations[i].mapActivity.name);
                }
            }
            save.activeMapLocations = assetNames;
            save.activeMapLocationsIconType = activeMapLocationsIconType;
            save.activeMapLocationsMissionName = activeMapLocationsMissionName;

            SaveControl.instance.SaveMapState(save);
        }
    }

    /// <summary>
    /// Also activates or deactivates the map navigation UI to match; does nothing before Start.
    /// </summary>
    public void SetLocationButtonsEnabled(bool isEnabled) {
        if (mapLocations != null) {

            for (int i = 0; i < mapLocations.Count; i++) {
                mapLocations[i].SetButtonsEnabled(isEnabled);
            }
            if (isEnabled) UITransitionMapNavigation.instance.Activate();
            else UITransitionMapNavigation.instance.Deactivate();
        }
    }

    public void DebugSetAllComplete() {
        seedActivity.DebugSetAllAsComplete();
    }

    /// <summary>
    /// A delay of exactly zero toggles every location's GameObject at once; any other value defers
    /// the same call by that many seconds through a coroutine.
    /// </summary>
    public void SetLocationButtonsHidden(bool hide, float delay = 0f) {
        if(delay == 0f) {
            for (int i = 0; i < mapLocations.Count; i++) {
                mapLocations[i].gameObject.SetActive(!hide);
            }
        }
        else {
            StartCoroutine(WaitThenSetLocationButtonsHidden(hide, delay));
        }
    }

    IEnumerator WaitThenSetLocationButtonsHidden(bool hide, float delay) {
        yield return new WaitForSeconds(delay);
        SetLocationButtonsHidden(hide, 0f);
    }

    /// <summary>
    /// Called with no argument, it sets every location to ActivityIconType.None.
    /// </summary>
    public void SetLocationsButtonsToIconType(MapActivityLocation.ActivityIconType type = MapActivityLocation.ActivityIconType.None) {
        for (int i = 0; i < mapLocations.Count; i++) {
            mapLocations[i].SetIconFromType(type);
        }
    }

    /// <summary>
    /// Saved form of the map; the three lists are parallel and are written together by
    /// SaveMapState.
    /// </summary>
    public class MapState {
        public List<string> activeMapLocations;
        public List<int> activeMapLocationsIconType;
        public List<string> activeMapLocationsMissionName;
    }

}
