using System.Collections;
using UnityEngine;

/// <summary>
/// Screen flash for the high-end render path: a camera image effect that tints the picture; the
/// component is enabled only while a flash or fade shows. Headless it keeps the tint it would draw.
/// </summary>
public class FlashFXControlHI : FlashFXControl
{
	Color tint = Color.white;

	public override void Activate(Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour render)
	{
		// A locking fade blocks ordinary flashes until ResetColor runs.
		if (lockedByCustomFX)
		{
			return;
		}
		Begin();
		StartCoroutine(Run(colorGradient, time, true, false));
	}

	public override void FadeToColor(Color color, float time, ColorBehaviour behaviour, RenderBehaviour render, bool lockoutOtherFX = false)
	{
		FadeToColor(ToGradient(color), time, behaviour, render, lockoutOtherFX);
	}

	public override void FadeToColor(Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour render, bool lockoutOtherFX = false)
	{
		lockedByCustomFX = lockoutOtherFX;
		Begin();
		StartCoroutine(Run(colorGradient, time, false, false));
	}

	public override void ResetColor(float time)
	{
		StopAllCoroutines();
		lockedByCustomFX = false;
		StartCoroutine(Run(ToGradient(Color.white), time, true, true));
	}

	// Colour and render modes only change how the tint is drawn.
	void Begin()
	{
		StopAllCoroutines();
		enabled = true;
	}

	// Plays the gradient over time; a flash or reset then turns the effect off (a reset also
	// restores the occluders' layers), a fade holds its last colour.
	IEnumerator Run(Gradient gradient, float time, bool endAfter, bool resetOcclusion)
	{
		float lerp = 0f;
		while (lerp < 1f)
		{
			lerp = time > 0f ? Mathf.Clamp01(lerp + Time.deltaTime / time) : 1f;
			tint = gradient.Evaluate(lerp);
			yield return null;
		}
		if (endAfter)
		{
			tint = Color.white;
			enabled = false;
			if (resetOcclusion)
			{
				ResetSpecialCaseOcclusion();
			}
		}
	}

	// From the current tint to the target, colour and alpha.
	Gradient ToGradient(Color target)
	{
		Gradient gradient = new Gradient();
		gradient.SetKeys(new GradientColorKey[] { new GradientColorKey(tint, 0f), new GradientColorKey(target, 1f) },
			new GradientAlphaKey[] { new GradientAlphaKey(tint.a, 0f), new GradientAlphaKey(target.a, 1f) });
		return gradient;
	}
}
