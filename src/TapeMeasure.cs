/*
 * Only stores two Transforms and a distance value, and runs in edit mode as well.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TapeMeasure : MonoBehaviour
{
	public float distance;
	public Transform point1;
	public Transform point2;
}
