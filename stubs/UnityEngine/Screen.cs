// Stand-in of the Unity engine (headless): Screen, Cursor, CursorMode. A virtual display, 1920x1080 by default; the mode
// that SetResolution sets is kept for the next run in PlayerPrefs, as the engine keeps it.
namespace UnityEngine
{
	public enum CursorMode { Auto = 0 }

	public static class Screen
	{
		const string WidthKey = "Screenmanager Resolution Width", HeightKey = "Screenmanager Resolution Height", FullscreenKey = "Screenmanager Fullscreen mode";
		static int w, h;
		static bool full, read;

		public static int width { get { Read(); return w; } }
		public static int height { get { Read(); return h; } }
		public static bool fullScreen { get { Read(); return full; } }

		// The mode of the last run, read once a run (ResetAll starts a new run).
		static void Read()
		{
			if (read) return;
			read = true;
			w = PlayerPrefs.GetInt(WidthKey, 1920);
			h = PlayerPrefs.GetInt(HeightKey, 1080);
			full = PlayerPrefs.GetInt(FullscreenKey, 1) != 0;
		}

		internal static void ResetAll() { read = false; }

		// The display's modes: common 16:9 sizes, plus the current one.
		public static Resolution[] resolutions
		{
			get
			{
				System.Collections.Generic.List<Resolution> l = new System.Collections.Generic.List<Resolution>();
				foreach (int[] s in new int[][] { new[] { 1280, 720 }, new[] { 1600, 900 }, new[] { 1920, 1080 }, new[] { 2560, 1440 } })
					l.Add(new Resolution { width = s[0], height = s[1], refreshRate = 60 });
				Read();
				if (!l.Exists(r => r.width == w && r.height == h)) l.Add(new Resolution { width = w, height = h, refreshRate = 60 });
				l.Sort((a, b) => a.width != b.width ? a.width.CompareTo(b.width) : a.height.CompareTo(b.height));
				return l.ToArray();
			}
		}

		public static void SetResolution(int width, int height, bool fullscreen)
		{
			read = true;
			w = Mathf.Max(1, width);
			h = Mathf.Max(1, height);
			full = fullscreen;
			PlayerPrefs.SetInt(WidthKey, w);
			PlayerPrefs.SetInt(HeightKey, h);
			PlayerPrefs.SetInt(FullscreenKey, full ? 1 : 0);
		}
	}

	public static class Cursor
	{
		public static bool visible { get; set; } = true;
		public static Texture2D texture { get; private set; }
		public static Vector2 hotspot { get; private set; }

		public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
		{
			Cursor.texture = texture;
			Cursor.hotspot = hotspot;
		}
	}
}
