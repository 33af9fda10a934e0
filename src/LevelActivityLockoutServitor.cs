/*
 * Runs a short servitor scene at the first mid-level check, since CheckMidLevelActivation returns
 * true unconditionally. Awake initialises the activity and hides the servitor. StartActivity waits
 * 0.75 seconds and plays convoPre, then shows the servitor and fires the light trigger. It then
 * walks the servitor to servitorDestination and plays convoPost.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityLockoutServitor : LevelActivity
{
	public string convoPre;
	public string convoPost;
	public DecorativeCharacter servitorDecorative;
	public Transform servitorDestination;

	public TriggerStandard activateServtiorLightTrigger;

	public override bool CheckMidLevelActivation(  )
	{
		return true;
	}

	public void Awake()
	{
		Init();

		// The servitor stays hidden until the first conversation ends.
		servitorDecorative.gameObject.SetActive( false );
	}

	public override IEnumerator StartActivity()
	{
		yield return new WaitForSeconds( 0.75f );

		bool dialogueComplete = false;
		System.Action dialogueEnd = () => { dialogueComplete = true; };

		DialogueController2.instance.LoadDialogue( convoPre, dialogueEnd );
		while ( !dialogueComplete )
			yield return null;

		servitorDecorative.gameObject.SetActive( true );

		//======== Servitor Lifts Switch =======
		activateServtiorLightTrigger.Activate();
		yield return StartCoroutine( WalkServitor() );

		dialogueComplete = false;
		DialogueController2.instance.LoadDialogue( convoPost, dialogueEnd );
		while ( !dialogueComplete )
			yield return null;

		yield return new WaitForSeconds( 0.5f );
	}

	/// <summary>
	/// Starts the walk animation and turns toward the destination each frame until within about
	/// 0.32 units horizontally (squared 0.1). Position is never set here, so arrival relies on the
	/// walk itself moving the servitor. It then plays TurnBegins and spends 1.75 seconds turning
	/// toward the destination's own rotation.
	/// </summary>
	IEnumerator WalkServitor()
	{
		bool atDestination = false;

		servitorDecorative.Walk();

		while ( !atDestination )
		{
			Vector3 dirFacing = servitorDestination.position - servitorDecorative.transform.position;
			dirFacing.y = 0;

			servitorDecorative.transform.rotation = Quaternion.Lerp( servitorDecorative.transform.rotation, Quaternion.LookRotation( dirFacing), Time.deltaTime * 5.0f );

			if ( dirFacing.sqrMagnitude < 0.1f )
			{
				atDestination = true;
			}

			yield return null;
		}

		//============== Bow and look ========
		servitorDecorative.animator.CrossFade( "TurnBegins", 0.05f );

		float gestureTime = 1.75f;

		while ( gestureTime > 0.0f )
		{
			// The blend factor is deltaTime times 5, about 8 percent of the remaining turn per
			// frame at 60 fps.
			servitorDecorative.transform.rotation = Quaternion.Lerp( servitorDecorative.transform.rotation, servitorDestination.rotation, Time.deltaTime * 5.0f );
			gestureTime -= Time.deltaTime;
			yield return null;
		}
	}
}
