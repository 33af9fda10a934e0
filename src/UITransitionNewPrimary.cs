/*
 * Swaps the game UI for a transition showing an objective title, then after three seconds or a
 * fresh click swaps back and restores a player's character UI if one was saved; the single
 * instance is found lazily and cleared on disable.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UITransitionNewPrimary : UITransition
{
	private static UITransitionNewPrimary pInstance;
	public static UITransitionNewPrimary instance
	{
		get
		{
			if( pInstance == null )
			{
				pInstance = FindObjectOfType<UITransitionNewPrimary>();
			}
			return pInstance;
		}
	}

	private void OnDisable()
	{
		pInstance = null;
	}

	public Text objectiveTitleText;
	
	internal override void Activate()
	{
		Activate("ERROR, PROVIDE OBJECTIVE TITLE");
	}

	public void Activate(string objectiveTitle)
	{
		UITransitionGame.instance.Deactivate();
		objectiveTitleText.text = objectiveTitle;
		base.Activate();

		StartCoroutine( WaitForClickOrSeconds() );
	}

	IEnumerator WaitForClickOrSeconds()
	{
		// The character is saved only if it is a player with actions left this turn.
		CharacterStateControl currentUICharacter = null;
		if (MasterControl.instance.currCharacter is PlayerStateControl)
		{
			if (MasterControl.instance.currCharacter.numActionsRemainThisTurn > 0)
			{
				currentUICharacter = MasterControl.instance.currCharacter;
			}
		}

		// A button already held when this opens must be released first, so that press can't end
		// the wait at once.
		bool requireMouseUp = Input.GetMouseButton( 0 );
		float timer = 3; //3 seconds, UNLESS, we click/tap to exit out early
		while( timer > 0 )
		{
			timer -= Time.unscaledDeltaTime;
			if( requireMouseUp )
			{
				if( !Input.GetMouseButton( 0 ) )
				{
					requireMouseUp = false;
				}
			}
			else if( Input.GetMouseButton( 0 ) )
			{
				timer = 0;
			}
			yield return null;
		}
		Deactivate();
		UITransitionGame.instance.Activate();
		if(currentUICharacter != null)
		{
			UITransitionGame.instance.ActivatePlayerCharacterUI(currentUICharacter);
		}
	}
}
