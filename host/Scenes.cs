// The engine's part of a scene load: the scene's data file Resources/Scenes/<scene>.prefab (its root holds the scene's
// start class, its children the other objects the scene holds) is instantiated inactive, every object reference that an
// inspector shows and the file does not name (nor names None) gets a blank placeholder, then its objects wake as the scene's root objects.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class Scenes
{
	// How many levels of placeholders the binder makes (a placeholder's own references get placeholders too).
	const int BindDepth = 3;

	// Starts the scene; returns the name of its start class.
	public static string Start(string scene)
	{
		GameObject file = Resources.Load<GameObject>("Scenes/" + scene);
		if (file == null) return "no scene file here";
		bool active = file.activeSelf;
		file.SetActive(false);
		GameObject root = UnityEngine.Object.Instantiate(file);
		file.SetActive(active);
		root.name = file.name;
		List<GameObject> objects = new List<GameObject> { root };
		List<bool> activeSelf = new List<bool> { active };
		while (root.transform.childCount > 0)
		{
			Transform child = root.transform.GetChild(0);
			objects.Add(child.gameObject);
			activeSelf.Add(child.gameObject.activeSelf);
			child.gameObject.SetActive(false);
			child.SetParent(null, true);
		}
		foreach (GameObject go in objects)
			foreach (Component c in go.GetComponentsInChildren<Component>(true))
				Bind(c, BindDepth, objects);
		Engine.WakeScene(objects, activeSelf);
		return StartClass(root);
	}

	// The root's behaviour that no other one there requires (those come with it).
	static string StartClass(GameObject root)
	{
		List<Type> required = new List<Type>();
		foreach (MonoBehaviour mb in root.GetComponents<MonoBehaviour>())
			foreach (RequireComponent rc in mb.GetType().GetCustomAttributes(typeof(RequireComponent), true))
				required.AddRange(new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 });
		foreach (MonoBehaviour mb in root.GetComponents<MonoBehaviour>())
			if (!required.Contains(mb.GetType())) return mb.GetType().Name;
		return root.name;
	}

	// Gives each unassigned object reference that an inspector shows (public or [SerializeField], serialised, not hidden)
	// a blank placeholder of its type, under the component's object.
	public static void Bind(Component c, int depth, List<GameObject> scene)
	{
		for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				if (!(f.IsPublic || f.IsDefined(typeof(SerializeField), false)) || (f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsDefined(typeof(HideInInspector), false)
					|| !typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType)) continue;
				if (f.GetValue(c) as UnityEngine.Object != null || Engine.IsNone(c, f.Name)) continue;
				f.SetValue(c, Placeholder(f.FieldType, c.transform, f.Name, depth, scene));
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

	static UnityEngine.Object Placeholder(Type type, Transform parent, string name, int depth, List<GameObject> scene)
	{
		if (type == typeof(GameObject))
		{
			GameObject g = new GameObject(name, typeof(RectTransform));
			g.transform.SetParent(parent, false);
			return g;
		}
		if (!typeof(Component).IsAssignableFrom(type)) return Resources.Load(name, type);
		// A singleton: the scene's own one, else the one that lives on from an earlier scene.
		if (type.GetProperty("instance", BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic) != null)
		{
			foreach (GameObject go in scene)
				foreach (Component own in go.GetComponentsInChildren<Component>(true))
					if (type.IsInstanceOfType(own)) return own;
			UnityEngine.Object shared = UnityEngine.Object.FindObjectOfType(type);
			if (shared != null) return shared;
		}
		// A blank scene object: what the screens' own Awake reads of it (a canvas group, a renderer) is there.
		GameObject blank = new GameObject(name, typeof(RectTransform), typeof(CanvasGroup), typeof(MeshRenderer));
		blank.SetActive(false);
		blank.transform.SetParent(parent, false);
		if (type == typeof(Transform))
		{
			blank.SetActive(true);
			return blank.transform;
		}
		Component c = blank.AddComponent(Concrete(type));
		if (depth > 0) Bind(c, depth - 1, scene);
		blank.SetActive(true);
		return c;
	}
}
