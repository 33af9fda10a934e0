/*
 * Drives the in-game HUD: the active-character panel, special-power panels, turn list, options
 * button and optional persistent-effects button. InitGame wires the button handlers and applies
 * the level's flags, which can disable the whole HUD or just the player or turn sections. Two
 * private flags gate later calls: disableActivation blocks Activate and the character-panel
 * methods, and disableActiveCharacterUI blocks only the character panel. Turn events arrive
 * through the public methods and are forwarded to the turn list and panels.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class UITransitionGame : UITransition {

	private static UITransitionGame pInstance;
	public static UITransitionGame instance {
		get {
			if(pInstance == null){
				pInstance = FindObjectOfType<UITransitionGame>();
				}
            return pInstance;
		}
	}

	public UIActiveCharacter uiActiveCharacter;
	public UITurnList uiTurnList;
    public UISpecialPower[] uiSpecialPowers;
    public UIButtonSimpleAnim optionsButton;

    public UITransitionElement[] deactivateWhenExpandingPlayerUi;
    public UIButtonSimple persistentEffectsButton;

    /// <summary>
    /// Set by Disable and cleared by Enable. While it is true, Activate does nothing and the
    /// character panels are neither shown nor hidden.
    /// </summary>
    private bool disableActivation = false;
    private bool disableActiveCharacterUI = false;

	void OnDisable () {
		pInstance = null;
	}

    /// <summary>
    /// Handlers are added with +=, so each call adds another subscription; one call per game keeps
    /// a single one.
    /// </summary>
    public void InitGame () {
        uiTurnList.InitGame();
        optionsButton.clickEvents += OptionsClicked;

        if(persistentEffectsButton){
            persistentEffectsButton.clickEvents += ClickPersistentEffectsButton;
        }

        if(MasterControl.instance.currLevelControl.disableGameUI){
            Disable();
        }

        if(MasterControl.instance.currLevelControl.manualActivatePlayerInfo){
            DisablePlayerInfo();
        }
        
        if(MasterControl.instance.currLevelControl.manualActivateTurnInfo){
            DisableTurnInfo();
        }
    }

    internal override void Activate () {
        if(!disableActivation){
            base.Activate();
        }
    }

    public override void Deactivate(){
        base.Deactivate();
    }

    void ClickPersistentEffectsButton () {
        // Ignored while a move confirmation awaits input. Otherwise, if the character panel is
        // showing, the HUD is hidden and the status panel opens for the current character.
        if(UIMoveConfirm.instance.IsWaitingForInput()){ return; }
        var currCharacter = MasterControl.instance.currCharacter;
        if(uiActiveCharacter.isActive && currCharacter != null){
            Deactivate();
            UIEnemyStatus.instance.Activate(currCharacter);
        }
    }

	#region parent action responses

	public void CharacterKilled (CharacterStateControl whichCharacter) {
		uiTurnList.CharacterKilled(whichCharacter);
	}

	public void CharacterTurnBegins (CharacterStateControl whichCharacter) {
		// Only spawned player characters get the character panel; other turns leave it as it is.
		if(whichCharacter is PlayerStateControl && whichCharacter.isSpawned) {
            ActivatePlayerCharacterUI(whichCharacter);
		}
	}

    public void ActivatePlayerCharacterUI (CharacterStateControl whichCharacter) {
        if(!disableActiveCharacterUI && !disableActivation){
    		uiActiveCharacter.Activate(whichCharacter);
            for(int i = 0; i < uiSpecialPowers.Length; i++){
                uiSpecialPowers[i].Activate(whichCharacter);
            }
        }
    }

    public void DeactivatePlayerCharacterUI () {
        if(!disableActiveCharacterUI && !disableActivation && uiActiveCharacter.isActive){
            uiActiveCharacter.Deactivate();
            for(int i = 0; i < uiSpecialPowers.Length; i++){
                uiSpecialPowers[i].Deactivate();
            }
        }
    }

    public void UISpecialPowerSwapped (PlayerStateControl playerStateControl, int index) {
        uiSpecialPowers[index].Activate(playerStateControl);
    }

	public void CharacterAddedToTurnList (CharacterStateControl characterStateControl) {
		uiTurnList.CharacterAddedToTurnList(characterStateControl);
	}

	public void RoundComplete () {
		uiTurnList.RoundComplete();
	}

	public void CharacterTurnMovmentInitialized (CharacterStateControl whichCharacter) {
	}

	public void CharacterTurnComplete () {
		if(uiActiveCharacter.isActive){
			uiActiveCharacter.Deactivate();
		}
        // Each special-power panel is hidden only if it is active. Unlike
        // DeactivatePlayerCharacterUI, this ignores the disable flags.
        for(int i = 0, count = uiSpecialPowers.Length; i < count; i++){
            if(uiSpecialPowers[i].isActive){
                uiSpecialPowers[i].Deactivate();
            }
        }
		uiTurnList.CharacterTurnTurnTaken();
	}

	#endregion

    public void ActivateEndTurnButton (Action clickedEndTurnCallback, PlayerStateControl currentPlayer) {
        // The wait button replaces end turn only when all four conditions hold: the player has not
        // already delayed, has taken no action, is not last in the turn list, and the debug switch
        // is off. Otherwise the end-turn button is shown with the callback and the wait button is
        // hidden.
        if(!currentPlayer.previouslyDelayedTurnTillLater && !currentPlayer.HasMadeAnAction() && !MasterControl.instance.IsFinalEntryInTurnList(currentPlayer) && !MasterControl.instance.debugDisableDelayTurn){
            uiTurnList.ActivateWaitButton();
            uiTurnList.DeactivateEndTurnButton();
        }
        else{
            uiTurnList.ActivateEndTurnButton(clickedEndTurnCallback);
            uiTurnList.HideWaitButton();
        }
    }

    public void DeactivateEndTurnButton () {
        uiTurnList.DeactivateEndTurnButton();
    }

    public void DeactivateWaitButton () {
        uiTurnList.DeactivateWaitButton();
    }

    public void HideWaitButton () {
        uiTurnList.HideWaitButton();
    }

    /// <summary>
    /// Hides each listed element while an expanded player view is open; ExpandedUiClosed shows them
    /// again.
    /// </summary>
    public void ExpandedUiOpened () {
        for(int i = 0; i < deactivateWhenExpandingPlayerUi.Length; i++){
            deactivateWhenExpandingPlayerUi[i].Deactivate();
        }
    }

    public void ExpandedUiClosed () {
        for(int i = 0; i < deactivateWhenExpandingPlayerUi.Length; i++){
            deactivateWhenExpandingPlayerUi[i].Activate();
        }
    }

    #region options button

    public void OptionsClicked () {
        if(UIMoveConfirm.instance.IsWaitingForInput()){ return; }
        Deactivate();
        MasterControl.instance.OptionsOpened();
    }

    #endregion

    #region turn order display module

    /// <summary>
    /// The turn list is hidden right away only if the HUD is showing, but the skipActivate flag is
    /// recorded either way.
    /// </summary>
    public void DisableTurnInfo () {
        if(isActivated){
            uiTurnList.Deactivate();
        }
        uiTurnList.skipActivate = true;
    }

    public void EnableTurnInfo () {
       if(isActivated){
            uiTurnList.Activate();
            uiTurnList.uiTurnListPortraits.InitializeAndSync();
        }
        uiTurnList.skipActivate = false;
    }

    public void DisablePlayerInfo () {
        if(isActivated){
            uiActiveCharacter.Deactivate();
        }

        disableActiveCharacterUI = true;
    }

    /// <summary>
    /// The flag is cleared first because ActivatePlayerCharacterUI checks it. The current character
    /// is shown only while the HUD is active.
    /// </summary>
    public void EnablePlayerInfo () {
        disableActiveCharacterUI = false;
        if(isActivated){
            ActivatePlayerCharacterUI(MasterControl.instance.currCharacter);
        }
    }

    #endregion

    /// <summary>
    /// The flag is set before Deactivate so that later Activate calls stay blocked until Enable is
    /// called.
    /// </summary>
    public void Disable () {
        disableActivation = true;

        if(isActivated){
            Deactivate();
        }
    }

    /// <summary>
    /// Enable(true) clears the block and shows the HUD at once. Enable() only clears it, leaving
    /// activation to a later call.
    /// </summary>
    public void Enable (bool activate = false) {
        disableActivation = false;

        if(activate){
            Activate();
        }
    }
}
