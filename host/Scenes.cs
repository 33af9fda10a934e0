// The engine's part of a scene: its start class on a new GameObject, with a blank placeholder for every object
// reference that the class binds and that nobody assigned.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// Scene name -> start class of that scene.
	static readonly Dictionary<string, string> startClasses = new Dictionary<string, string>
	{
		{ "Splash", "SplashScreen" },
		{ "LoadingScene", "LoadingSceneController" },
		{ "Start", "TitleScreen" },
		{ "Puzzle", "MasterControl" },
	};

	// Inspector values of a scene's start class that are not object references.
	static readonly Dictionary<string, string> inspectorValues = new Dictionary<string, string>
	{
		{ "SplashScreen.SteamManagerPrefabResource", "SteamManager" },
	};

	// Object references whose object the scene holds inactive (an active PAX demo button makes the session a demo).
	static readonly HashSet<string> inactive = new HashSet<string> { "TitleScreen.paxDemoButton" };

	public static string Start(string scene)
	{
		string name;
		if (scene == "Prologue" || scene.StartsWith("CutScene-")) name = "CutsceneSceneController";
		else if (!startClasses.TryGetValue(scene, out name)) return "no start class here";
		Type type = Type.GetType(name + ", Game");
		if (type == null) return name + " is not in the build";
		GameObject go = new GameObject(name);
		go.SetActive(false);
		Component c = go.AddComponent(type);
		Bind(c);
		foreach (KeyValuePair<string, string> v in inspectorValues)
			if (v.Key.StartsWith(name + ".")) type.GetField(v.Key.Substring(name.Length + 1)).SetValue(c, v.Value);
		go.SetActive(true);
		return name;
	}

	// Gives each unassigned object reference that an inspector shows (public or [SerializeField], serialised, not hidden)
	// a blank placeholder of its type.
	static void Bind(Component c)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || f.IsNotSerialized || f.IsDefined(typeof(HideInInspector), false)
					|| !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				UnityEngine.Object placeholder = Placeholder(f.FieldType, c.name + "." + f.Name);
				if (inactive.Contains(c.name + "." + f.Name)) ((Component)placeholder).gameObject.SetActive(false);
				f.SetValue(c, placeholder);
			}
	}

	// An abstract bound type gets its plainest concrete class: the one with the fewest fields (then by name).
	public static Type Concrete(Type type)
	{
		if (!type.IsAbstract) return type;
		List<Type> found = new List<Type>();
		foreach (Type t in type.Assembly.GetTypes()) if (!t.IsAbstract && type.IsAssignableFrom(t)) found.Add(t);
		BindingFlags all = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
		found.Sort((a, b) => a.GetFields(all).Length != b.GetFields(all).Length
			? a.GetFields(all).Length - b.GetFields(all).Length : string.CompareOrdinal(a.Name, b.Name));
		return found[0];
	}

	static UnityEngine.Object Placeholder(Type type, string name)
	{
		if (type == typeof(GameObject)) return new GameObject(name);
		if (typeof(Component).IsAssignableFrom(type))
		{
			GameObject go = new GameObject(name);
			return type == typeof(Transform) ? go.transform : go.AddComponent(Concrete(type));
		}
		return Resources.Load(name, type);
	}
}
