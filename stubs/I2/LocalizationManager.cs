// Stand-in of the I2 Localization runtime: LocalizationManager (language source read from Resources/I2Languages.csv).
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		// CSV: header "Key,English [en],German [de],..." then one row per term.
		public const string SourceResource = "I2Languages";
		static readonly string[] rtlCodes = { "ar", "he", "fa", "ur", "ps", "yi", "dv", "ku", "ks", "ha" };
		static List<string> names, codes;
		static Dictionary<string, string[]> terms;
		static int current;

		public static string CurrentLanguage
		{
			get { Load(); return current < names.Count ? names[current] : ""; }
			set { Load(); int i = names.FindIndex(n => string.Equals(n, value, System.StringComparison.OrdinalIgnoreCase)); if (i >= 0) current = i; }
		}

		// Exact code first ("en-US"), else the language part before '-' ("en").
		public static string CurrentLanguageCode
		{
			get { Load(); return current < codes.Count ? codes[current] : ""; }
			set
			{
				Load();
				if (string.IsNullOrEmpty(value)) return;
				int i = codes.FindIndex(c => string.Equals(c, value, System.StringComparison.OrdinalIgnoreCase));
				if (i < 0) i = codes.FindIndex(c => string.Equals(BaseCode(c), BaseCode(value), System.StringComparison.OrdinalIgnoreCase));
				if (i >= 0) current = i;
			}
		}

		public static bool IsRight2Left
		{
			get { return System.Array.IndexOf(rtlCodes, BaseCode(CurrentLanguageCode).ToLowerInvariant()) >= 0; }
		}

		// A term the source lacks (or an empty cell) answers "": callers fall back on empty and call Replace/ToUpper on the result.
		public static string GetTermTranslation(string Term, bool FixForRTL = true, int maxLineLengthForRTL = 0, bool ignoreRTLnumbers = true)
		{
			Load();
			string[] row;
			// A missing term gives an empty string in this stub, while I2's own GetTermTranslation
			// gives null for a term it cannot find.
			if (Term == null || !terms.TryGetValue(Term, out row) || current >= row.Length || row[current] == null) return "";
			string text = row[current];
			return FixForRTL && IsRight2Left ? ApplyRTLfix(text, maxLineLengthForRTL, ignoreRTLnumbers) : text;
		}

		static string BaseCode(string code)
		{
			int dash = code.IndexOf('-');
			return dash < 0 ? code : code.Substring(0, dash);
		}

		// Visual order for right-to-left text: lines wrapped at maxLineLength, characters reversed; with ignoreNumbers digit runs stay left-to-right.
		static string ApplyRTLfix(string text, int maxLineLength, bool ignoreNumbers)
		{
			// This stub only wraps lines and reverses characters, while I2's own right-to-left fix
			// also reshapes Arabic letters into their joined forms.
			var lines = new List<string>();
			foreach (string line in text.Split('\n'))
			{
				if (maxLineLength <= 0) { lines.Add(line); continue; }
				var sb = new StringBuilder();
				foreach (string word in line.Split(' '))
				{
					if (sb.Length > 0 && sb.Length + 1 + word.Length > maxLineLength) { lines.Add(sb.ToString()); sb.Length = 0; }
					if (sb.Length > 0) sb.Append(' ');
					sb.Append(word);
				}
				lines.Add(sb.ToString());
			}
			for (int l = 0; l < lines.Count; l++)
			{
				string s = lines[l];
				var outp = new StringBuilder(s.Length);
				int i = s.Length - 1;
				while (i >= 0)
				{
					if (ignoreNumbers && char.IsDigit(s[i]))
					{
						int end = i;
						while (i >= 0 && char.IsDigit(s[i])) i--;
						outp.Append(s, i + 1, end - i);
					}
					else outp.Append(s[i--]);
				}
				lines[l] = outp.ToString();
			}
			return string.Join("\n", lines);
		}

		static void Load()
		{
			if (terms != null) return;
			names = new List<string>();
			codes = new List<string>();
			terms = new Dictionary<string, string[]>();
			TextAsset source = Resources.Load<TextAsset>(SourceResource);
			if (source == null) return;
			List<List<string>> rows = ParseCsv(source.text);
			if (rows.Count == 0) return;
			List<string> header = rows[0];
			for (int c = 1; c < header.Count; c++)
			{
				string h = header[c].Trim();
				int open = h.IndexOf('[');
				int close = h.IndexOf(']');
				names.Add(open < 0 ? h : h.Substring(0, open).Trim());
				codes.Add(open < 0 || close < open ? "" : h.Substring(open + 1, close - open - 1).Trim());
			}
			for (int r = 1; r < rows.Count; r++)
			{
				List<string> row = rows[r];
				if (row.Count == 0 || string.IsNullOrEmpty(row[0])) continue;
				var values = new string[names.Count];
				for (int c = 1; c < row.Count && c <= names.Count; c++) values[c - 1] = row[c];
				terms[row[0]] = values;
			}
		}

		// RFC 4180: quoted fields may hold commas, line breaks and doubled quotes.
		static List<List<string>> ParseCsv(string text)
		{
			var rows = new List<List<string>>();
			var row = new List<string>();
			var field = new StringBuilder();
			bool quoted = false, any = false;
			for (int i = 0; i < text.Length; i++)
			{
				char ch = text[i];
				if (quoted)
				{
					if (ch != '"') field.Append(ch);
					else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
					else quoted = false;
				}
				else if (ch == '"') { quoted = true; any = true; }
				else if (ch == ',') { row.Add(field.ToString()); field.Length = 0; any = true; }
				else if (ch == '\n' || ch == '\r')
				{
					if (ch == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
					if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
					row = new List<string>(); field.Length = 0; any = false;
				}
				else if (ch != '\uFEFF' || i > 0) { field.Append(ch); any = true; }
			}
			if (any || field.Length > 0) { row.Add(field.ToString()); rows.Add(row); }
			return rows;
		}
	}
}
