/*
 * Base class for mission objectives. It holds inspector settings for rewards, exit unlocking and
 * follow-up level activities, and its virtual checks and game-event hooks do nothing by default,
 * so subclasses override only what they track. Completion is saved through SaveControl, keyed by
 * missionID or the UI name. Helpers unlock exits once on completion, build cached character
 * display names, and queue the follow-up activities with MasterControl at most once per Init.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0414
#pragma warning restore 0414

// Base class for mission objectives
public class MissionObjective : MonoBehaviour {

	[Header("Mission ID - do not change! If replacing a mission objective, give the new obj this ID (even if its something silly like 'defeat 5 zombots')")]
	public string missionID;

	public bool isPrimaryObjective;
	public int rewardCredits;
	public GemQuantity[] rewardGems;
	public string rewardPowerName;

	public bool completionUnlocksExitPoints;
	public bool secret;
	public List<LevelActivity> completeLevelActivies;

	/// <summary>
	/// Guards the two Register...LevelActivities methods so the activities are queued once; every
	/// Init call resets it.
	/// </summary>
	private bool registeredCompleteActivities;

	[Space(12)]
	public string optionalCustomMissionNameKey = ""; public bool hasCustomMissionObjectiveName {
		get {
			return !string.IsNullOrEmpty(optionalCustomMissionNameKey);
		}
	}

	public string optionalCustomMissionName = "";

	public int rewardTokens = 1;

	public bool useLocalization = true;

	// toggle me as needed:
	public static bool useMissionIDForSave = true; public string pendingString {
		get {
			return I2.Loc.ScriptLocalization.ObjectiveProgress.Pending;
		}
	}

	// internals..
	static Dictionary<CharacterType, string> cachedCharacterName;
	static Dictionary<CharacterType, string> cachedCharacterNamePlural;

	bool hasInit;
	bool hasRunCompletion;

	protected const float popUpMessageDisplayTime = 2.5f;

	/// <summary>
	/// Objectives already initialised by other code are not initialised again here.
	/// </summary>
	void Start() {
		if(!hasInit) Init();
	}

	public virtual void Init() {
		// Reset before the hasInit check, so even a repeat Init re-arms activity registration
		// while the first-time setup is skipped.
		registeredCompleteActivities = false;

		if(hasInit == true) {
			return;
		}
        hasInit = true;
	}

	public virtual bool CheckIsCompleted() {
		return false;
	}

	public virtual bool CheckIsFailed() {
		return false;
	}

	/// <summary>
	/// Looks the key up under the CustomObjectiveName/ prefix; the subclasses here call it only
	/// when hasCustomMissionObjectiveName is true.
	/// </summary>
	public virtual string GetUIMissionName() {
		// global default		
		return I2.Loc.ScriptLocalization.Get("CustomObjectiveName/" + optionalCustomMissionNameKey);
	}

	/// <summary>
	/// missionID is used when the static switch is on and the ID is non-empty; otherwise the text
	/// returned by GetUIMissionName becomes the save key.
	/// </summary>
	public virtual string GetSaveMissionName() {
		if(useMissionIDForSave && missionID != null && missionID.Length > 0) {
			return missionID;
		}

		return GetUIMissionName();
	}

	public virtual string GetUIMissionProgress() {
		return I2.Loc.ScriptLocalization.ObjectiveProgress.InProgress; // not used in this default class - usually a dynamic element for advancement %complete
	}

	/// <summary>
	/// Wraps the localised word in a rich-text color tag whose hex comes from TTEColors.
	/// </summary>
	public virtual string GetUITextComplete() {
		return "<color=#" + TTEColors.instance.GetCompleteColorHex() + ">" + I2.Loc.ScriptLocalization.ObjectiveProgress.Complete + "</color>";
	}

	public virtual string GetUITextFailed() {
		return "<color=#" + TTEColors.instance.GetFailedColorHex() + ">" + I2.Loc.ScriptLocalization.ObjectiveProgress.Failed + "</color>";
	}

	public virtual string GetUIStatusUpdate() {
		return ""; // not used in this default class - useful for updating a pending mission objective with progress (eg get 3 more gems)
	}

	// events to check for mission goals comp/failure:

	public virtual void CharacterKilled(CharacterStateControl character) {}
	public virtual void CharacterRevived(CharacterStateControl character) {}
	public virtual void PlayerExited(CharacterStateControl characterExited) {}
	public virtual void RoundComplete() {}
	public virtual void TurnComplete() {}
	public virtual void PickedUpItem(PickupControl.PickupType pickupType) {}
	public virtual void CollectedTile(CollectibleType collectibleType) {}
	public virtual void NotifyCompletedIfEnabled() {}
	public virtual void SpecialPowerUsed(SpecialPower power, PlayerStateControl playerWhoUsedPower) {}
	public virtual void SpecialPowerUsedOnTarget(SpecialPower power, CharacterStateControl target) {}
	public virtual void SpecialPowerCostPaid(SpecialPower power, PlayerStateControl playerWhoUsedPower) {}
	public virtual void CharacterDamaged(CharacterStateControl character) {}
	public virtual void CharacterTurnBegins(CharacterStateControl character) {}
	public virtual void MadeAttack(int damage, CharacterStateControl victim, MonoBehaviour damageSource) {}
	public virtual void MadeMove(int tileCount) {}
	public virtual void GotWarm(PlayerStateControl player) {}
	public virtual void SniperEvaded(PlayerStateControl player) {}


	/// <summary>
	/// Its body runs once per instance, and exits are unlocked only when
	/// completionUnlocksExitPoints is set.
	/// </summary>
	public virtual void OnCompleted() {
		if(!hasRunCompletion) {
			hasRunCompletion = true;
            if(completionUnlocksExitPoints) {
                UnlockExitPoints();
            }
        }
	}

	/// <summary>
	/// Unlocks every locked ExitPoint in the scene with the localised get-to-the-exit text; exits
	/// already unlocked are left alone.
	/// </summary>
	protected void UnlockExitPoints() {
        ExitPoint[] exits = GameObject.FindObjectsOfType<ExitPoint>();
        foreach (ExitPoint ex in exits) {
            if (ex.IsLocked()) {
                ex.Unlock(I2.Loc.ScriptLocalization.ObjectiveName.GetToTheExit);
            }
        }
    }

	/// <summary>
	/// Completion is stored per level name and save mission name, so changing missionID breaks the
	/// link to existing saves.
	/// </summary>
	public virtual bool GetMissionSavedComplete(string levelName) {
        return SaveControl.instance.GetMissionComplete(levelName, GetSaveMissionName());
	}

    public virtual void SaveMissionComplete(string levelName, bool isComplete = true) {
        SaveControl.instance.SetMissionComplete(levelName, GetSaveMissionName(), isComplete);
    }


	/// <summary>
	/// Returns a type's singular or plural display name, cached per form. Any returns the generic
	/// Enemy or Enemies text without caching. Other types load their prefab via
	/// ManageEnemies.EnemyResourceString and use its display name. The generic text is used when
	/// the resource string is empty, the asset doesn't load or the name is empty. The first result
	/// for each type is reused from then on.
	/// </summary>
	public string GetNameOfCharacter(CharacterType type, bool pluralize) {
        
        if(cachedCharacterName == null) {
        	cachedCharacterName = new Dictionary<CharacterType, string>();
        }

        if(cachedCharacterNamePlural == null) {
        	cachedCharacterNamePlural = new Dictionary<CharacterType, string>();
        }

        if(pluralize) {
            if(cachedCharacterNamePlural.ContainsKey(type)) {
                return cachedCharacterNamePlural[type];
            }
        }
        else {
            if(cachedCharacterName.ContainsKey(type)) {
                return cachedCharacterName[type];
            }
        }

		string theName = pluralize ? I2.Loc.ScriptLocalization.Things.Enemies : I2.Loc.ScriptLocalization.Things.Enemy;

        if(type == CharacterType.Any) {
			return theName;
		}

        string resourceString = ManageEnemies.EnemyResourceString(type);

        if(!string.IsNullOrEmpty(resourceString)) {
            CharacterStateControl res = Resources.Load<CharacterStateControl>(resourceString);
            if(res != null) {
                if(!pluralize) {
					string n = res.characterNameForDisplay;
						
                    if(!string.IsNullOrEmpty(n)) {
						theName = n;
					}
                }
                else {
					string n = res.characterPluralNameForDisplay;
						
                    if(!string.IsNullOrEmpty(n)) {
						theName = n;
					}
                }
            }
        }
        
        if(pluralize) {
            cachedCharacterNamePlural[type] = theName;
        }
        else {
            cachedCharacterName[type] = theName;
        }
        
        return theName;
    }

	protected void RegisterTurnCompleteLevelActivities() {
		if(!registeredCompleteActivities) {
			registeredCompleteActivities = true;
			for (int i = 0; i < completeLevelActivies.Count; i++) {

				// CHANGE- DONT AUTO ACTIVATE PLAYER COMPLETION OBJECTIVES...
				if(MasterControl.instance.currCharacter is PlayerStateControl && MasterControl.instance.currCharacter.numActionsRemainThisTurn > 0) {
					MasterControl.instance.RegisterPlayerActionEndActivity(completeLevelActivies[i]);
				}
				else {
					MasterControl.instance.RegisterTurnCompleteActivity(completeLevelActivies[i]);	
				}
			}
		}
	}

	/// <summary>
	/// Uses the same one-time guard, but the activities run when the round completes.
	/// </summary>
	protected void RegisterRoundCompleteLevelActivities() {
		if(!registeredCompleteActivities) {
			registeredCompleteActivities = true;
			for (int i = 0; i < completeLevelActivies.Count; i++) {
				MasterControl.instance.RegisterRoundCompleteActivity(completeLevelActivies[i]);	
			}
		}
	}

	public virtual void AddedAsNewPrimary() {}

}
