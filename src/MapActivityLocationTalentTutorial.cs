using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

/// <summary>
/// Map location that runs the talent tutorial, guiding the player through buying one perk for Rose.
/// </summary>
public class MapActivityLocationTalentTutorial : MapActivityLocation
{
    public string music = "Intro";


    public Sprite customDialogueBackround;

    public override ActivityIconType activityIconType => ActivityIconType.MissionRose;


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
        System.Action dialogueCompleteAction = () => dialogueComplete = true;

        // set the music so that we hear it since we've not entered the mission controller
        MasterAudio.TriggerPlaylistClip(music);

        // run dialogue first
        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.C", dialogueCompleteAction,
            customDialogueBackround, 0f, false, false, true); // hide the portrait

        while (dialogueComplete == false)
        {
            yield return null;
        }

        // Tops Rose up to exactly four tokens, so the tutorial can always buy a perk. With 1 token
        // she gets 3 more; with 4 or more she gets none.
        int tokenCount = SaveControl.instance.GetTokenCount(PlayerType.Rose);
        if (tokenCount < 4)
            SaveControl.instance.AddTokensForPlayer(PlayerType.Rose, 4 - tokenCount, true);

        // open the UI and play the animation
        UITalentTerminal.instance.ActivateForTutorial();

        // The terminal hands over to the perks screen; the script carries on once that screen is
        // up.
        while (UITransitionPerks.instance.isActivated == false)
        {
            // wait for the terminal to shut off.
            yield return null;
        }

        yield return new WaitForSeconds(0.5f);

        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.D", dialogueCompleteAction,
            customDialogueBackround, 0f); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }
        // Left then right arrow tips are each shown during their own dialogue and hidden after it
        // closes.
        UITransitionPerks.instance.leftArrowTip.Activate();
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.P1", dialogueCompleteAction
            , customDialogueBackround);
        while (dialogueComplete == false)
        {
            yield return null;
        }

        UITransitionPerks.instance.leftArrowTip.Deactivate();
        UITransitionPerks.instance.rightArrowTip.Activate();
        dialogueComplete = false;

        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.P2", dialogueCompleteAction,
            customDialogueBackround); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }

        UITransitionPerks.instance.rightArrowTip.Deactivate();
        dialogueComplete = false;

        // Reuses the dialogue flag: the first perk bought sets it.
        UITransitionPerks.instance.perkPurchasedEvents += dialogueCompleteAction;


        while (dialogueComplete == false)
        {
            // wait for the perk purchased event to fire.
            yield return null;
        }

        // show talents done dialogue.
        dialogueComplete = false;
        DialogueController2.instance.LoadDialogue("Comic/Ch1/1.07.E", dialogueCompleteAction,
            customDialogueBackround, 0f); // hide the portrait
        while (dialogueComplete == false)
        {
            yield return null;
        }


        // wrap up tutorial
        UITransitionPerks.instance.TutorialComplete();

        // wait until the UI is certainly dismissed
        while (UITransitionPerks.instance.isActivated || UIReplayMissions.instance.isActivated
            || UITalentTerminal.instance.isActivated)
        {
            yield return null;
        }

        // Completion is stored but Save is not called here.
        SaveControl.instance.SetMapActivityComplete(this, true, true);
        // wrap up
        MapMasterControl.instance.chapterSequence.EvaluateMap();
        // Set proper music
        MasterAudio.TriggerPlaylistClip("MenuMap");

        // make sure the gamepad cursor is in the right place
        UITransitionMapIconPickerGamepad.instance.TakeGamepadFocus();

        // wait for it to settle
        yield return new WaitForSeconds(0.3f);
    }


}
