/*
 * Shared palette component holding inspector-editable colours and gradients for collectibles,
 * special powers, gems, completion states and vision tiles. Callers reach it through the static
 * instance, which on first use finds an active one or instantiates a prefab from Resources, then
 * caches it. The lookup methods map enum values to the matching field, falling back to white or
 * clear with a logged message for unhandled values. The hex helpers pass those lookups through
 * Utilities.ColorToHex.
 */
using UnityEngine;

public class TTEColors : MonoBehaviour
{
	private static TTEColors pInstance;
	/// <summary>
	/// The null check runs on each access, and Unity objects compare equal to null once destroyed,
	/// so a destroyed instance triggers a fresh search.
	/// </summary>
	public static TTEColors instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<TTEColors>();
				if (pInstance == null)
				{
					// Only reached when no active TTEColors exists; if nothing loads from this
					// Resources path, Instantiate receives null and fails.
					pInstance = Instantiate(Resources.Load<TTEColors>("Prefabs/Utilities/TTEColorHelper"));
				}
			}
			return pInstance;
		}
	}

	/// <summary>
	/// Channels are given as 0-255 values divided by 255, so 236f / 255 is about 0.925; the float
	/// suffix on the numerator prevents integer division.
	/// </summary>
	public Color MeleeColor = new Color(236f / 255, 187f / 255, 102f/255);
	public Color RangedColor = new Color(177f / 255, 107f / 255, 185f / 255);
	public Color VitalityColor = new Color(208f / 255, 117f / 255, 127f / 255);
	public Color WillColor = new Color(109f / 255, 163f / 255, 154f / 255);
	public Color NitriumColor = new Color(49f / 255, 49f / 255, 49f/255);
	public Color JusticeColor = new Color(1f, 1f, 1f, 1);

	/// <summary>
	/// The Dark variants start with the same values as the normal colours, so they differ only if
	/// changed in the inspector.
	/// </summary>
	public Color MeleeColorDark = new Color(236f / 255, 187f / 255, 102f / 255);
	public Color RangedColorDark = new Color(177f / 255, 107f / 255, 185f / 255);
	public Color VitalityColorDark = new Color(208f / 255, 117f / 255, 127f / 255);
	public Color WillColorDark = new Color(109f / 255, 163f / 255, 154f / 255);
	public Color JusticeColorDark = new Color(1f, 1f, 1f, 1);

	[SerializeField]
	private Color specialUITipColor = new Color(0, 0, 0, 1);

	[SerializeField]
	private Color specialUITipColorDesktop = new Color(0, 0, 0, 1);

	/// <summary>
	/// Picks one of the two serialized tip colours on every read from
	/// PlatformUtility.isMobileRender, so a change in render mode is reflected without reassigning
	/// anything.
	/// </summary>
	public Color specialUIColorPerPlatform
	{
		get
		{
			if(PlatformUtility.isMobileRender)
			{
				return specialUITipColor;
			}
			return specialUITipColorDesktop;
		}
	}

	public Color completeColor;
	public Color failedColor;

	#region Gems
	public Color gemColorWhite;
	public Color gemColorWhiteDark;

	public Color gemColorRed;
	public Color gemColorRedDark;

	public Color gemColorOrange;
	public Color gemColorOrangeDark;

	public Color gemColorYellow;
	public Color gemColorYellowDark;

	public Color gemColorGreen;
	public Color gemColorGreenDark;

	public Color gemColorBlue;
	public Color gemColorBlueDark;

	public Color gemColorPurple;
	public Color gemColorPurpleDark;

	public Color gemColorBlack;
	public Color gemColorBlackDark;
	#endregion

	#region Vision Colors
	public Gradient visionColorBorderGradient;
	public Gradient visionColorTileEdgeGradient;
	public Gradient visionColorTileInteriorGradient;
	public Color visionColorOccludedTile;
	public Gradient visionColorActivateGradient;
	public Gradient visionColorLockedBorderGradient;
	public Gradient visionColorLockedTileEdgeGradient;
	public Gradient visionColorLockedTileInteriorGradient;
	public Gradient visionColorOpaqueFlashGradient;

	public Color visionColorStatic;
	public Color visionColorStaticLocked;
	#endregion


	/// <summary>
	/// Health maps to VitalityColor. Any value other than these five logs an error and returns
	/// white rather than throwing.
	/// </summary>
	public Color GetCollectibleColor(CollectibleType type)
	{
		switch(type)
		{
			case CollectibleType.Health: return VitalityColor;
			case CollectibleType.Melee: return MeleeColor;
			case CollectibleType.Ranged: return RangedColor;
			case CollectibleType.Will: return WillColor;
			case CollectibleType.Nitrium: return NitriumColor;
			default: { Debug.LogError("Unandled collectible type! Was a new enum added?"); return Color.white; }
		}
	}

	/// <summary>
	/// Same mapping for special powers, with Justice in place of Nitrium; unhandled values also
	/// give white plus an error log.
	/// </summary>
	public Color GetSpecialPowerColor(SpecialPower.SpecialType type)
	{
		switch(type)
		{
			case SpecialPower.SpecialType.Health: return VitalityColor;
			case SpecialPower.SpecialType.Melee: return MeleeColor;
			case SpecialPower.SpecialType.Ranged: return RangedColor;
			case SpecialPower.SpecialType.Will: return WillColor;
			case SpecialPower.SpecialType.Justice: return JusticeColor;
			default: { Debug.LogError("Unandled collectible type! Was a new enum added?"); return Color.white; }
		}
	}

	/// <summary>
	/// An unknown type yields the hex of the white fallback, not an empty string.
	/// </summary>
	public string GetCollectibleColorHex(CollectibleType type)
	{
		return Utilities.ColorToHex(GetCollectibleColor(type));
	}

	public string GetSpecialColorHex(SpecialPower.SpecialType type)
	{
		return Utilities.ColorToHex(GetSpecialPowerColor(type));
	}

	public string GetCompleteColorHex()
	{
		return Utilities.ColorToHex(completeColor);
	}

	public string GetFailedColorHex()
	{
		return Utilities.ColorToHex(failedColor);
	}

	/// <summary>
	/// fadedColor selects the Dark field for the gem. Unknown colours return Color.clear, which is
	/// fully transparent, with a warning instead of white.
	/// </summary>
	public Color GetGemColor(Gem.GemColour gemType, bool fadedColor)
	{
		switch (gemType)
		{
			case Gem.GemColour.White:
				return fadedColor ? gemColorWhiteDark : gemColorWhite;
			case Gem.GemColour.Red:
				return fadedColor ? gemColorRedDark : gemColorRed;
			case Gem.GemColour.Orange:
				return fadedColor ? gemColorOrangeDark : gemColorOrange;
			case Gem.GemColour.Yellow:
				return fadedColor ? gemColorYellowDark : gemColorYellow;
			case Gem.GemColour.Green:
				return fadedColor ? gemColorGreenDark : gemColorGreen;
			case Gem.GemColour.Blue:
				return fadedColor ? gemColorBlueDark : gemColorBlue;
			case Gem.GemColour.Purple:
				return fadedColor ? gemColorPurpleDark : gemColorPurple;
			case Gem.GemColour.Black:
				return fadedColor ? gemColorBlackDark : gemColorBlack;
			default:
				Debug.LogWarning("Unhandled GemType when attempting to get GemColor! Returning Clear Color");
				return Color.clear;
		}
	}
}
