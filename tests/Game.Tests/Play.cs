using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

// The engine is one static world: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the program the way the host does: a new process state, a save folder of its own, and frames that start
// each scene the code asks for.
public static class Play
{
	static string saveFolder;

	// A new start of the program; keepSave keeps the save folder of the last start.
	public static void NewProgram(bool keepSave = false)
	{
		Engine.Reset();
		RCPlayerPrefs._dataInstance = null;
		SaveControl.SelectedPlayerProfile = "";
		if (!keepSave || saveFolder == null) saveFolder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", saveFolder);
	}

	// Runs frames until the condition holds (false when it never did); returns the scenes started on the way.
	public static List<string> Until(Func<bool> done, int maxFrames = 3000)
	{
		List<string> scenes = new List<string>();
		for (int i = 0; i < maxFrames && !done(); i++)
		{
			if (Engine.requestedScene != null) scenes.Add(Engine.requestedScene);
			Program.Frame();
		}
		Assert.Empty(Engine.exceptions);
		Assert.True(done(), "the condition was not reached; scenes: " + string.Join(" > ", scenes));
		return scenes;
	}

	public static void Frames(int n)
	{
		int i = 0;
		Until(() => i++ >= n, n + 1);
	}

	// A scene object as a scene holds it: made inactive, given its inspector values, its unassigned object references
	// blank placeholders (theirs too, a few levels deep; a singleton's one scene instance is shared), then activated.
	public static T Make<T>(Action<T> assign = null, Transform parent = null) where T : Component
	{
		GameObject go = new GameObject(typeof(T).Name, typeof(RectTransform));
		go.SetActive(false);
		if (parent != null) go.transform.SetParent(parent, false);
		T c = go.AddComponent<T>();
		if (assign != null) assign(c);
		Bind(c, 3);
		go.SetActive(true);
		return c;
	}

	public static void Bind(Component c, int depth)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				f.SetValue(c, Placeholder(f.FieldType, c.transform, f.Name, depth));
			}
	}

	static UnityEngine.Object Placeholder(Type type, Transform parent, string name, int depth)
	{
		if (type == typeof(GameObject)) { GameObject g = new GameObject(name, typeof(RectTransform)); g.transform.SetParent(parent, false); return g; }
		if (!typeof(Component).IsAssignableFrom(type)) return Resources.Load(name, type);
		if (type.GetProperty("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) != null)
		{
			UnityEngine.Object shared = UnityEngine.Object.FindObjectOfType(type);
			if (shared != null) return shared;
		}
		// A blank scene object: what the screens' own Awake reads of it (a canvas group, a renderer) is there.
		GameObject go = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup), typeof(MeshRenderer));
		go.SetActive(false);
		go.transform.SetParent(parent, false);
		if (type == typeof(Transform)) { go.SetActive(true); return go.transform; }
				Component c = go.AddComponent(Scenes.Concrete(type));
		if (depth > 0) Bind(c, depth - 1);
		go.SetActive(true);
		return c;
	}

}
