/*
 * Holds spiral settings only; no code here uses them.
 */
using UnityEngine;

public class DebugSpiral : MonoBehaviour
{
	public float rotation;
	public float radius = 5;
	public float sides = 100;
	public float coils = 7;
}
