/*
 * Runs a scripted sequence after the power core weakens. It waits out earlier UI, plays a
 * conversation, switches the music and beams out each living Seven or Wolf player one second
 * apart. It then reveals the new primary objective and, if no Doc is among the active players,
 * respawns Doc at half health with an "Injured" label. Every step waits for the one before it,
 * either by polling a completion flag or by yielding on a nested coroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;

public class LevelActivityPowerCoreWeakened : LevelActivity
{
    //====================
    // Init
    //====================

    public string conversationFile;

    /// <summary>
    /// Supplies the localized mission name that the new-objective transition shows once the
    /// beam-outs finish.
    /// </summary>
    public MissionObjectivePowerCorePrimary missionObjectivePowerCorePrimary;

    /// <summary>
    /// Name of the conversation that DialogueController2 loads first; the whole sequence waits
    /// until it reports completion.
    /// </summary>
    public string exitNowDialogueName;

    //====================
    // Running
    //====================

    private bool hasBeenTriggered;

    // ---------------------------------------------------------------------

    public override IEnumerator StartActivity()
    {
        // Delay must exist so that we activate UI after other UI is gone.
        yield return new WaitForSeconds(4f);

        // The callback sets this captured local, and the loop below polls it once per frame so
        // that nothing after the dialogue starts early.
        bool dialogueComplete = false;
        System.Action dialogueCompleteDelegate = delegate ()
        {
            dialogueComplete = true;
        };

        DialogueController2.instance.LoadDialogue(exitNowDialogueName, dialogueCompleteDelegate);
        while (!dialogueComplete)
        {
            yield return null;
        }

        // Switches the playlist only after the conversation ends, so the new track begins as the
        // beam-outs start.
        MasterAudio.TriggerPlaylistClip("PuzzleSeven");

        // The same list is reused later for the Doc check, so it reflects the players that were
        // active before any of them beamed out.
        List<PlayerStateControl> allPlayers = MasterControl.instance.GetActivePlayerControllers();

        for(int i = 0; i < allPlayers.Count; i ++)
        {
            // Only Seven and Wolf leave here; Doc and any other player type stay on the field.
            if (allPlayers[i].playerType == PlayerType.Seven || allPlayers[i].playerType == PlayerType.Wolf)
            {
                // Killed players are skipped, so the one-second pause below happens only for
                // characters that actually beam out.
                if (allPlayers[i].state != CharacterStateControl.State.Killed)
                {
                    allPlayers[i].ExitLevelBeamOut();
                    // Staggers the exits, so two living characters take about two seconds in
                    // total.
                    yield return new WaitForSeconds(1f);
                }
                
            }
        }

        // New objective reveal.
        yield return new WaitForSeconds(1.5f);

        // Starts the "new primary" transition and polls isActivated, so the Doc respawn only
        // happens after the reveal has closed.
        UITransitionNewPrimary.instance.Activate(missionObjectivePowerCorePrimary.GetUIMissionName());
        while (UITransitionNewPrimary.instance.isActivated)
        {
            yield return null;
        }

            //====================
            // Respawn Doc
            //====================

        bool docExists = false;

        // Any Doc in the active list counts, whatever its state.
        for(int i = 0; i < allPlayers.Count; i ++)
        {
            if (allPlayers[i].playerType == PlayerType.Doc)
            {
                docExists = true;
                break;
            }
        }

        if (docExists == false)
        {
            // Waits for the whole respawn, including the label, before the final half-second pause
            // ends the activity.
            yield return StartCoroutine(RespawnDoc());
        }

        yield return new WaitForSeconds(0.5f);

    }

    /// <summary>
    /// Spawns a new Doc on the field and shows it as injured; it is called only when no Doc is in
    /// the active player list.
    /// </summary>
    private IEnumerator RespawnDoc()
    {
        // The cell the field picks for a player comes first; a random empty cell is the fallback
        // when that returns null.
        FieldElement targetField = GameField.instance.FindFieldElementForPlayer();

        if (targetField == null)
        {
            targetField = GameField.instance.GetRandomEmptyFieldElement();
        }

        // The second argument passes on the current level's AR-demo flag, so the new player is
        // built the same way as the rest of the level.
        PlayerStateControl playerRef = LevelControl.InstantiatePlayer(PlayerType.Doc, MasterControl.instance.currLevelControl.isARDemoLevel);

        // Init receives the chosen cell, which is why the cell has to be found before this point.
        playerRef.Init(targetField);

        playerRef.characterModelRef.gameObject.SetActive(true);
        // The model is enabled before ForceSpawn runs, and the coroutine is awaited before health
        // is set.
        yield return StartCoroutine(playerRef.characterModelRef.ForceSpawn());

        // Half of max health, rounded by Mathf.RoundToInt, which rounds .5 to the nearest even
        // number: 10 gives 5, 7 gives 3.5 and then 4, 5 gives 2.5 and then 2.
        playerRef.SetHealth(Mathf.RoundToInt(playerRef.currMaxHealth * 0.5f));

        // Holds the "Injured" swipe back until the spawn animations report that they have
        // finished.
        while (playerRef.characterModelRef.hasAlreadyPlayedSpawnAnims == false)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        // The label text is the localized UI.Injured string in upper case, attached to the new
        // model.
        UIPowerInfoSwipe.instance.ActivateOnCharacter(playerRef.characterModelRef, I2.Loc.ScriptLocalization.UI.Injured.ToUpper());

        yield return new WaitForSeconds(0.25f);

        yield return null;
    }
}
