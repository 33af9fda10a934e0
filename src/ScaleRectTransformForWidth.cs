/*
 * Shrinks a RectTransform uniformly from the scale it had at Awake until its world-space width
 * fits within width, and never enlarges it. In the editor, a yellow gizmo draws the limit along
 * previewDirection.
 */
using UnityEngine;

public class ScaleRectTransformForWidth : MonoBehaviour
{
	public Vector3 previewDirection = new Vector3(1f, 0f, 0f);

	private RectTransform m_RectTransform;

	public float width;

	private Vector3 baseScale;

	private Vector3[] fourCorners;

	private void OnDrawGizmos()
	{
		Gizmos.color = Color.yellow;
		Gizmos.DrawLine(base.transform.position, base.transform.position + previewDirection * width);
		Gizmos.DrawCube(base.transform.position + previewDirection * width, Vector3.one * 0.1f);
	}

	private void Awake()
	{
		m_RectTransform = GetComponent<RectTransform>();
		// Every measurement first restores this scale, so repeated UpdateScale calls never
		// compound.
		baseScale = m_RectTransform.localScale;
		fourCorners = new Vector3[4];
	}

	public bool IsTooBig()
	{
		m_RectTransform.localScale = baseScale;
		m_RectTransform.GetWorldCorners(fourCorners);
		// Corner 0 is bottom-left and corner 2 top-right, so this is the world x extent; calling
		// it also leaves the scale at base.
		return fourCorners[2].x - fourCorners[0].x > width;
	}

	public void ResetScale()
	{
		m_RectTransform.localScale = baseScale;
	}

	public void UpdateScale()
	{
		m_RectTransform.localScale = baseScale;
		m_RectTransform.GetWorldCorners(fourCorners);
		float currentWidth = fourCorners[2].x - fourCorners[0].x;
		if (currentWidth > width)
		{
			// Example: a limit of 2 and a measured width of 4 give scale 0.5; a width at or under
			// the limit keeps the base scale.
			float scale = width / currentWidth;
			base.transform.localScale = baseScale * scale;
		}
	}
}
