// Stand-in of the Unity engine (headless): UnityEngine.Debug (console output to stderr only when UNITY_STUB_LOG=1).
using System;

namespace UnityEngine
{
	/// <summary>
	/// Logs go to stderr only when UNITY_STUB_LOG is 1, unlike Unity, which always logs them.
	/// </summary>
	public class Debug
	{
		static void Write(string kind, object message)
		{
			if (Environment.GetEnvironmentVariable("UNITY_STUB_LOG") == "1") Console.Error.WriteLine(kind + (message == null ? "Null" : message.ToString()));
		}
		public static void Log(object message) { Write("", message); }
		public static void LogWarning(object message) { Write("Warning: ", message); }
		public static void LogError(object message) { Write("Error: ", message); }
		public static void DrawLine(Vector3 start, Vector3 end, Color color) { }
		public static void DrawLine(Vector3 start, Vector3 end, Color color, float duration) { }
	}
}
