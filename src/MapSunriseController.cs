/*
 * Restores the map's sunrise: Go reads the Animator state name saved under saveKey and plays it,
 * but only when both the value and the animator exist.
 */
using UnityEngine;

public class MapSunriseController : MonoBehaviour {

	public Animator sunriseAnimator;

	public string saveKey = "MapSunriseCurrentAnim";

	public void Go() {

		Debug.Log("sunrise - go!");

		string saveVal = SaveControl.instance.GetString(saveKey);

		if(!string.IsNullOrEmpty(saveVal)) {

			if(sunriseAnimator != null) {
				Debug.Log("sunrise playing anim: " + saveVal);
				sunriseAnimator.Play(saveVal);
			}

		}
		else {
			Debug.Log("found no value for current sunrise anim.");
		}

	}

}
