using UnityEngine;

/// <summary>
/// Sprites of gems by colour and size (an entry of size Any serves every size of its colour).
/// </summary>
public class GemSpriteController : MonoBehaviour
{
	[System.Serializable]
	public class GemSprite
	{
		public Gem.GemColour colour;
		public Gem.GemSize size;
		public Sprite sprite;
	}

	static GemSpriteController pInstance;
	public static GemSpriteController instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<GemSpriteController>();
			}
			return pInstance;
		}
	}

	public GemSprite[] sprites;
	// For gems with no entry, such as the Unknown placeholder.
	public Sprite unknownSprite;

	public Sprite GetSpriteFor(GemInfo gem)
	{
		if (gem != null)
		{
			for (int i = 0; i < sprites.Length; i++)
			{
				if (sprites[i].colour == gem.gemColour && (sprites[i].size == gem.gemSize || sprites[i].size == Gem.GemSize.Any))
				{
					return sprites[i].sprite;
				}
			}
		}
		return unknownSprite;
	}
}
