// Stand-in of the Unity engine (headless): Resources, reading the folder Resources/ beside the program (or $UNITY_RESOURCES).
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Resources
	{
		static readonly string[] textExtensions = { ".txt", ".json", ".csv", ".bytes", ".xml", ".html", ".htm", ".yaml", ".fnt" };
		static readonly Dictionary<string, Object> cache = new Dictionary<string, Object>(StringComparer.OrdinalIgnoreCase);

		internal static string Root
		{
			get
			{
				string r = Environment.GetEnvironmentVariable("UNITY_RESOURCES");
				return string.IsNullOrEmpty(r) ? Path.Combine(AppContext.BaseDirectory, "Resources") : r;
			}
		}

		public static Object Load(string path)
		{
			return Load(path, typeof(Object));
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		// A prefab (.prefab) for GameObject/Component/Object, a text file for TextAsset/Object, an animator controller from
		// its data file (.json), a blank placeholder for art.
		public static Object Load(string path, Type systemTypeInstance)
		{
			Type t = systemTypeInstance ?? typeof(Object);
			if (path == null)
				return null;
			path = path.Replace('\\', '/').Trim('/');
			bool any = t == typeof(Object);
			if (any || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t))
			{
				GameObject root = LoadPrefab(path);
				if (root != null)
					return any || t == typeof(GameObject) ? root : (Object)root.GetComponent(t);
			}
			if (any || t == typeof(TextAsset))
				return LoadText(path);
			if (!typeof(Object).IsAssignableFrom(t) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || t.IsAbstract)
				return null;
			TextAsset controller = t == typeof(RuntimeAnimatorController) ? LoadText(path) : null;
			if (controller != null)
				return Cached(path + "|" + t.FullName, () => Animator.ReadController(Path.GetFileName(path), controller.text));
			// Any other asset type gets a blank placeholder named after the path, cached per path
			// and type, even when no file exists there, whereas Unity's Resources.Load returns
			// null for a resource it cannot find.
			return Cached(path + "|" + t.FullName, () =>
			{
				Object o = Placeholder(t);
				o.name = Path.GetFileName(path);
				return o;
			});
		}

		public static AsyncOperation UnloadUnusedAssets()
		{
			// Completes at once and frees nothing here, so loaded assets stay in the cache,
			// whereas Unity unloads unreferenced assets over later frames.
			return AsyncOperation.Done();
		}

		static Object Cached(string key, Func<Object> make)
		{
			Object o;
			if (cache.TryGetValue(key, out o) && o != null)
				return o;
			o = make();
			if (o != null)
				cache[key] = o;
			return o;
		}

		static GameObject LoadPrefab(string path)
		{
			string file = FindFile(path, new[] { ".prefab" });
			if (file == null)
				return null;
			string key = "prefab|" + file;
			Object o;
			if (cache.TryGetValue(key, out o) && o != null)
				return (GameObject)o;
			// registered before its fields are set, so prefabs that refer to each other load once
			return PrefabLoader.Load(file, root => cache[key] = root);
		}

		static TextAsset LoadText(string path)
		{
			string file = FindFile(path, textExtensions);
			if (file == null)
				return null;
			return (TextAsset)Cached("text|" + file, () => new TextAsset(Path.GetFileNameWithoutExtension(file), File.ReadAllBytes(file)));
		}

		// Resource paths are case-insensitive, as in the engine.
		static string FindFile(string path, string[] extensions)
		{
			string root = Root;
			foreach (string ext in extensions)
			{
				string f = Path.Combine(root, path + ext);
				if (File.Exists(f))
					return f;
			}
			string[] parts = path.Split('/');
			string dir = root;
			for (int i = 0; i < parts.Length - 1 && dir != null; i++)
				dir = Match(Directory.Exists(dir) ? Directory.GetDirectories(dir) : new string[0], parts[i]);
			if (dir == null || !Directory.Exists(dir))
				return null;
			string[] files = Directory.GetFiles(dir);
			foreach (string ext in extensions)
			{
				string f = Match(files, parts[parts.Length - 1] + ext);
				if (f != null)
					return f;
			}
			return null;
		}

		static string Match(string[] entries, string name)
		{
			foreach (string e in entries)
				if (string.Equals(Path.GetFileName(e), name, StringComparison.OrdinalIgnoreCase))
					return e;
			return null;
		}

		// A blank object of an art type; a constructor's parameters get placeholders or defaults.
		internal static Object Placeholder(Type t)
		{
			if (t.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
				return (Object)Activator.CreateInstance(t, true);
			System.Reflection.ConstructorInfo[] ctors = t.GetConstructors(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic);
			Array.Sort(ctors, (a, b) => a.GetParameters().Length.CompareTo(b.GetParameters().Length));
			foreach (System.Reflection.ConstructorInfo c in ctors)
			{
				System.Reflection.ParameterInfo[] ps = c.GetParameters();
				object[] args = new object[ps.Length];
				for (int i = 0; i < ps.Length; i++)
				{
					Type p = ps[i].ParameterType;
					args[i] = typeof(Object).IsAssignableFrom(p) && p != t && !p.IsAbstract && !typeof(Component).IsAssignableFrom(p) && p != typeof(GameObject)
						? Placeholder(p) : p.IsValueType ? Activator.CreateInstance(p) : null;
				}
				try { return (Object)c.Invoke(args); }
				catch (System.Reflection.TargetInvocationException) { }
			}
			return null;
		}
	}
}
