using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Map location that runs the gem crafting tutorial as one coroutine: dialogue, a guided craft,
/// then the weapon socket screen. Completion is stored in save data.
/// </summary>
public class MapActivityLocationGemCraftingTutorial : MapActivityLocation
{
    public string convoIntro;
    public string convoRefinery;
    public string convoCollectedShards;
    public string convoWeaponsUI;
    public string convoRemoveGems;
    public string music = "Intro";

    public Sprite customDialogueBackround;
    public override ActivityIconType activityIconType => ActivityIconType.MissionWolf;


    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void LaunchActivity()
    {
        base.LaunchActivity();
        StartCoroutine(RunTutorial());
    }

    IEnumerator RunTutorial()
    {
        bool dialogueComplete = false;
        // One flag and callback are reused for every dialogue; the flag must be reset to false
        // before each LoadDialogue or the following wait loop ends at once.
        System.Action dialogueCompleteAction = () => dialogueComplete = true;

        // set the music so that we hear it since we've not entered the mission controller
        MasterAudio.TriggerPlaylistClip(music);

        // run dialogue first
        DialogueController2.instance.LoadDialogue(convoIntro, dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, false); // hide the portrait

        while (dialogueComplete == false)
        {
            yield return null;
        }

        // Five red shards are granted before the crafting screen opens, so the tutorial recipe has
        // something to refine.
        SaveControl.instance.AddGemShards(Gem.GemColour.Red, 5);
        // switch to justice character
        UITransitionCharacterSwitcher.instance.ActivateSpecialCase(
            UITransitionCharacterSwitcher.SpecialCaseCharacter.GemCraftingTutorial,
            UITransitionCharacterSwitcher.CharacterBackground.Justice, 
            PlayerType.Undefined);

        // open the UI and play the animation
        UIGemCrafting2.instance.ActivateForTutorial();

        // allow time for the ui to activate
        yield return new WaitForSeconds(1f);
        // Play the text and point at the shard required
        UIGemCrafting2.instance.tutorialTipNitriumShards.Activate();

        // This dialogue plays with the shard tip pointing at the shards; the tip stays up until
        // the player closes the dialogue.
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(convoCollectedShards, dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, false); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }
        UIGemCrafting2.instance.tutorialRecipeMask.Deactivate();

        UIGemCrafting2.instance.tutorialTipNitriumShards.Deactivate();
        yield return new WaitForSeconds(0.75f);
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(convoRefinery, dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, false); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }

        // let players use the UI
        UIGemCrafting2.instance.RefreshButtonRaycastAll();
        // Separate flag so a craft confirmation cannot be confused with a dialogue closing.
        bool tutorialGemCrafted = false;
        System.Action CraftingCompleteDelegate = () => tutorialGemCrafted = true;

        // toggle on crafting rules
        UIGemCraftingResult2.instance.okButton.clickEvents += CraftingCompleteDelegate;

        // Refining is only enabled once the ok-button handler is attached, so the confirming click
        // is always caught.
        UIGemCrafting2.instance.tutorialRefineEnabled = true;

        while(tutorialGemCrafted == false)
        {
            // wait for the click of the button, don't want the result to show before we transition
            yield return null;
        }

        // remove this
        UIGemCraftingResult2.instance.okButton.clickEvents -= CraftingCompleteDelegate;

        // The one second lets the result screen finish before TutorialComplete tears the UI down.
        yield return new WaitForSeconds(1f);
        UIGemCrafting2.instance.TutorialComplete();

        // wait until the UI is certainly dismissed
        while (UITransitionPerks.instance.isActivated || UIReplayMissions.instance.isActivated
            || UITalentTerminal.instance.isActivated || UIGemCrafting2.instance.isActivated)
        {
            yield return null;
        }

        // Doc is made known and weapon sockets enabled before the weapon screen opens, since the
        // socket part of the tutorial needs both.
        SaveControl.instance.SetPlayerIsKnownToUser(PlayerType.Doc, true, true);
        SaveControl.instance.SetWeaponSocketsEnabled(true, false);
        UIWeaponInfo.instance.ActivateForGemsTutorial();
        UITransitionCharacterSwitcher.instance.SwitchToPlayerColor(PlayerType.Doc);

        yield return new WaitForSeconds(0.5f);
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(convoWeaponsUI, dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, false); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }
        // Both socket tips stay up until the player opens the item inventory.
        UIWeaponInfo.instance.tutorialSocketsIndicator.Activate();
        UIWeaponInfo.instance.tutorialItemSocketInfo.Activate();

        // wait for the players to want to check gems
        while (UIItemInventory.instance.isActivated == false)
        {
            yield return null;
        }
        UIWeaponInfo.instance.tutorialSocketsIndicator.Deactivate();
        UIWeaponInfo.instance.tutorialItemSocketInfo.Deactivate();
        yield return new WaitForSeconds(0.25f);
        // This tip stays up until the inventory closes again.
        UIWeaponInfo.instance.tutorialClickAGemInfo.Activate();

        // wait for the players to hit exit and remove the gem
        while (UIItemInventory.instance.isActivated == true)
        {
            yield return null;
        }
        UIWeaponInfo.instance.tutorialClickAGemInfo.Deactivate();
        yield return new WaitForSeconds(0.5f);
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue(convoRemoveGems, dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, false); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }

        // wrap up tutorial
        UITransitionCharacterSwitcher.instance.ShowBackButton();
        // Wrap-up order: the back button and nav bar come back before the switcher is reopened on
        // Doc, then completion is stored and saved.
        UIWeaponInfo.instance.TutorialComplete();
        UIInfoNavBar.instance.disable = false;
        UIInfoNavBar.instance.ResetTutorialGemTutorial();

        UITransitionCharacterSwitcher.instance.Activate(PlayerType.Doc,
            UITransitionCharacterSwitcher.CharacterBackground.General);
        // Stored only after every step has run, so a tutorial left part way will offer itself
        // again.
        SaveControl.instance.SetMapActivityComplete(this, true, true);
        SaveControl.instance.Save();
        while (UITransitionCharacterSwitcher.instance.isActivated) yield return null;

        // wrap up
        MapMasterControl.instance.chapterSequence.EvaluateMap();
        // Set proper music
        MasterAudio.TriggerPlaylistClip("MenuMap");

        // wait for it to settle
        yield return new WaitForSeconds(0.3f);
    }

    /// <summary>
    /// Debug completion skips the tutorial, so the socket unlock it would have granted is applied
    /// here as well.
    /// </summary>
    public override void DebugSetComplete()
    {
        base.DebugSetComplete();

        // for completion of the level, we'll give the socket unlock
        SaveControl.instance.SetWeaponSocketsEnabled(true, false);
    }
}
