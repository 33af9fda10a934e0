/*
 * Stores a cutscene controller and a key code; it defines no methods.
 */
using UnityEngine;

public class DebugCutscene : MonoBehaviour
{
    public CutsceneController cutsceneController;

    public KeyCode activateCutscene = KeyCode.Space;
}
