/*
 * Level-specific values set in the Inspector: two conversation names and a passive avatar spawn
 * flag.
 */
using UnityEngine;

public class LevelControlSpecialData : MonoBehaviour
{
	[Header("Handles any custom  behavior for this level that are too bespoke to be part of the LevelControl class itself.")]
	public string sixDespawnPreConvo;

	public string sixDespawnPostConvo;

	public bool avatarsSpawnPassive;
}
