/*
 * Sets a RectTransform's width to a 0–1 fraction of the width captured on initialization, so 0.25
 * of a 200-wide bar gives 50; height is unchanged.
 */
using UnityEngine;

public class UIBarMasked : MonoBehaviour
{
	private RectTransform rectTransform;
	private Vector2 baseSize;
	private bool isInitialized;

	private void Awake()
	{
		if (!this.isInitialized)
		{
			this.rectTransform = base.GetComponent<RectTransform>();
			this.baseSize = this.rectTransform.sizeDelta;
			this.isInitialized = true;
		}
	}

	public void Init()
	{
		this.Awake();
	}

	public void SetValue(float value)
	{
		value = Mathf.Clamp01(value);
		Vector2 sizeDelta = this.baseSize;
		sizeDelta.x *= value;
		this.rectTransform.sizeDelta = sizeDelta;
	}
}
