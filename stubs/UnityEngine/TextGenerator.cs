// Stand-in of the Unity engine (headless): TextGenerator (approximate layout: glyphs half the font size wide, lines font size x spacing high, word wrap).
namespace UnityEngine
{
	public sealed class TextGenerator
	{
		public int characterCountVisible { get; private set; }

		// An extent of zero means an unsized rect: everything is visible.
		internal void Populate(string s, int fontSize, float lineSpacing, Vector2 extents)
		{
			s = s ?? "";
			float glyph = Mathf.Max(1, fontSize) * 0.5f, lineH = Mathf.Max(1, fontSize) * Mathf.Max(0.01f, lineSpacing);
			int cols = extents.x > 0f ? Mathf.Max(1, (int)(extents.x / glyph)) : int.MaxValue;
			int rows = extents.y > 0f ? (int)(extents.y / lineH) : int.MaxValue;
			int i = 0, lines = 0;
			while (i < s.Length && lines < rows)
			{
				int end = i, lastSpace = -1;
				while (end < s.Length && s[end] != '\n' && end - i < cols)
				{
					if (s[end] == ' ') lastSpace = end;
					end++;
				}
				if (end < s.Length && s[end] != '\n' && s[end] != ' ' && lastSpace > i) end = lastSpace;
				// The break character (space or newline) belongs to the line it ends.
				if (end < s.Length && (s[end] == ' ' || s[end] == '\n')) end++;
				i = end;
				lines++;
			}
			characterCountVisible = i;
		}
	}
}
