using UnityEngine;
using I2.Loc;

/// <summary>
/// What a gem of each colour does on the offensive and on the defensive side of a weapon: a localized description with
/// "#" for the value, and the value for each gem size (chip, shard, crystal).
/// </summary>
public class GemEffectsController : MonoBehaviour
{
	[System.Serializable]
	public class GemEffect
	{
		public Gem.GemColour colour;
		public string offensiveTerm;
		public string defensiveTerm;
		// Indexed chip, shard, crystal.
		public float[] offensiveValues;
		public float[] defensiveValues;
	}

	static GemEffectsController pInstance;
	public static GemEffectsController instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<GemEffectsController>();
			}
			return pInstance;
		}
	}

	public GemEffect[] effects;

	GemEffect Find(Gem.GemColour colour)
	{
		for (int i = 0; i < effects.Length; i++)
		{
			if (effects[i].colour == colour)
			{
				return effects[i];
			}
		}
		return null;
	}

	// An inactive gem, or a colour with no effect, has no description.
	public string GetEffectDescription(Gem.GemColour colour, Gem.GemMode mode)
	{
		GemEffect effect = Find(colour);
		if (effect == null || mode == Gem.GemMode.Inactive)
		{
			return "";
		}
		string term = mode == Gem.GemMode.Offensive ? effect.offensiveTerm : effect.defensiveTerm;
		return string.IsNullOrEmpty(term) ? "" : (ScriptLocalization.Get(term) ?? "");
	}

	public float GetEffectVal(Gem.GemColour colour, Gem.GemSize size, Gem.GemMode mode)
	{
		GemEffect effect = Find(colour);
		if (effect == null || mode == Gem.GemMode.Inactive)
		{
			return 0f;
		}
		float[] values = mode == Gem.GemMode.Offensive ? effect.offensiveValues : effect.defensiveValues;
		int index = (int)size - (int)Gem.GemSize.Chip;
		return values != null && index >= 0 && index < values.Length ? values[index] : 0f;
	}
}
