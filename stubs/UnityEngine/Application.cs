// Stand-in of the Unity engine (headless): Application and SystemInfo (a desktop player without image effects).
using System;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		public static bool isPlaying { get { return true; } }
		public static bool isEditor { get { return false; } }
		public static bool isMobilePlatform { get { return false; } }
		public static int targetFrameRate { get; set; } = -1;
		public static string dataPath { get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); } }
		public static string streamingAssetsPath { get { return Path.Combine(dataPath, "StreamingAssets"); } }

		// UNITY_PERSISTENT_DATA_PATH (read on each use, so tests can point it at a temp folder), else a folder under the user's home.
		public static string persistentDataPath
		{
			get
			{
				string p = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
				if (string.IsNullOrEmpty(p))
					p = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), ".local", "share", "game-standin");
				Directory.CreateDirectory(p);
				return p;
			}
		}

		public static void OpenURL(string url) { }

		public static void Quit() { Engine.quitRequested = true; }
	}

	public static class SystemInfo
	{
		public static bool supportsImageEffects { get { return false; } }
	}
}
