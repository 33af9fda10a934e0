/*
 * Runs a player-controlled character through its turn phases on top of CharacterStateControl. Init
 * hooks the sibling SelectionControl's events, then either loads saved stats or applies difficulty
 * bonuses to the prefab values, and sets up special powers. During the evaluate-turn coroutine, a
 * per-frame loop reacts to state that input callbacks leave behind: the click handler records an
 * attack target, the selection callback records a movement path, and a pending power in
 * activateRequestedSpecialPower is run. currInputState is the handshake between those callbacks
 * and the loop. GetCharacterInfo and ApplyStats convert stats and the equipped weapon to and from
 * a CharacterInfo record.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using System.Linq;

public class PlayerStateControl : CharacterStateControl
{
    /// <summary>
    /// Fetched from the same GameObject in Init, and all player input for the turn comes through
    /// it.
    /// </summary>
    [HideInInspector] public SelectionControl selectionControlRef;

    public PlayerType playerType;
    public string playerClassName;
    /// <summary>
    /// When true, Init skips saved stats and the default-stat setup, and instead adds
    /// Easy-difficulty health bonuses to the prefab's own values.
    /// </summary>
    public bool usePrefabStatsOnly;
    public int BaseMaxHealth;

    /// <summary>
    /// Write-only and forwarded to the selection control, which is assigned in Init, so it needs
    /// Init to have run first.
    /// </summary>
    public bool disablePlayerInput
    {
        set { selectionControlRef.DisablePlayerInput(value); }
    }

    [Space(10)]
    public string defaultPower0;
    public string defaultPower1;
    public string defaultPower2;
    public string defaultPower3;
    public string defaultPowerJustice;

    /// <summary>
    /// Used by ApplyStats: when the CharacterInfo has no weapon name and this is false, the current
    /// weapon is destroyed; when true the prefab's weapon is kept.
    /// </summary>
    [Space(10)] public bool debugUsePrefabWeaponIfNoneSpecified = true;
    public bool debugForceUseExistingWeapon;

    /// <summary>
    /// Raised each time the evaluate loop reopens input while actions remain.
    /// </summary>
    public CharacterEvent waitingForInputEvents;

    /// <summary>
    /// Cleared by ActivateSpecialPower whenever a Justice-type power is successfully activated.
    /// </summary>
    public bool hasPowerSwapToken;

    public CraftedGem[] debugCraftedGem;

    public PowerUsed powerUsedEvents;

    /// <summary>
    /// Reset at the start of each phase, and set by a move, an attack attempt or a paid power cost;
    /// read through HasMadeAnAction.
    /// </summary>
    private bool hasMadeActionThisTurn;
    /// <summary>
    /// Written by both the input callbacks and the evaluate loop; WaitingForInput stops the loop
    /// from reopening input every frame.
    /// </summary>
    private EvaluateTurnInputState currInputState;
    /// <summary>
    /// Captured by HandleElementClickedEvent and consumed by the loop's AttackReceived branch.
    /// </summary>
    private FieldElement attackThisFieldElement;
    private Character attackThisCharacter;

    public bool validSniperTarget { get; private set; }

    /// <summary>
    /// Powers are instantiated right after base.Init but only initialised after stats are loaded or
    /// adjusted, so specialPowerControl.Init sees final stats. The attack score is recomputed last,
    /// after stats and any weapon swap.
    /// </summary>
    public override void Init(FieldElement spawnFieldElement)
    {
        if(!usePrefabStatsOnly) {
            SaveControl.instance.SetupDefaultCharacterStatsIfNecessary();
        }

        selectionControlRef = GetComponent<SelectionControl>();
        selectionControlRef.SelectionUpdatedEvent += HandleSelectionUpdatedEvent;
        selectionControlRef.elementClickedEvent += HandleElementClickedEvent;
        preSpawned = MasterControl.instance.currLevelControl.prespawnPlayerCharacters;

        base.Init(spawnFieldElement);

        specialPowerControl = GetComponentInChildren<SpecialPowerControl>();

        if (specialPowerControl != null) {
            specialPowerControl.InstantiatePowers(this);
        }

        if(!usePrefabStatsOnly) {
            // Stats are loaded only if a save flag exists for this player type; fullHealth true
            // makes current health equal the loaded maximum.
            if (SaveControl.instance.GetBool("HAS_STATS_" + playerType.ToString())) {
                CharacterInfo loadedInfo = SaveControl.instance.LoadPlayerStats(playerType);
                ApplyStats(loadedInfo, true);
                ResetModStats();
            }
        } else {
            // On Easy, maxHealth gains a flat bonus plus HPGainedPerPerkEasyBonus per hpBoostLevel
            // (level 2 adds it twice), and 30 more for Servitor or Prime; health is then refilled.
            // Other difficulties leave prefab health untouched.
            if(SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy) {

                maxHealth += CharacterInfo.easyMaxHealthBonus;
                maxHealth += Perk.HPGainedPerPerkEasyBonus * hpBoostLevel;
                if(playerType == PlayerType.Servitor || playerType == PlayerType.Prime) {
                    maxHealth += 30;
                }

                currHealth = maxHealth;
            }
        }

        characterVision.ResetViewDistance();

        if(specialPowerControl != null) {
            specialPowerControl.Init(this);
        }

        UpdateCharacterAttackScore();
    }

    protected override IEnumerator StartPhaseCoroutine()
    {
        // Clearing the action flag here means each turn starts with no recorded action.
        EnemyTurnSpeedControl.instance.Reset();
        hasMadeActionThisTurn = false;

        yield return StartCoroutine(base.StartPhaseCoroutine());
    }

    protected override IEnumerator EndPhaseCoroutine()
    {
        // Input is shut off before the base end-phase logic runs.
        selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);

        yield return StartCoroutine(base.EndPhaseCoroutine());
    }

    public EvaluateTurnInputState GetCurrentInputState()
    {
        return currInputState;
    }

    /// <summary>
    /// Each iteration yields one frame, runs mid-turn conversations and queued activities, then
    /// takes only the first matching branch in priority order: end requested, dead, level over,
    /// pending power, attack, movement, idle. The loop stops when a branch sets continueCoroutine
    /// or when HandleWaitTurn sets delayedTurnTillLater.
    /// </summary>
    protected override IEnumerator EvaluateTurnPhaseCoroutine()

    {
        state = State.EvaluateTurn;

        // Starting Inactive makes the first pass open input if actions remain.
        currInputState = EvaluateTurnInputState.Inactive;

        if(IsAlive()) {
            EnvironmentControl.instance.activeObjectFX.transform.position = characterModelRef.transform.position;
            EnvironmentControl.instance.activeObjectFX.Activate();
        }

        if(GamepadInputManager.instance.gamePadInputEnabled)
        {
            GamepadInputManager.instance.TurnBegins(this);
        }

        bool continueCoroutine = false;
        while (!continueCoroutine && !delayedTurnTillLater) {
            // Yielding first lets input callbacks change currInputState between iterations.
            yield return 0;

            LevelControl level = MasterControl.instance.currLevelControl;
            if(level.midTurnConversations != null && level.midTurnConversations.Count > 0) {
                yield return StartCoroutine(MasterControl.instance.HandleMidTurnConversations());
            }

            if(MasterControl.instance.endPlayerActionActivities != null) {
                // Activities flagged yieldToActivity block the loop until done; others run
                // alongside it. Clearing the list afterwards makes each queued activity run once.
                foreach (LevelActivity activity in MasterControl.instance.endPlayerActionActivities) {
                    if (activity.yieldToActivity) {
                        yield return StartCoroutine(activity.StartActivity());
                    } else {
                        StartCoroutine(activity.StartActivity());
                    }
                }
                MasterControl.instance.endPlayerActionActivities.Clear();
            }

            if (endTurnRequested) {
                selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                turnEnded = true;
                continueCoroutine = true;
            } else if(!IsAlive()) {
                selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                turnEnded = true;
                continueCoroutine = true;
            }else if(MasterControl.instance.currLevelControl.isCompletedOrFailed()){
                selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                turnEnded = true;
                continueCoroutine = true;
            } else if(activateRequestedSpecialPower != null) {
                MasterControl.instance.uiTransitionGame.DeactivateEndTurnButton();
                MasterControl.instance.uiTransitionGame.HideWaitButton();
                selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                currInputState = EvaluateTurnInputState.Inactive;

                yield return StartCoroutine(activateRequestedSpecialPower.CharacterPowerActivated());
                RCAchievements.instance.SpecialPowerUsed(activateRequestedSpecialPower);
                activateRequestedSpecialPower = null;
            } else if(currInputState == EvaluateTurnInputState.AttackReceived) {
                // The action counts even if the tutorial rejects the attack; either way the state
                // returns to Inactive and the loop continues rather than ending the phase.
                hasMadeActionThisTurn = true;
                if(TutorialControl.instance.AcceptAttack(attackThisCharacter.characterStateControl))
                {
                    yield return StartCoroutine(AttackActionCoroutine(attackThisFieldElement, attackThisCharacter));
                    selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                    currInputState = EvaluateTurnInputState.Inactive;
                }
                else
                {
                    currInputState = EvaluateTurnInputState.Inactive;
                }
            } else if(currInputState == EvaluateTurnInputState.MovementReceived) {
                selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                currInputState = EvaluateTurnInputState.Inactive;
                hasMadeActionThisTurn = true;
                continueCoroutine = true;
            } else if(currInputState == EvaluateTurnInputState.Inactive) {
                // With actions left, input is opened once and the state moves to WaitingForInput;
                // with none left the turn ends here.
                if (this.numActionsRemainThisTurn > 0) {

                    if(waitingForInputEvents != null) {
                        waitingForInputEvents(this);
                    }

                    if(CameraControl.instance.iPhoneXCameraAdjuster != null)
                    {
                        CameraControl.instance.iPhoneXCameraAdjuster.ActivateCameraForiPhoneXIfNeeded();
                    }
                    UITransitionGame.instance.ActivateEndTurnButton(RequestEndTurn, this);
                    selectionControlRef.SetActive(SelectionControl.ActiveState.ClickingAndDraging);
                    selectionControlRef.GetSelection(HandleSelectionAcquired, HandleValidateNewSelection);
                    ResetCharacterVision();

                    currInputState = EvaluateTurnInputState.WaitingForInput;
                } else {
                    selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                    turnEnded = true;
                    continueCoroutine = true;
                }
            }

            // Runs on every iteration, whichever branch was taken.
            EvaluatePowerDisplay();
        }
    }


    /// <summary>
    /// Stops the evaluate loop without setting turnEnded.
    /// </summary>
    public void HandleWaitTurn() {
        delayedTurnTillLater = true;
    }

    protected override IEnumerator MovementPhaseCoroutine()
    {
        MasterControl.instance.uiTransitionGame.DeactivateEndTurnButton();
        MasterControl.instance.uiTransitionGame.HideWaitButton();

        yield return StartCoroutine(base.MovementPhaseCoroutine());

        // Parses as (state == State.Exited) == false, so snapping to the tile locator and
        // reorienting happen only if the character has not exited and is alive; the cover check
        // after it runs in every case.
        if (state == State.Exited == false && IsAlive()) {
            characterModelRef.transform.position = characterFieldElement.GetLocator().position;

            yield return StartCoroutine(Reorient());
        }

        ((Player)characterModelRef).MovementEndCheckForCover();
    }

    public override void SetCharacterFieldElement(FieldElement fieldElement)
    {
        // Cover is re-checked after every change of tile, once the base has recorded the new
        // element.
        base.SetCharacterFieldElement(fieldElement);

        ((Player)characterModelRef).CheckForCancelCover();
    }

    public void EndTurnClicked()
    {
        // Buttons are hidden before the end request so they cannot be pressed twice.
        MasterControl.instance.uiTransitionGame.DeactivateEndTurnButton();
        MasterControl.instance.uiTransitionGame.HideWaitButton();
        RequestEndTurn();
    }

    public override bool ActivateSpecialPower(SpecialPower power)
    {
        // Side effects happen only when the base accepts the power; the level and any
        // powerUsedEvents listeners are told after input is disabled.
        if(base.ActivateSpecialPower(power)) {

            selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
            MasterControl.instance.currLevelControl.SpecialPowerUsed(power, this);

            if (powerUsedEvents != null) {
                powerUsedEvents(this, power);
            }

            if (power.GetPowerType() == SpecialPower.SpecialType.Justice) {
                hasPowerSwapToken = false;
            }
            return true;
        } else {
            return false;
        }
    }

    void HandleSelectionUpdatedEvent(List<FieldElement> newSelection)
    {
        // Selection changes are forwarded to the field only during the evaluate phase.
        if(state == State.EvaluateTurn) {
            GameField.instance.UpdateSelectionChanged(newSelection);
        }
    }

    void HandleElementClickedEvent(FieldElement elementClicked)
    {
        // Clicks count only while waiting for input with actions left. A hostile target that is in
        // range while attacks are allowed is recorded for the loop. If attacks are blocked, the
        // no-attack effect and a reason are shown unless that effect is already active. An
        // out-of-range target is ignored.
        if (this.currInputState == EvaluateTurnInputState.WaitingForInput && 
            state == State.EvaluateTurn && numActionsRemainThisTurn > 0)
        {
            FieldElementObject fieldObject = elementClicked.GetObject();
            if(fieldObject && fieldObject is Character) {
                var clickedCharacter = fieldObject as Character;

                if(IsHostile(clickedCharacter.characterStateControl)) {
                    if (characterVision.ObjectInRange(elementClicked) && persistentStateControl.CanAttack()) {
                        selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);
                        currInputState = EvaluateTurnInputState.AttackReceived;
                        attackThisFieldElement = elementClicked;
                        attackThisCharacter = clickedCharacter;
                    } else if(!persistentStateControl.CanAttack()) {
                        if(!EnvironmentControl.instance.noAttackFX.isActivated) {
                            EnvironmentControl.instance.noAttackFX.Activate(elementClicked);
                            this.characterModelRef.DisplayUIInfo(persistentStateControl.GetUIStringOfEffectsPreventingAttacks(), false);
                        }
                    }
                }
            }
        }
    }

    void HandleSelectionAcquired(List<FieldElement> selection)
    {
        // A selection needs at least two elements to be a move; anything shorter just reopens
        // selection.
        if (this.currInputState == EvaluateTurnInputState.WaitingForInput && 
            state == State.EvaluateTurn)
        {
            if (selection.Count >= 2) {
                // For ranged weapons the vision display is hidden once a path is chosen.
                if(characterVision && characterVision.isActive) {
                    if(weapon && weapon is WeaponRanged) {
                        characterVision.Deactivate(0.5f, false);
                    }
                }

                // A tutorial rejection reopens selection and restarts gamepad input instead of
                // committing the move.
                if(TutorialControl.instance.AcceptSelection(selection))
                {
                    if (TutorialControl.instance.liveHelpEnabled) {
                        TutorialControl.instance.TestSelectionForLiveHelpActivate(selection);
                    }

                    selectionControlRef.SetActive(SelectionControl.ActiveState.Disabled);

                    for (int i = 0; i < selection.Count; i++) {
                        selection[i].ShowFloorSelected(false);
                    }

                    MasterControl.instance.uiTransitionGame.DeactivateEndTurnButton();
                    MasterControl.instance.uiTransitionGame.HideWaitButton();
                    // movementPath is the same list as selection, so RemoveAt also shortens
                    // selection. A 4-element selection becomes a 3-step path, and MadeMove and
                    // PathMoved both see 3.
                    movementPath = selection;
                    movementPath.RemoveAt(0);
                    currInputState = EvaluateTurnInputState.MovementReceived;

                    for (int i = 0; i < MasterControl.instance.currLevelControl.missionObjectives.Length; i++) {
                        MasterControl.instance.currLevelControl.missionObjectives[i].MadeMove(selection.Count);
                    }
                    RCAchievements.instance.PathMoved(selection);

                }
                else
                {
                    selectionControlRef.GetSelection(HandleSelectionAcquired, HandleValidateNewSelection);

                    if (GamepadInputManager.instance.gamePadInputEnabled) {
                        GamepadInputManager.instance.TurnBegins(this);
                    }
                }
            } else {
                selectionControlRef.GetSelection(HandleSelectionAcquired, HandleValidateNewSelection);
            }
        }
    }

    /// <summary>
    /// Exposes the same validation rule used by the evaluate loop's selection requests.
    /// </summary>
    public ValidateNewSelection GetSelectionValidationDelegate()
    {
        return HandleValidateNewSelection;
    }

    /// <summary>
    /// Decides whether newSelection may extend currSelection. Players are never allowed. A
    /// collectible may be the first or second element whatever its type. Nothing may follow an
    /// enemy or exit. An enemy may be added for a charge attack only with more than one action
    /// left. Unlocked exits are allowed. Otherwise a collectible must match the previous one's
    /// type: Health, Health, then Health passes, but Ranged after Health fails.
    /// </summary>
    protected bool HandleValidateNewSelection(List<FieldElement> currSelection, FieldElement newSelection)
    {
        int i = currSelection.Count;

        FieldElementObject newObject = newSelection.GetObject();

        if(!newObject) {
            return false;
        }

        if(newObject.GetComponent<Player>() != null) {
            return false;
        }

        if(i <= 1 && newObject is Collectible) {
            return true;
        }

        if (currSelection.Count == 0) {
            return false;
        }

        FieldElementObject lastObject = currSelection[i - 1].GetObject();

        if(lastObject is Enemy) {
            return false;
        }

        if(lastObject is ExitPoint) {
            return false;
        }

        if(newObject.GetComponent<Enemy>() != null && numActionsRemainThisTurn > 1 && useChargeAttack) {
            return true;
        }

        ExitPoint exit = newObject.GetComponent<ExitPoint>();
        if (exit != null) {
            if (exit.IsLocked()) {
                return false;
            } else {
                return true;
            }
        }

        Collectible newCollectible = newObject.GetComponent<Collectible>();
        if (newCollectible != null) {
            Collectible lastCollectible = lastObject.GetComponent<Collectible>();
            if (lastCollectible != null) {
                if (newCollectible.type == lastCollectible.type) {
                    return true;
                } else {
                    return false;
                }
            }
            return false;
        }

        return false;
    }

    /// <summary>
    /// Waits for the idle pose, snaps to the tile, then faces the nearest character in the turn
    /// list that is active and treats this player as hostile, or a fixed point if there is none.
    /// The final idle crossfade runs even when the model is not a Player.
    /// </summary>
    IEnumerator Reorient()
    {
        Player player = characterModelRef as Player;
        if (player) {
            player.SetRootMotion(Character.RootMotionState.Off);
            player.animator.CrossFade("Idle", 0.05f);

            yield return StartCoroutine(player.YieldTillIdle());
            player.transform.position = characterFieldElement.GetLocator().position;

            float closestEnemeyDistance = Mathf.Infinity;
            CharacterStateControl closestEnemy = null;

            foreach(CharacterStateControl otherCharacter in MasterControl.instance.characterTurnList) {
                // Distance is measured before the filter, so every listed character is measured,
                // this one included.
                float differenceDistance = Vector3.Distance(characterModelRef.transform.position, otherCharacter.characterModelRef.transform.position);
                if(otherCharacter != this && otherCharacter.gameObject.activeInHierarchy && differenceDistance < closestEnemeyDistance && otherCharacter.IsHostile(this)) {
                    closestEnemeyDistance = differenceDistance;
                    closestEnemy = otherCharacter;
                }
            }

            if (closestEnemy != null) {
                yield return StartCoroutine(player.FacePosition(closestEnemy.characterModelRef.transform.position));
            } else {
                yield return StartCoroutine(player.FacePosition(new Vector3(-0.5f, 0.0f, -0.5f)));
            }
        }

        characterModelRef.animator.CrossFade("Idle", 0.1f);
    }

    public int CalculateCurrSelectionAttackStrength()
    {
        // Scores whatever the selection control currently holds, including a path still being
        // dragged.
        return CalculateSelectionAttackStrength(selectionControlRef.currSelection);
    }

    /// <summary>
    /// While a drag is in progress the tracker follows the last selected element; otherwise it
    /// stays on the character's own tile.
    /// </summary>
    public FieldElement GetElementForTracker()
    {
        if (state == State.EvaluateTurn && 
            selectionControlRef.selectionInProgress && 
            selectionControlRef.currSelection != null && 
            selectionControlRef.currSelection.Count > 0) 
        {
            return selectionControlRef.currSelection[selectionControlRef.currSelection.Count - 1];
        }

        return characterFieldElement;
    }

    /// <summary>
    /// Hostility depends on the target's type. Train controls are hostile only while vulnerable,
    /// and a power core mirrors its own hostility toward this player. Other listed types always
    /// count, and anything else, including other players, never does.
    /// </summary>
    public override bool IsHostile(CharacterStateControl characterController)
    {
        if(characterController is TrainControlsStateControl) {
            return (characterController as TrainControlsStateControl).GetVulnerable();
        } else if(characterController is PowerCoreStateControl) {
            return characterController.IsHostile(this);
        } else if(characterController is DestructibleNitriumBoxStateControl) {
            return true;
        } else if(characterController is DestructibleBarrierStateControl) {
            return true;
        } else if(characterController is DestructibleBeaterStateControl) {
            return true;
        } else if (characterController is GeneratorStateControl) {
            return true;
        } else if(characterController is EnemyStateControl) {
            return true;
        }

        return false;
    }

    public bool GetIsOnLastActionPoint()
    {
        Debug.Log(numActionsRemainThisTurn);
        // Exactly one remaining action counts as the last one; zero does not.
        return numActionsRemainThisTurn == 1;
    }

    protected override void HealthCollected(Collectible collectible)
    {
        // Each collect override applies the base pickup effect first, then reports the tile type
        // to the level; a special pickup is reported as Will.
        base.HealthCollected(collectible);

        MasterControl.instance.currLevelControl.CollectedTile(CollectibleType.Health);
    }

    protected override void SpecialCollected(Collectible collectible)
    {
        base.SpecialCollected(collectible);

        MasterControl.instance.currLevelControl.CollectedTile(CollectibleType.Will);
    }

    protected override void MeleeCollected(Collectible collectible)
    {
        base.MeleeCollected(collectible);

        MasterControl.instance.currLevelControl.CollectedTile(CollectibleType.Melee);
    }

    protected override void RangedCollected(Collectible collectible)
    {
        base.RangedCollected(collectible);

        MasterControl.instance.currLevelControl.CollectedTile(CollectibleType.Ranged);
    }

    protected override void NitriumCollected(Collectible collectible)
    {
        base.NitriumCollected(collectible);

        MasterControl.instance.currLevelControl.CollectedTile(CollectibleType.Nitrium);
    }

    public bool HasMadeAnAction()
    {
        return hasMadeActionThisTurn;
    }

    protected override void SpawnAllocatedJusticeTile()
    {
        FieldElement location = GameField.instance.FindFieldElementForPickup();
        // If the field finds no free element, no justice tile is spawned.
        if (location != null) {
            PickupControl.instance.SpawnPickup(PickupControl.PickupType.JusticeCoinAllocated, location);
        }
    }

    public void SpecialPowerCostPaid()
    {
        // Paying a power's cost counts as this turn's action, so waiting is no longer offered.
        hasMadeActionThisTurn = true;
        UITransitionGame.instance.HideWaitButton();
    }

    public override CharacterInfo GetCharacterInfo()
    {
        // Saves base stats rather than modified values. Unity appends "(Clone)" to instantiated
        // object names, so it is stripped to give a name that ApplyStats can load from Resources.
        // With no weapon, weaponName is left at its default.
        CharacterInfo info = new CharacterInfo();

        info.playerType = this.playerType;
        info.currentHealth = currHealth;
        info.maxHealth = maxHealth;
        info.str = baseSTR;
        info.agi = baseAGL;
        info.vit = baseVIT;
        info.wil = baseWILL;
        info.baseMaxHealth = BaseMaxHealth;
        info.strengthBoostLevel = strengthBoostLevel;
        info.agilityBoostLevel = agilityBoostLevel;
        info.vitalityBoostLevel = vitalityBoostLevel;
        info.willBoostLevel = willBoostLevel;
        info.strengthAffinityLevel = strengthAffinityLevel;
        info.agilityAffinityLevel = agilityAffinityLevel;
        info.vitalityAffinityLevel = vitalityAffinityLevel;
        info.willAffinityLevel = willAffinityLevel;
        info.hpBoostLevel = hpBoostLevel;
        info.overchargeLevel = overchargeLevel;
        info.meleeTileAffinity = meleeTileAffinity;
        info.rangedTileAffinity = rangedTileAffinity;
        info.heartTileAffinity = heartTileAffinity;
        info.willTileAffinity = willTileAffinity;
        info.regenLevel = regenLevel;
        info.powerMasteryLevel = powerMasteryLevel;
        info.swiftJusticeLevel = swiftJusticeLevel;
        info.nitriumResistanceLevel = nitriumResistanceLevel;
        info.harverstorLevel = harvestorLevel;
        info.specialAbilityLevel = specialAbilityLevel;

        if(weapon != null) {
            info.weaponName = weapon.gameObject.name.Replace("(Clone)", "").Trim();
        }

        return info;
    }

    /// <summary>
    /// Overwrites all saved stat levels, then re-initialises the special ability with the saved
    /// level. A non-empty weapon name destroys the current weapon and its render; "NONE" leaves the
    /// character unarmed. Any other name loads a prefab from Resources and attaches it.
    /// </summary>
    public void ApplyStats(CharacterInfo info, bool fullHealth = false)
    {
        maxHealth = info.maxHealth;

        if(fullHealth) {
            currHealth = info.maxHealth;
        } else {
            currHealth = info.currentHealth;
        }

        baseSTR = info.str;
        baseAGL = info.agi;
        baseVIT = info.vit;
        baseWILL = info.wil;

        regenLevel = info.regenLevel;

        powerMasteryLevel = info.powerMasteryLevel;
        swiftJusticeLevel = info.swiftJusticeLevel;
        nitriumResistanceLevel = info.nitriumResistanceLevel;
        harvestorLevel = info.harverstorLevel;
        overchargeLevel = info.overchargeLevel;

        meleeTileAffinity = info.meleeTileAffinity;
        rangedTileAffinity = info.rangedTileAffinity;
        heartTileAffinity = info.heartTileAffinity;
        willTileAffinity = info.willTileAffinity;

        strengthBoostLevel = info.strengthBoostLevel;
        agilityBoostLevel = info.agilityBoostLevel;
        vitalityBoostLevel = info.vitalityBoostLevel;
        willBoostLevel = info.willBoostLevel;

        strengthAffinityLevel = info.strengthAffinityLevel;
        agilityAffinityLevel = info.agilityAffinityLevel;
        vitalityAffinityLevel = info.vitalityAffinityLevel;
        willAffinityLevel = info.willAffinityLevel;

        hpBoostLevel = info.hpBoostLevel;

        specialAbilityLevel = info.specialAbilityLevel;

        if (specialAbility) {
            specialAbility.Init(this, info.specialAbilityLevel);
        }

        if (info.weaponName != null && info.weaponName.Length > 0) {
            if(weapon != null) {
                if(weapon.weaponRender.gameObject != null) {
                    weapon.weaponRender.CleanupPreDestruction();
                    Destroy(weapon.weaponRender.gameObject);
                }
                Destroy(this.weapon.gameObject);
            }

            if(info.weaponName != "NONE") {
                GameObject newWeaponObject = Instantiate(Resources.Load("Prefabs/WeaponObjects/" + info.weaponName)) as GameObject;

                Vector3 localScale = newWeaponObject.transform.localScale;

                // Assigning transform.parent keeps world scale, so the prefab's original local
                // scale is restored afterwards.
                newWeaponObject.transform.parent = this.gameObject.transform;
                newWeaponObject.transform.localScale = localScale;

                Weapon newWeapon = newWeaponObject.GetComponent<Weapon>();

                // Saved per-player weapon info is applied before SetWeapon and Init.
                newWeapon.LoadFromWeaponInfo(SaveControl.instance.GetWeaponInfoFor(this.playerType, info.weaponName));

                this.SetWeapon(newWeapon);
                newWeapon.Init(this);
            }
        } else {
            if(!debugUsePrefabWeaponIfNoneSpecified) {
                if(weapon != null) {
                    Destroy(this.weapon.gameObject);
                }
            }
        }

    }

    /// <summary>
    /// Cycle used by the evaluate loop: Inactive, then WaitingForInput, then AttackReceived or
    /// MovementReceived, then back to Inactive.
    /// </summary>
    public enum EvaluateTurnInputState
    {
        Inactive = 0,
        WaitingForInput = 1,
        AttackReceived = 2,
        MovementReceived = 3,
    }

    /// <summary>
    /// Signature of powerUsedEvents, raised after a successful power activation.
    /// </summary>
    public delegate void PowerUsed(PlayerStateControl player, SpecialPower specialPower);
}
