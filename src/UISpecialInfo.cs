/*
 * Shows a short info message at the top or bottom of the screen, with optional timed auto-hide.
 * Activate switches on the chosen side's elements and sets the text one frame later.
 * ActivateThenHide adds a countdown that calls Deactivate; the countdown can be cut short, or the
 * whole panel locked off by DeactivateAndDisable.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;

public class UISpecialInfo : UITransition {

    static UISpecialInfo pInstance;
    public static UISpecialInfo instance{
        get{
            if(pInstance == null){
                pInstance = FindObjectOfType<UISpecialInfo>();
            }
            return pInstance;
        }
	}
	
	void OnDisable(){
		pInstance = null;
	}

	public UITransitionElement[] topElements;
	public UITransitionElement[] bottomElements;
	public Text[] infoTextObject;

	IEnumerator waitThenUpdateStringCoroutine;
	IEnumerator waitThenHideCoroutine;

	public enum Position{ Top, Bottom };

	public void Activate(string infoString, Position whichPosition = Position.Bottom){
		// Once DeactivateAndDisable has locked the panel, nothing in this class unlocks it, so
		// later calls are ignored.
		if(lockActivation) return;

		base.Activate ();
		if (whichPosition == Position.Top) {
			for (int i = 0; i < topElements.Length; ++i) {
				topElements [i].Activate ();
			}
		} else {
			for (int i = 0; i < bottomElements.Length; ++i) {
				bottomElements [i].Activate ();
			}
		}

		// Stopping the pending update means rapid calls leave only the newest string on screen.
		if (waitThenUpdateStringCoroutine != null) {
			StopCoroutine (waitThenUpdateStringCoroutine);
		}
		
		waitThenUpdateStringCoroutine = WaitThenUpdateString (infoString);
		StartCoroutine (waitThenUpdateStringCoroutine);
	}

	IEnumerator WaitThenUpdateString(string value){
		yield return null;
		for (int i = 0; i < infoTextObject.Length; ++i) {
			infoTextObject [i].text = value;
		}
	}

	public void ActivateThenHideAtEndOfFrame(string infoString, float forSeconds, Position position = Position.Bottom){
		// When already showing, only the text is swapped at once; the running hide timer is
		// neither reset nor extended.
		if (isActivated) {
			for (int i = 0; i < infoTextObject.Length; ++i) {
				infoTextObject [i].text = infoString;
			}
			return;
		}
		StartCoroutine (ActivateAtEndOfFrameRoutine (infoString, forSeconds, position));
	}

	private IEnumerator ActivateAtEndOfFrameRoutine(string infoString, float forSeconds, Position position = Position.Bottom){
		// Waits until the end of the frame, then shows the message only if the current level is
		// still in the Playing state.
		yield return new WaitForEndOfFrame ();
		if (MasterControl.instance.currLevelControl.CheckLevelStatus () == LevelControl.LevelStatus.Playing) {
			ActivateThenHide (infoString, forSeconds, position);
		}
	}

	public void ActivateThenHide(string infoString, float forSeconds, Position position = Position.Bottom){
		Activate (infoString, position);
		if (waitThenHideCoroutine != null) {
			StopCoroutine(waitThenHideCoroutine);
		}
		waitThenHideCoroutine = WaitThenHide (forSeconds);
		StartCoroutine (waitThenHideCoroutine);
	}

	IEnumerator WaitThenHide(float seconds){
		waitTimer = seconds;
		while(waitTimer > 0){
			// Unscaled time keeps the countdown running while the game's time scale is paused.
			waitTimer -= Time.unscaledDeltaTime;
			yield return null;
		}
		Deactivate ();
	}

	float waitTimer;

	/// <summary>
	/// Zeroing the shared timer makes the running WaitThenHide exit and deactivate on its next
	/// frame.
	/// </summary>
	public void SetDisplayTimeToZero(){
		waitTimer = 0;
	}

	bool lockActivation = false;

	public void DeactivateAndDisable(){
		if (isActivated) {
			StopAllCoroutines ();
			Deactivate ();
			lockActivation = true;
		}
	}
	
}
