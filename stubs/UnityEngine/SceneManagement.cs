// Stand-in of the Unity engine (headless): UnityEngine.SceneManagement (scenes are not built: a load ends the current scene and tells the host).
using System;

namespace UnityEngine.SceneManagement
{
	/// <summary>
	/// Only Single is defined in this stub; Unity's LoadSceneMode also has Additive, so additive
	/// loads cannot be requested.
	/// </summary>
	public enum LoadSceneMode { Single = 0 }

	public struct Scene
	{
		internal string m_Name;
		public string name { get { return m_Name; } }
	}

	public class SceneManager
	{
		internal static string s_Active = "";

		public static event Action<Scene, LoadSceneMode> sceneLoaded;

		public static Scene GetActiveScene() { return new Scene { m_Name = s_Active }; }
		public static void LoadScene(string sceneName) { Engine.LoadScene(sceneName); }
		public static AsyncOperation LoadSceneAsync(string sceneName)
		{
			AsyncOperation op = new AsyncOperation(sceneName);
			Engine.s_SceneOps.Add(op);
			return op;
		}

		internal static void FireLoaded()
		{
			if (sceneLoaded == null) return;
			foreach (Action<Scene, LoadSceneMode> h in sceneLoaded.GetInvocationList())
			{
				try { h(GetActiveScene(), LoadSceneMode.Single); }
				catch (Exception e) { Engine.Report(e); }
			}
		}

		internal static void ResetAll() { s_Active = ""; sceneLoaded = null; }
	}
}
