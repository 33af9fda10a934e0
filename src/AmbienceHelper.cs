/*
 * Data holder: ambience sound names plus a group id, read by AudioManager.
 */
using UnityEngine;

public class AmbienceHelper : MonoBehaviour {
    public string[] ambience;
    public string id = "";
}
