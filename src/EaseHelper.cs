using UnityEngine;

/// <summary>
/// Easing curves (the usual Penner shapes): GetTweenValue maps t in 0..1 to a value from start to
/// end, exactly start at t = 0 and end at t = 1.
/// </summary>
public static class EaseHelper
{
	public enum EaseType
	{
		linear,
		easeInSine,
		easeOutSine,
		easeInExpo,
		easeOutExpo,
		easeInCirc,
		easeOutCirc,
		easeInOutCirc,
		easeOutBounce,
		easeOutElastic,
		easeInOutElastic
	}

	// clamp: keep t inside 0..1 first (callers that already clamp pass false).
	public static float GetTweenValue(float start, float end, float t, EaseType easeType, bool clamp = true)
	{
		if (clamp)
		{
			t = Mathf.Clamp01(t);
		}
		return start + (end - start) * Ease(t, easeType);
	}

	// The curve itself, from 0 to 1.
	static float Ease(float t, EaseType easeType)
	{
		switch (easeType)
		{
			case EaseType.easeInSine:
				return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case EaseType.easeOutSine:
				return Mathf.Sin(t * Mathf.PI * 0.5f);
			case EaseType.easeInExpo:
				return t <= 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
			case EaseType.easeOutExpo:
				return t >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
			case EaseType.easeInCirc:
				return 1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t));
			case EaseType.easeOutCirc:
				return Mathf.Sqrt(Mathf.Max(0f, 1f - (t - 1f) * (t - 1f)));
			case EaseType.easeInOutCirc:
				t *= 2f;
				if (t < 1f)
				{
					return 0.5f * (1f - Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)));
				}
				t -= 2f;
				return 0.5f * (Mathf.Sqrt(Mathf.Max(0f, 1f - t * t)) + 1f);
			case EaseType.easeOutBounce:
				return Bounce(t);
			case EaseType.easeOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				// Period 0.3: overshoots past 1, then settles with decaying swings.
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1f;
			case EaseType.easeInOutElastic:
				if (t <= 0f || t >= 1f)
				{
					return t <= 0f ? 0f : 1f;
				}
				// Period 0.45 over the doubled time; swings around 0 first, around 1 at the end.
				t = t * 2f - 1f;
				if (t < 0f)
				{
					return -0.5f * Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - 0.1125f) * (2f * Mathf.PI) / 0.45f);
				}
				return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - 0.1125f) * (2f * Mathf.PI) / 0.45f) * 0.5f + 1f;
			default:
				return t;
		}
	}

	// Falls to 1 and rebounds three times with shrinking height.
	static float Bounce(float t)
	{
		const float n = 7.5625f;
		const float d = 2.75f;
		if (t >= 1f)
		{
			return 1f;
		}
		if (t < 1f / d)
		{
			return n * t * t;
		}
		if (t < 2f / d)
		{
			t -= 1.5f / d;
			return n * t * t + 0.75f;
		}
		if (t < 2.5f / d)
		{
			t -= 2.25f / d;
			return n * t * t + 0.9375f;
		}
		t -= 2.625f / d;
		return n * t * t + 0.984375f;
	}
}
