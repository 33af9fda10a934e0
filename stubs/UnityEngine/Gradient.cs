// Stand-in of the Unity engine (headless): Gradient, GradientColorKey, GradientAlphaKey.
using System;

namespace UnityEngine
{
	public struct GradientColorKey
	{
		public Color color;
		public float time;
		public GradientColorKey(Color col, float time) { color = col; this.time = time; }
	}

	public struct GradientAlphaKey
	{
		public float alpha;
		public float time;
		public GradientAlphaKey(float alpha, float time) { this.alpha = alpha; this.time = time; }
	}

	[Serializable]
	public class Gradient
	{
		// A new gradient is opaque white, as the engine's is
		[SerializeField] GradientColorKey[] m_Color = { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
		[SerializeField] GradientAlphaKey[] m_Alpha = { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };

		public GradientColorKey[] colorKeys
		{
			get { return (GradientColorKey[])m_Color.Clone(); }
			// Any number of keys is kept here, while Unity's Gradient allows at most eight colour
			// keys and eight alpha keys.
			set { m_Color = value == null ? new GradientColorKey[0] : (GradientColorKey[])value.Clone(); Array.Sort(m_Color, (a, b) => a.time.CompareTo(b.time)); }
		}
		public GradientAlphaKey[] alphaKeys
		{
			get { return (GradientAlphaKey[])m_Alpha.Clone(); }
			set { m_Alpha = value == null ? new GradientAlphaKey[0] : (GradientAlphaKey[])value.Clone(); Array.Sort(m_Alpha, (a, b) => a.time.CompareTo(b.time)); }
		}

		public void SetKeys(GradientColorKey[] colorKeys, GradientAlphaKey[] alphaKeys) { this.colorKeys = colorKeys; this.alphaKeys = alphaKeys; }

		// Colour and alpha are each blended linearly between their neighbouring keys
		public Color Evaluate(float time)
		{
			Color c = Color.white;
			int n = m_Color.Length;
			if (n > 0)
			{
				int i = 0;
				while (i < n && m_Color[i].time <= time) i++;
				if (i == 0) c = m_Color[0].color;
				else if (i == n) c = m_Color[n - 1].color;
				else
				{
					GradientColorKey a = m_Color[i - 1], b = m_Color[i];
					c = Color.LerpUnclamped(a.color, b.color, (time - a.time) / (b.time - a.time));
				}
			}
			c.a = 1f;
			n = m_Alpha.Length;
			if (n > 0)
			{
				int i = 0;
				while (i < n && m_Alpha[i].time <= time) i++;
				if (i == 0) c.a = m_Alpha[0].alpha;
				else if (i == n) c.a = m_Alpha[n - 1].alpha;
				else
				{
					GradientAlphaKey a = m_Alpha[i - 1], b = m_Alpha[i];
					c.a = a.alpha + (b.alpha - a.alpha) * (time - a.time) / (b.time - a.time);
				}
			}
			return c;
		}
	}
}
