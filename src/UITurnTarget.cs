/*
 * Shows a name label locked to a targeted character's world position. Showing it is deferred while
 * the round counter transition is active, and the label is hidden when the options menu opens.
 */
using UnityEngine;
using UnityEngine.UI;

using System.Collections;
using System.Collections.Generic;

public class UITurnTarget : UILockToWorldTransform
{
	#region Singleton

	static UITurnTarget pInstance;

	public static UITurnTarget instance {
		get {
			if (pInstance == null) {
				pInstance = FindObjectOfType<UITurnTarget> ();
			}
			return pInstance;
		}
	}

	#endregion

	public TriggerStandard triggerStandard;
	public Text nameText;

	void OnDisable ()
	{
		// Clearing the cache makes the next instance access look the object up again.
		pInstance = null;
	}

	void Awake ()
	{
		Init (null);
		MasterControl.instance.optionsOpenedEvents += DeactivateIfActive;
	}

	public void Activate (Character targetCharacter)
	{
		if (!MasterControl.instance.currLevelControl.isCompletedOrFailed ()) {
			if (UITransitionRoundCounter.instance.isActivated) { // if the round counter is activated, wait for it to deactivate
				// The coroutine polls every frame and then calls Activate again, so the level
				// completed-or-failed check runs a second time.
				StartCoroutine (WaitForRoundCounter (targetCharacter));
				return;
			}

			lockToThis = targetCharacter.transform;
			nameText.text = targetCharacter.characterStateControl.characterNameForDisplay;
			triggerStandard.Activate (); 
		}
	}

	IEnumerator WaitForRoundCounter (Character targetCharacter)
	{
		while (UITransitionRoundCounter.instance.isActivated) { // wait for this to finish
			yield return null;
		}

		Activate (targetCharacter);
	}

	public void DeactivateIfActive ()
	{
		if (triggerStandard.isActivated) {
			triggerStandard.Deactivate ();
		}
	}
}
