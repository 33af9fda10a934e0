/*
 * Holds just a KeyCode field, and nothing here reads it.
 */
using UnityEngine;

public class DebugShockPath : MonoBehaviour {

    public KeyCode key;
}
