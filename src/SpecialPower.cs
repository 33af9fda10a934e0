/*
 * Base behaviour for a character's special powers: it tracks a collected resource against
 * powerCost and an action-point cost, reports readiness, and offers default hooks that subclasses
 * override for game events. Init wires the power to its character's collectible, justice-coin and
 * death events, and for players it seeds the charge from save data or mastery level. Matching
 * pickups then raise the charge up to powerCost. SpecialActivated asks the character to start the
 * power once IsReady passes, and PayCost empties the charge and deducts action points. Static
 * helpers format localized UI strings, and ShowSpecialInfo/HideSpecialInfo and HideUI/ShowUI are
 * paired setup and teardown calls around targeting.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using static I2.Loc.ScriptLocalization;

public abstract class SpecialPower : MonoBehaviour
{
    /// <summary>
    /// Which resource charges the power. CompareCollectibleTypeToSpecialType maps the four
    /// collectible kinds to the first four values, while Justice is charged only through
    /// JusticeCoinCollected.
    /// </summary>
    public enum SpecialType
    {
        Health,
        Will,
        Melee,
        Ranged,
        Justice
    }

    /// <summary>
    /// Outcome reported by GetReadyStatus. The Need* values name the resource that is still short,
    /// chosen from powerType.
    /// </summary>
    public enum ReadyStatus
    {
        Ready,
        UnknownNotReady,
        NeedHand,
        NeedEye,
        NeedHeart,
        NeedMind,
        NeedJustice,
        NeedAction,
        BlockedByEffect,
        Revoked,
        NoTarget, // NOTE: Not yet used
        AlreadyActive,
        MaxHealth,
    }

    /// <summary>
    /// Result of GetReadyStatus. haveResource and costResource are filled only for the Need*
    /// resource cases and NeedAction, and stay 0 otherwise.
    /// </summary>
    public struct ReadyStatusInfo
    {
        public ReadyStatus status;
        public int haveResource;
        public int costResource;
    };

    /// <summary>
    /// Read by Init, the collection handlers, PayCost and the readiness text to decide which
    /// resource this power uses.
    /// </summary>
    [SerializeField]
    protected SpecialType powerType;

    public int sortingGroup;

    [Range(1, 5)]
    [Header("DEPRECATED - Set level to change cost: 1=200, 2=500, 3=1000, 4=1500, 5=2500. NOTE: Check SpecialPowerResourceControl for current values, or to change them.")]
    public int costLevel;

    [Space(10)]
	public int powerCost = 5;
    public int goldCost = 500;
	/// <summary>
	/// Action points that IsReady requires to remain this turn and that PayCost deducts.
	/// </summary>
	public int actionPointCost;
	/// <summary>
	/// Resource gathered so far. The pickup and coin handlers cap it at powerCost, PayCost and
	/// Drain reset it to 0, and SetReadyInstantly fills it.
	/// </summary>
	private int powerCollected;

    public Sprite uiIcon;
    public Sprite uiIconRevoked;


    public bool playStandardActivateFX = true;
    public bool playAnimationOnActivate = true;
    /// <summary>
    /// Played on successful activation when non-empty, delayed by sfxDelay seconds.
    /// </summary>
    public string sfxActivate;
    public float sfxDelay;
    /// <summary>
    /// Played from the base CharacterAttackInit when non-empty, delayed by sfxAttackInitDelay
    /// seconds.
    /// </summary>
    public string sfxAttackInit;
    public float sfxAttackInitDelay;

    [SerializeField][Header("In some cases this is set by code - so check if changing has no effect.")]
    private AttackEffectiveness effectivenessOrganic = AttackEffectiveness.Normal;
    [SerializeField]
    private AttackEffectiveness effectivenessCyber = AttackEffectiveness.Normal;
    [SerializeField]
    private AttackEffectiveness effectivenessMutant = AttackEffectiveness.Normal;

    /// <summary>
    /// Set through Revoke. GetReadyStatus reports Revoked while it is true.
    /// </summary>
    public bool disabledByLevelActivity;

    /// <summary>
    /// Identifier assigned through SetPowerID after the power is created, and returned by
    /// GetPowerID for lookups.
    /// </summary>
    private string powerID;

    protected CharacterStateControl characterStateController;
    /// <summary>
    /// True while the power is running. IsReady and GetReadyStatus both refuse activation while it
    /// is set, and Init clears it.
    /// </summary>
    protected bool isActive = false;

    /// <summary>
    /// Utility to format string values for UI
    /// </summary>
    /// <param name="range">The range</param>
    /// <returns></returns>
    public static string FormatRangeString(int range)
    {
        // Any range of 8 or more is shown as unlimited. For example, 3 gives "3 " followed by the
        // tile-radius suffix.
        return range >= 8 ? Power.UnlimitedRange : range.ToString() + " " + Power.NumTileRadiusRange;
    }

    /// <summary>
    /// Utility to format string values for UI
    /// </summary>
    /// <param name="damage">The damage</param>
    /// <returns></returns>
    public static string FormatDamageString(int damage)
    {
        return damage + " " + Power.NumHPDamage;
    }

    /// <summary>
    /// Utility to format string values for UI
    /// </summary>
    /// <param name="duration">The duration</param>
    /// <returns></returns>
    public static string FormatDurationString(int duration)
    {
        // Only exactly 1 uses the singular suffix, so 0 and 2 both use the plural form.
        return duration == 1 ? "1 " + Power.NumTurnDurationSingular : duration.ToString() + " " + Power.NumTurnDuration;
    }

    /// <summary>
    /// Utility to format string values for UI
    /// </summary>
    /// <param name="duration">The duration</param>
    /// <returns></returns>
    public static string FormatRoundDurationString(int duration)
    {
        // Substitutes the count for "#" in the plural template, so 4 yields that template with 4
        // in place of the #.
        return duration == 1 ? Power_Duration.OneRound : Power_Duration.NumRounds.Replace("#", duration.ToString());
    }

    /// <summary>
    /// Utility to format string values for UI
    /// </summary>
    /// <param name="damage">The damage</param>
    /// <param name="splashDamage">The splash damage</param>
    /// <returns></returns>
    public static string FormatDamageAndSplashString(int damage, int splashDamage)
    {
        return damage + " " + Power.TargetDamage + " / " + splashDamage + " " + Power.SplashDamage;
    }

    /// <summary>
    /// Standard init for power.
    /// </summary>
    public virtual void Init(CharacterStateControl characterStateController)
    {
        // The owner is stored first because every later check and handler reads it.
        this.characterStateController = characterStateController;
        // Hooks the charge handlers to the character's pickup and justice-coin events, and the
        // death hook to its model's killed event.
        characterStateController.collectiblePickedUpEvents += PickedCollected;
        characterStateController.justiceCoinCollectedEvents += JusticeCoinCollected;
        characterStateController.characterModelRef.characterKilledEvents += CharacterModelKilled;

        // Only players carry progress over: Justice powers start from saved justice coins, and
        // others start from the mastery level. Non-players start empty.
        if (characterStateController is PlayerStateControl)
        {
            PlayerStateControl playerStateController = characterStateController as PlayerStateControl;
            if (powerType == SpecialType.Justice)
            {
                powerCollected = SaveControl.instance.GetJusticeCoins(playerStateController.playerType);
            }
            else
            {
                powerCollected = playerStateController.powerMasteryLevel;
            }

            if (this.powerType == SpecialType.Justice)
            {
                // For example, a cost of 5 with swiftJusticeLevel 2 gives 3, and levels of 5 or
                // more still leave a cost of 1.
                this.powerCost = Mathf.Max(1, this.powerCost - characterStateController.swiftJusticeLevel);
            }
        }
        else
        {
            powerCollected = 0;
        }

        // Resets the running flag so a previous activation cannot block IsReady.
        isActive = false;
    }

    /// <summary>
    /// Virtual function that power button signal can be routed to.
    /// </summary>
    public virtual void SpecialActivated()
    {
        // Activation needs both IsReady and the character accepting the power, and only then are
        // the sound and model effects triggered. No cost is paid here.
        if (IsReady())
        {
            if (characterStateController.ActivateSpecialPower(this))
            {
                if (!string.IsNullOrEmpty(sfxActivate))
                {
                    MasterAudio.PlaySound(sfxActivate, 1f, null, sfxDelay);
                }
                characterStateController.characterModelRef.SpecialPowerActivated(this);
            }
        }
    }
    
	protected void PayCost()
	{
		// Clears the whole charge, however much was collected.
		powerCollected = 0;
		// Action points are deducted for every character, but the save, justice-coin and level
		// notifications below run only for players.
		characterStateController.numActionsRemainThisTurn -= actionPointCost;

        if (characterStateController is PlayerStateControl)
        {
            PlayerStateControl playerStateController = characterStateController as PlayerStateControl;
            playerStateController.SpecialPowerCostPaid();

            if (powerType == SpecialType.Justice)
            {
                // The Justice charge is also kept in save data through JusticeCoinPickedUp, so it
                // is cleared there too, keeping the two in step with Init's reload.
                SaveControl.instance.ClearJusticeCoins(playerStateController.playerType);
            }

            MasterControl.instance.currLevelControl.SpecialPowerCostPaid(this, playerStateController);
        }
    }

    private void PickedCollected(Collectible collectible)
    {
        // Only collectibles of this power's own type count. With a cost of 3 and 3 already
        // collected, a fourth pickup leaves the charge at 3.
        if (CompareCollectibleTypeToSpecialType(powerType, collectible.type))
        {
            powerCollected++;
            if (powerCollected > powerCost)
            {
                powerCollected = powerCost;
            }
        }
    }

    /// <summary>
    /// Charges Justice powers from coins and records each pickup in save data. The first time the
    /// power reads as ready, a one-off conversation may be shown.
    /// </summary>
    public void JusticeCoinCollected(CharacterStateControl character)
    {
        if (powerType == SpecialType.Justice)
        {
            powerCollected++;
            if (powerCollected > powerCost)
            {
                powerCollected = powerCost;
            }

            if (character is PlayerStateControl)
            {
                PlayerStateControl playerStateController = character as PlayerStateControl;
                // The save call receives powerCost along with the player type.
                SaveControl.instance.JusticeCoinPickedUp(playerStateController.playerType, powerCost);
            }

            if (IsReady())
            {
                SaveControl saveControl = SaveControl.instance;
                // The conversation plays once: both save flags are flipped and saved right after,
                // so later coins skip it. The flags are set even when no level is loaded to show
                // it in.
                if (!saveControl.HasDoneJusticeChargedConvo() && saveControl.GetCanNagJusticeCharged())
                {
                    LevelControl levelControl = MasterControl.instance.currLevelControl;
                    if (levelControl != null)
                    {
                        levelControl.ShowMidTurnConversation("Comic/Ch1/0.00.D", 1f);
                    }
                    saveControl.SetHasDoneJusticeChargedConvo(true);
                    saveControl.SetCanNagJusticeCharged(false);
                    saveControl.Save();
                }
            }
        }
    }

    /// <summary>
    /// Justice has no collectible case, so this returns false for Justice powers. Unmatched
    /// collectible types also return false.
    /// </summary>
    public static bool CompareCollectibleTypeToSpecialType(SpecialType powerType, CollectibleType collectibleType)
    {
        switch (collectibleType)
        {
            case CollectibleType.Melee:
                return powerType == SpecialType.Melee;
            case CollectibleType.Ranged:
                return powerType == SpecialType.Ranged;
            case CollectibleType.Health:
                return powerType == SpecialType.Health;
            case CollectibleType.Will:
                return powerType == SpecialType.Will;
            default:
                return false;
        }
    }

	/// <summary>
	/// Fraction of the cost collected, so 2 of 5 gives 0.4. The zero check returns 0 before
	/// dividing, so a powerCost of 0 with nothing collected gives 0 rather than NaN.
	/// </summary>
	public float percentReadyToActivate
	{
		get
		{
			if (powerCollected == 0) return 0;

			return (float)powerCollected / (float)powerCost;
		}
	}

	public virtual bool IsActive()
	{
		return isActive;
	}

	/// <summary>
	/// Ready requires a caster, no current activation, no blocking persistent effect, a full charge
	/// and enough action points.
	/// </summary>
	public virtual bool IsReady()
	{
        // Occurs in editor, until I can fix scene management
        if (characterStateController == null)
        {
            return false;
        }

		if (isActive)
        {
            return false;
        }

        if (!characterStateController.persistentStateControl.CanUsePower())
        {
            return false;
        }

        // For example, a cost of 5 with 5 collected, but actionPointCost 1 and 0 actions left,
        // returns false.
        return powerCollected >= powerCost && characterStateController.numActionsRemainThisTurn >= actionPointCost;
	}

    /// <summary>
    /// Takes one unit only from a partial charge. Full and empty charges are both left as they are,
    /// so 3 of 5 becomes 2 while 5 of 5 stays 5.
    /// </summary>
    public void SubtractHotswapCostFromPower()
    {
        if (powerCollected >= powerCost)
        {
            return;
        }

        if (powerCollected == 0)
        {
            return;
        }

        powerCollected--;
    }

	/// <summary>
	/// Checks run in priority order and the first failing one sets the status. For example, an
	/// active power reports AlreadyActive even when it is also uncharged.
	/// </summary>
	public virtual void GetReadyStatus(out ReadyStatusInfo statusInfo)
	{
		ReadyStatusInfo readyStatusInfo = new ReadyStatusInfo();

        // Occurs in editor, until I can fix scene management
        if (characterStateController == null)
        {
            readyStatusInfo.status = ReadyStatus.UnknownNotReady;
        }
        else if (isActive)
        {
            readyStatusInfo.status = ReadyStatus.AlreadyActive;
        }
        else if (disabledByLevelActivity)
        {
            readyStatusInfo.status = ReadyStatus.Revoked;
        }
        else if (!characterStateController.persistentStateControl.CanUsePower())
        {
            readyStatusInfo.status = ReadyStatus.BlockedByEffect;
        }
        else if (powerCollected < powerCost)
        {
            // The missing resource is named from powerType. haveResource and costResource let the
            // UI show progress such as 2/5.
            if (powerType == SpecialType.Health)
            {
                readyStatusInfo.status = ReadyStatus.NeedHeart;
            }
            else if (powerType == SpecialType.Justice)
            {
                readyStatusInfo.status = ReadyStatus.NeedJustice;
            }
            else if (powerType == SpecialType.Melee)
            {
                readyStatusInfo.status = ReadyStatus.NeedHand;
            }
            else if (powerType == SpecialType.Ranged)
            {
                readyStatusInfo.status = ReadyStatus.NeedEye;
            }
            else if (powerType == SpecialType.Will)
            {
                readyStatusInfo.status = ReadyStatus.NeedMind;
            }
            else
            {
                readyStatusInfo.status = ReadyStatus.UnknownNotReady;
            }

			readyStatusInfo.haveResource = powerCollected;
			readyStatusInfo.costResource = powerCost;
        } 
        else if (characterStateController.numActionsRemainThisTurn < actionPointCost)
        {
            // Reached only with a full charge, so the shortage reported is action points, with the
            // current count against the cost.
            readyStatusInfo.status = ReadyStatus.NeedAction;
			readyStatusInfo.haveResource = characterStateController.numActionsRemainThisTurn;
			readyStatusInfo.costResource = actionPointCost;
        }
        else
        {
            readyStatusInfo.status = ReadyStatus.Ready;
        }

        statusInfo = readyStatusInfo;
	}

    /// <summary>
    /// These defaults are placeholders that subclasses override with localized text.
    /// </summary>
    public virtual string GetPowerName()
    {
        return "UNDEFINED!";
    }

    public virtual string GetPowerTypeText()
    {
        return GetPowerTypeText(powerType);
    }

    public static string GetPowerTypeText(SpecialType powerType)
    {
        switch (powerType)
        {
            case SpecialType.Melee:
                return Power.HandType;
            case SpecialType.Ranged:
                return Power.EyeType;
            case SpecialType.Health:
                return Power.HeartType;
            case SpecialType.Will:
                return Power.MindType;
            case SpecialType.Justice:
                return Power.JusticeType;
            default:
                // Logs an error and returns a placeholder for any enum value not covered above.
                Debug.LogError("Unhandled special power type! Investigate this, did a new value get added to the enum?");
                return "UNKNOWN!";
        }
    }

    public virtual string GetDescription()
    {
        return "UNDEFINED!";
    }

    public virtual string GetDamageString()
    {
        return Power.NotApplicable;
    }

    /// <summary>
    /// Used by powers which have a more detailed description of their damage
    /// </summary>
    /// <returns></returns>
    public virtual string GetDetailedDamageString()
    {
        return GetDamageString();
    }

    public virtual string GetRangeString()
    {
        return Power.NotApplicable;
    }

    public virtual string GetDurationString()
    {
        return Power.InstantDuration;
    }

    public virtual AttackEffectiveness GetEffectivenessOrganic()
    {
        return effectivenessOrganic;
    }

    public virtual AttackEffectiveness GetEffectivenessCyber()
    {
        return effectivenessCyber;
    }

    public virtual AttackEffectiveness GetEffectivenessMutant()
    {
        return effectivenessMutant;
    }

    public virtual bool ShouldShowPowerDisplay()
    {
        return false;
    }

    #region GameControl delegate callbacks to override

    /// <summary>
    /// These coroutine hooks finish at once by default, so a subclass only overrides the events it
    /// reacts to.
    /// </summary>
    public virtual IEnumerator CharacterPowerActivated()
    {
        yield break;
    }

    public virtual IEnumerator CharacterTurnBegins()
    {
        yield break;
    }

    public virtual IEnumerator CharacterPointsCollected(CollectibleType type, int number = 1)
    {
        yield break;
    }

    public virtual IEnumerator CharacterMovementInit()
    {
        yield break;
    }

    public virtual IEnumerator CharacterMovement()
    {
        yield break;
    }

    public virtual IEnumerator CharacterMovementCompleted()
    {
        yield break;
    }

    /// <summary>
    /// Unlike the other hooks, the base version plays the attack sound, so an override that does
    /// not run the base version gives no sound.
    /// </summary>
    public virtual IEnumerator CharacterAttackInit(CharacterStateControl attackThisCharacter)
    {
        if (!string.IsNullOrEmpty(sfxAttackInit))
        {
            MasterAudio.PlaySound(sfxAttackInit, 1f, null, sfxAttackInitDelay);
        }
        yield break;
    }

    public virtual IEnumerator CharacterKilled(CharacterStateControl killedCharacter)
    {
        yield break;
    }

    public virtual void OwnerKilled()
    {
    }

    /// <summary>
    /// The defaults leave attack strength unchanged: add 0, multiply by 1.
    /// </summary>
    public virtual void CharacterAttackStrengthAdjustments(CharacterStateControl attackThisCharacter, out float attackAddition, out float attackMultiplier)
    {
        attackAddition = 0.0f;
        attackMultiplier = 1.0f;
    }

    public virtual IEnumerator CharacterAttackExecuted(CharacterStateControl attackThisCharacter)
    {
        yield break;
    }

    /// <summary>
    /// The default multiplier of 1, with the damage UI shown, leaves the damage unchanged.
    /// </summary>
    public virtual float GetDamageMultiplier(MonoBehaviour damageDealer, int damage, out bool hideDamageUI)
    {
        hideDamageUI = false;
        return 1.0f;
    }

    public virtual int GetAttackScoreModificationOnDamage(int damage)
    {
        return 0;
    }

    public virtual IEnumerator CharacterTurnEnds()
    {
        yield break;
    }
    #endregion

    /// <summary>
    /// Subscribed in Init to the model's killed event, and empty by default.
    /// </summary>
    public virtual void CharacterModelKilled()
    {

    }

    public void SetReadyInstantly()
    {
        // Fills the charge to exactly powerCost without touching action points or save data.
        powerCollected = powerCost;
    }

    public virtual string GetAttackUIPrefix(CharacterStateControl targetCharacter)
    {
        return "";
    }

    public virtual bool ForceCriticalHit(CharacterStateControl targetCharacter)
    {
        return false;
    }

    public virtual bool ReflectProjectiles(Projectile whichProjectile)
    {
        return false;
    }

    public virtual MasterControl.OverWatchAction CheckForOverwatchAction(CharacterStateControl targetCharacter)
    {
        return null;
    }

    public virtual SpecialType GetPowerType()
    {
        return powerType;
    }

    /// <summary>
    /// Square-area check: both row and column distance must be within range, so a diagonal counts
    /// as one step. A range larger than both field dimensions returns true at once.
    /// </summary>
    public bool FieldElementInRange(FieldElement testObject, FieldElement fromElement, int range)
    {
        if (range > GameField.instance.GameFieldRows && range > GameField.instance.GameFieldCols)
        {
            return true;
        }

        int colDiff = Mathf.Abs(testObject.FieldElementCol - fromElement.FieldElementCol);
        int rowDiff = Mathf.Abs(testObject.FieldElementRow - fromElement.FieldElementRow);

        // For example, from row 2, column 2 with range 1, the tile at row 3, column 3 passes, but
        // the tile at row 2, column 4 does not.
        return colDiff <= range && rowDiff <= range;
    }

    /// <summary>
    /// Extra visuals for special powers. The functions:
    /// 
    /// ShowSpecialInfo
    /// HideSpecialInfo
    /// 
    /// are intended to be called immediately before you execute UICrosshair::Init, and when you hide the crosshair or power activity as part of
    /// the power in code OUTSIDE of UICrosshair.
    /// </summary>
    /// <param name="tip">The text which should appear at the top power info instructions area</param>
    public void ShowSpecialInfo(string tip, List<GameObject> includeInTint = null, List<GameObject> excludeFromTint = null, 
        FlashFXControl.RenderBehaviour renderBehaviour = FlashFXControl.RenderBehaviour.LightmappedGeo)
    {
        // Occlusion lists are handed to the flash effect before the fade starts, so the tint
        // honours them from the first frame.
        if (includeInTint != null)
        {
            FlashFXControl.instance.SetupSpecialCaseOcclusion(includeInTint, true);
        }

        if (excludeFromTint != null)
        {
            FlashFXControl.instance.SetupSpecialCaseOcclusion(excludeFromTint, false);
        }

        // Fades the scene toward the platform's special UI colour over 0.5 seconds.
        FlashFXControl.instance.FadeToColor(TTEColors.instance.specialUIColorPerPlatform, 0.5f, FlashFXControl.ColorBehaviour.Blend, renderBehaviour, false);

        UISpecialInfo.instance.Activate(tip, UISpecialInfo.Position.Top);

        // Disable the floor item for each element in the character turn list
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Floor-item markers are hidden for every character in the turn list, and
            // HideSpecialInfo shows them again.
            MasterControl.instance.characterTurnList[i].characterFieldElement.ShowFloorHasItem(false);
        }

        EnvironmentControl.instance.activeObjectFX.Disable();
    }

    /// <summary>
    /// Remove any things applied by ShowSpecialInfo
    /// </summary>
    public void HideSpecialInfo()
    {
        // Reverses ShowSpecialInfo step by step: tint, info panel, floor markers and environment
        // effects.
        FlashFXControl.instance.ResetColor();

        UISpecialInfo.instance.Deactivate();

        // Enable floor items again
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            MasterControl.instance.characterTurnList[i].characterFieldElement.ShowFloorHasItem(true);
        }

        EnvironmentControl.instance.activeObjectFX.Enable();
    }

    /// <summary>
    /// Eliminate some specific character related UI.
    /// </summary>
    /// <param name="hideLOS">Whether to hide the character vision display as well</param>
    public void HideUI(bool hideLOS = true)
    {
        // HideUI and ShowUI form a pair. ShowUI always resets vision, even when HideUI was called
        // with hideLOS false.
        if (hideLOS)
        {
            characterStateController.characterVision.Deactivate();
        }

        characterStateController.characterModelRef.HealthBarDeactivate();
        characterStateController.characterModelRef.uiHealthBar.HideActionIndicators(characterStateController);

        UITransitionGame.instance.Deactivate();
    }

    /// <summary>
    /// Restore everything HideUI did
    /// </summary>
    public void ShowUI()
    {
        characterStateController.ResetCharacterVision();
        characterStateController.characterModelRef.HealthBarActivate();
        characterStateController.characterModelRef.uiHealthBar.ShowActionIndicators(characterStateController);

        UITransitionGame.instance.Activate();
        UITransitionGame.instance.ActivatePlayerCharacterUI(characterStateController);
    }

    public void SetPowerID(string id)
    {
        this.powerID = id;
    }

    public string GetPowerID()
    {
        return powerID;
    }

    public void Drain()
    {
        // Empties the charge without touching action points, save data or the level notifications
        // that PayCost performs.
        powerCollected = 0;
    }

    public virtual void DeactivatePowerIfActive()
    {
    }

    /// <summary>
    /// Disables or re-enables the power through level activity.
    /// </summary>
    /// <param name="revoked"></param>
    public void Revoke(bool revoked)
    {
        this.disabledByLevelActivity = revoked;
    }

    protected List<GameObject> CreateListOfAllCharactersExceptCaster()
    {
        List<GameObject> filterOutCharacters = new List<GameObject>();
        for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
        {
            // Compared by reference, so only the caster's own controller is left out. The list
            // holds the model GameObjects of everyone else.
            if (MasterControl.instance.characterTurnList[i] != characterStateController)
            {
                filterOutCharacters.Add(MasterControl.instance.characterTurnList[i].characterModelRef.gameObject);
            }
        }

        return filterOutCharacters;
    }

    public CharacterStateControl GetCharacterStateControl()
    {
        return characterStateController;
    }

    /// <summary>
    /// This is used in UITargetIndicators::TileHoverLogic .
    /// </summary>
    /// <returns>IMPORTANT: Each new item needs to be seperated with a space</returns>
    public string CreateTileCostText()
    {
        // Builds the cost text in two parts. The action-point part always begins with a space,
        // even when no resource part comes before it.
        string result = "";

        if (this.powerCost > 0)
        {
            // Wraps the resource cost in a rich-text colour tag using the hex colour for this
            // power's type, for example a coloured "5 " followed by the type label.
            result += "<color=#" + TTEColors.instance.GetSpecialColorHex(this.GetPowerType()) + ">";

            result += powerCost + " " + GetPowerTypeText();

            result += "</color>";
        }

        if (this.actionPointCost > 0)
        {
            // Exactly 1 uses its own text. Otherwise the count replaces <NUM>, for example 2 for a
            // two-point cost.
            if (this.actionPointCost == 1)
            {
                result += " " + Power.TileCost1AP;
            }
            else
            {
                result += " " + Power.TileCostMultipleAP.Replace("<NUM>", actionPointCost.ToString());
            }
        }

        return result;
    }
}
