/*
 * Turns the train level toward its final phase once Kurtz is dead. It plays a conversation,
 * finishes the death of each killed Kurtz, and starts the danger effects and long camera shakes.
 * It then swaps the primary objective to newPrimary and changes the music when one is set. After
 * the new-primary banner finishes, every train-controls character on the turn list is made
 * vulnerable and marked with a primary-objective indicator.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;


public class LevelActivityKurtzKilledTrain : LevelActivity 
{
	public MissionObjectiveKillEnemiesTimed newPrimary;
	public string conversation;
	public string newMusic;

	public override IEnumerator StartActivity()
	{
		//=============== Dialogue Opener
		bool dialogueComplete = false;
		DialogueController2.instance.LoadDialogue( conversation, () => { dialogueComplete = true; } );
		while ( !dialogueComplete )
			yield return null;

		yield return new WaitForSeconds( 0.5f );

		for ( int i = 0 ; i < MasterControl.instance.charactersKilled.Count ; i++ )
		{
			// The killed list is scanned rather than the turn list; the model is cast to Kurtz, so
			// any EnemyKurtzStateControl found here must carry a Kurtz model.
			if ( MasterControl.instance.charactersKilled[i] is EnemyKurtzStateControl )
			{
				( (Kurtz)MasterControl.instance.charactersKilled[i].characterModelRef ).DeathComplete();
			}
		}

		yield return new WaitForSeconds( 2.0f );

		//======== Start the Doomsday FX
		LevelRenderTrainCockpit trainRender = (LevelRenderTrainCockpit)EnvironmentControl.instance.levelRender;
		trainRender.ActivateDangerFX();
		CameraAnimControl.instance.PlayLongShakesDuringEnemyTurns( true );

		//================ Switch the Primary
		MasterControl.instance.currLevelControl.SwapPrimaryObjective( newPrimary );

		//================ Switch the music because this boss wasn't counted in the boss check in Environment Control Setup
		if ( !string.IsNullOrEmpty( newMusic ))
			MasterAudio.TriggerPlaylistClip( newMusic );


        //============== UI Transition
        UITransitionNewPrimary.instance.Activate(newPrimary.GetUIMissionName());
		// Polls each frame until the banner deactivates, so the markers only appear after it.
		while ( UITransitionNewPrimary.instance.isActivated )
			yield return null;

		//==== Show a primary objective on the engineer and dr schneider

		float transitionTimer = 2.5f;
		Vector3 uiOffset = Vector3.up * 1.0f;

		for ( int i = 0 ; i < MasterControl.instance.characterTurnList.Count ; i++ )
		{
			if ( MasterControl.instance.characterTurnList[i] is TrainControlsStateControl )
			{
				( (TrainControlsStateControl)MasterControl.instance.characterTurnList[i] ).SetVulnerable();

				UIInfo.instance.ShowPrimaryObjectiveUI( MasterControl.instance.characterTurnList[i].characterModelRef.transform, transitionTimer, uiOffset );
				// Each later marker gets 0.2 more: the first uses 2.5, the second 2.7, the third
				// 2.9.
				transitionTimer += 0.2f;
			}
		}

		yield return null;
	}
}
