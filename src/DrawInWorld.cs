/*
 * Draws a small cube of the chosen colour and size at this object in the editor's gizmo view.
 */
using UnityEngine;

public class DrawInWorld : MonoBehaviour
{
    public Color color = Color.cyan;
    public float size = 0.05f;

    public void OnDrawGizmos()
    {
        Gizmos.color = color;
        Gizmos.DrawCube(transform.position, Vector3.one * size);
    }
}
