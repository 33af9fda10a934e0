/*
 * Moves an object rightward across its parent RectTransform at speed units per second and wraps it
 * from the right edge back to the left edge.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Clouds that drift across their parent rect, wrapping around at the edge.
/// </summary>
public class UIMapCloud : MonoBehaviour
{
    public float speed;

    Vector3 rectSize;
    Vector3 speedVec;

	private void Awake()
	{
        RectTransform rectTransform = transform.parent as RectTransform;
        speedVec = new Vector3(speed, 0f, 0f);
        rectSize = rectTransform.sizeDelta;
        StartCoroutine(MoveCloud());
    }

    IEnumerator MoveCloud()
    {
        while (true)
        {
            Vector3 targetPosition = transform.localPosition + speedVec * Time.deltaTime;

            // The parent size is read once in Awake. With an 800-wide parent, an x past 400 jumps
            // to -400.
            if (targetPosition.x > rectSize.x / 2)
            {
                targetPosition.x = rectSize.x / -2;
            }
            transform.localPosition = targetPosition;

            yield return null;
        }
    }
}
