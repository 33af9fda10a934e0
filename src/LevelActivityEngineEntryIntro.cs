/*
 * Runs the level's opening sequence. It plays the introConvo dialogue, then starts two decorative
 * characters on their waypoint walks without awaiting them. Next it spawns the collectible grid,
 * then plays the afterGridSpawnConvo dialogue. Each dialogue and the grid spawn are awaited
 * through a callback that sets a local flag.
 */
using System;
using System.Collections;

using UnityEngine;

public class LevelActivityEngineEntryIntro : LevelActivity
{
	public string introConvo = "4.05.A";
	public string afterGridSpawnConvo = "4.05.B";
	public DecorativeCharacter decorativeRose;
	public DecorativeCharacter decorativeServitor;
	public WayPointPath rosePath;
	public WayPointPath servitorPath;

    public override IEnumerator StartActivity()
    {
		yield return new WaitForSeconds(0.5f);

		bool dialogueComplete = false;
		Action dialogueEnd = delegate ()
		{
			dialogueComplete = true;
		};

		DialogueController2.instance.LoadDialogue(introConvo, dialogueEnd, null, 0f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);

		// Neither walk is awaited, so the grid spawn begins while both characters may still be
		// moving.
		StartCoroutine(decorativeRose.WalkAlongWaypoint(rosePath, "Walk", "Idle", false));

		yield return new WaitForSeconds(0.1f);

		StartCoroutine(decorativeServitor.WalkAlongWaypoint(servitorPath, "Walk", "Idle", false));

		yield return new WaitForSeconds(1f);

		bool gridComplete = false;
		Action gridSpawnCompleted = delegate ()
		{
			gridComplete = true;
		};
		CollectibleControl.instance.SpawnCollectibles(gridSpawnCompleted);
		while (!gridComplete)
		{
			yield return null;
		}

        // The level control's manualSpawnCollectibleGrid flag is cleared only after the grid spawn
        // callback has fired.
        MasterControl.instance.currLevelControl.manualSpawnCollectibleGrid = false;

        // The shared dialogue flag is reset before reuse; without it the wait loop below would end
        // at once.
        dialogueComplete = false;
		DialogueController2.instance.LoadDialogue(afterGridSpawnConvo, dialogueEnd, null, 0f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}
	}
}
