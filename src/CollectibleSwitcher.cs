using System;
using UnityEngine;

/// <summary>
/// Recolours the collectibles on the board to a set pattern. Each pattern is drawn like a level
/// file: one line per row, the first line at the top; a letter is the first letter of a
/// CollectibleType (H, M, R, W, N, A), any other character leaves that tile as it is.
/// </summary>
public class CollectibleSwitcher : MonoBehaviour
{
	public string[] patterns;
	public float delayPerColumn = 0.03f;

	// Patterns repeat when the index runs past the last one.
	public void SwitchBoardToPattern(int index)
	{
		if (patterns.Length == 0)
		{
			return;
		}
		GameField field = GameField.instance;
		string[] lines = patterns[Mathf.Abs(index) % patterns.Length].Split(new char[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
		for (int line = 0; line < lines.Length; line++)
		{
			for (int col = 0; col < lines[line].Length; col++)
			{
				FieldElement fe = field.GetElement(col, field.GameFieldRows - 1 - line);
				Collectible collectible = fe ? fe.GetCollectible() : null;
				CollectibleType type;
				if (collectible && TypeFromLetter(lines[line][col], out type) && collectible.type != type)
				{
					collectible.Spawn(type, col * delayPerColumn);
					EnvironmentControl.instance.ShowTileChangeFX(fe);
				}
			}
		}
	}

	static bool TypeFromLetter(char letter, out CollectibleType type)
	{
		foreach (CollectibleType t in Enum.GetValues(typeof(CollectibleType)))
		{
			if (t.ToString()[0] == char.ToUpperInvariant(letter))
			{
				type = t;
				return true;
			}
		}
		type = CollectibleType.Health;
		return false;
	}
}
