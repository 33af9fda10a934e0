/*
 * Copies the inspector's EnableCheats into the static CheatsAreEnabled when this object wakes.
 */
using UnityEngine;

public class CheatSetter : MonoBehaviour {

	public bool EnableCheats = true;
	public static bool CheatsAreEnabled = true;

	// Use this for initialization
	void Awake () {
		CheatsAreEnabled = EnableCheats;
	}

}
