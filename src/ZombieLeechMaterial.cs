/*
 * Fades this renderer's material color between fully transparent and fully opaque versions of its
 * starting color. Each method is a coroutine that the caller must start itself.
 */
using UnityEngine;
using System.Collections;

public class ZombieLeechMaterial : MonoBehaviour
{
	Color baseColor;
	Color fadedColor;
	Renderer m_renderer;

	void Awake()
	{
		m_renderer = GetComponent<Renderer>();
		baseColor = m_renderer.material.color;
		fadedColor = baseColor;
		fadedColor.a = 0;
		// The color channels come from the material as found, and only the alpha is forced to 0
		// and 1.
		baseColor.a = 1;
	}

	public IEnumerator FadeUp(float timeInSeconds = 0.2f)
	{
		float lerp = 0.0f;
		float speed = 1 / timeInSeconds;
		while ( lerp < 1.0f )
		{
			lerp = Mathf.Clamp01( lerp + Time.deltaTime * speed );
			m_renderer.material.color = Color.Lerp( fadedColor, baseColor, lerp);
			yield return null;
		}
	}

	public IEnumerator FadeDown(float timeInSeconds = 0.2f)
	{
		float lerp = 0.0f;
		float speed = 1 / timeInSeconds;
		while ( lerp < 1.0f )
		{
			lerp = Mathf.Clamp01( lerp + Time.deltaTime * speed );
			m_renderer.material.color = Color.Lerp( baseColor, fadedColor, lerp);
			yield return null;
		}
	}

	public IEnumerator Flash(float time, float fadeupTime, float fadeDownTime)
	{
		// The fades run on their own, so Flash finishes as soon as the fade-down starts, not when
		// it completes.
		StartCoroutine( FadeUp(fadeupTime));
		yield return new WaitForSeconds( time );
		StartCoroutine( FadeDown(fadeDownTime) );
	}
}
