/*
 * Inspector flags on a level, read by LevelRenderLockedSphere.Init to set its starting state.
 */
using UnityEngine;

public class LevelRenderLockedSphereLink : MonoBehaviour
{
    public bool forceFieldIsOn;
    public bool emergencyLightsOn;
}
