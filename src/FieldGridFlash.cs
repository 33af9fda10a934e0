/*
 * Hides this renderer until Activate is called. It then shows the renderer, plays the
 * flashIntensity gradient into the material's _TintColor over the given seconds, and hides the
 * renderer again.
 */
using UnityEngine;
using System.Collections;

public class FieldGridFlash : MonoBehaviour
{
	public Gradient flashIntensity;

	private Renderer m_Renderer;

	private void Awake()
	{
		m_Renderer = GetComponent<Renderer>();
		m_Renderer.enabled = false;
	}

	public void Activate(float time)
	{
		// A new call restarts the gradient from its start instead of running beside the old flash.
		StopAllCoroutines();
		StartCoroutine(FlashGrid(time));
	}

	private IEnumerator FlashGrid(float time)
	{
		m_Renderer.enabled = true;

		float lerp = 0.0f;
		// For a time of 0.5, speed is 2, so lerp reaches 1 after about half a second.
		float speed = 1 / time;

		while ( lerp < 1.0f )
		{
			lerp = Mathf.Clamp01( lerp + Time.deltaTime * speed );

			m_Renderer.material.SetColor("_TintColor", flashIntensity.Evaluate( lerp ));
			yield return null;
		}

		m_Renderer.enabled = false;
	}
}
