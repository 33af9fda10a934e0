/*
 * Blends a UI Image's colour to a target over a set time in Update; Reset blends back to the
 * colour read in Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIImageLerpColour : MonoBehaviour
{
	private Image image;

	private Color originalColor;
	private Color lerpFrom;
	private Color lerpTo;

	private float lerpTimer = 0f;
	private float lerpInterval = 1f;

	private bool isLerping = false;

	void Awake()
	{
		image = GetComponent<Image>();

		originalColor = image.color;
	}

	void Update()
	{
		if(isLerping)
		{
			lerpTimer += Time.deltaTime;
			// With time 0 and a nonzero frame delta, the division gives infinity, Clamp01 turns it
			// into 1, and the colour snaps in one frame.
			float percent = Mathf.Clamp01(lerpTimer / lerpInterval);

			image.color = Color.Lerp(lerpFrom, lerpTo, percent);

			if(percent >= 1)
			{
				isLerping = false;
			}
		}
	}

	public void LerpColour(Color col, float time)
	{
		isLerping = true;
		lerpFrom = image.color;
		lerpTo = col;
		lerpInterval = time;
		lerpTimer = 0;
	}

	public void Reset(float time = 0)
	{
		LerpColour(originalColor, time);
	}
}
