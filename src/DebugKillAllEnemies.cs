/*
 * Carries only a key setting for killing enemies and polls no input.
 */
using UnityEngine;

public class DebugKillAllEnemies : MonoBehaviour
{
    public KeyCode killEnemiesKey = KeyCode.K;
}
