// Stand-in of the Unity engine (headless): UnityEngine.GameObject.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_Components = new List<Component>();
		internal Transform m_Transform;
		internal bool m_ActiveSelf = true, m_IsAsset, m_DontDestroy, m_Dying;
		string m_Tag = "Untagged";

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components) : this(name, false, Array.IndexOf(components, typeof(RectTransform)) >= 0)
		{
			foreach (Type t in components) AddComponent(t);
		}
		internal GameObject(string name, bool asset, bool rect)
		{
			m_Name = name;
			m_IsAsset = asset;
			m_Transform = rect ? new RectTransform() : new Transform();
			m_Transform.m_GameObject = this;
			m_Components.Add(m_Transform);
			if (!asset) Engine.s_Scene.Add(this);
		}

		// An object outside any scene (a loaded prefab): no messages, not found, kept across scene loads.
		internal static GameObject CreateAsset(string name) { return new GameObject(name, true, false); }

		public Transform transform { get { return m_Transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any integer is kept as the layer, while Unity accepts only 0 to 31 and logs an error
		/// otherwise.
		/// </summary>
		public int layer { get; set; }
		/// <summary>
		/// Any string is taken as a tag and null becomes Untagged, while Unity throws for a tag not
		/// defined in the project.
		/// </summary>
		public string tag { get { return m_Tag; } set { m_Tag = value ?? "Untagged"; } }
		public bool CompareTag(string tag) { return m_Tag == tag; }

		public bool activeSelf { get { return m_ActiveSelf; } }
		public bool activeInHierarchy { get { return !m_IsAsset && ActiveChain; } }
		// activeSelf of this object and all its parents (used for prefab assets as well).
		internal bool ActiveChain
		{
			get { for (Transform t = m_Transform; t != null; t = t.m_Parent) if (!t.m_GameObject.m_ActiveSelf) return false; return true; }
		}

		public void SetActive(bool value)
		{
			if (m_ActiveSelf == value || m_Destroyed) return;
			bool before = activeInHierarchy;
			m_ActiveSelf = value;
			bool after = activeInHierarchy;
			if (before != after) { if (after) Engine.Activate(this); else Engine.Deactivate(this); }
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (type == typeof(Transform)) return m_Transform;
			if (type == typeof(RectTransform)) return ToRect();
			foreach (RequireComponent rc in type.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type r in new[] { rc.m_Type0, rc.m_Type1, rc.m_Type2 })
					if (r != null && GetComponent(r) == null) AddComponent(r);
			Component c = (Component)Cloner.Create(type);
			c.m_GameObject = this;
			m_Components.Add(c);
			SerializationDefaults.Apply(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null && activeInHierarchy) Engine.Wake(mb);
			return c;
		}

		// Adding a RectTransform replaces the Transform, as in the engine.
		RectTransform ToRect()
		{
			Transform old = m_Transform;
			if (old is RectTransform) return (RectTransform)old;
			RectTransform rt = new RectTransform();
			rt.m_GameObject = this;
			rt.m_Parent = old.m_Parent;
			if (old.m_Parent != null) old.m_Parent.m_Children[old.m_Parent.m_Children.IndexOf(old)] = rt;
			rt.m_Children.AddRange(old.m_Children);
			foreach (Transform ch in rt.m_Children) ch.m_Parent = rt;
			rt.localPosition = old.localPosition; rt.localRotation = old.localRotation; rt.localScale = old.localScale;
			m_Components[0] = rt;
			m_Transform = rt;
			old.m_Destroyed = true;
			return rt;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_Components) if (c is T) return (T)(object)c;
			return default(T);
		}
		public Component GetComponent(Type type)
		{
			foreach (Component c in m_Components) if (type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>()
		{
			List<T> r = new List<T>();
			foreach (Component c in m_Components) if (c is T) r.Add((T)(object)c);
			return r.ToArray();
		}
		public T GetComponentInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			if (includeInactive || ActiveChain) Collect(this, includeInactive, r, true);
			return r.Count > 0 ? r[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false)
		{
			List<T> r = new List<T>();
			if (includeInactive || ActiveChain) Collect(this, includeInactive, r, false);
			return r.ToArray();
		}
		static bool Collect<T>(GameObject go, bool inactive, List<T> r, bool first)
		{
			foreach (Component c in go.m_Components)
				if (c is T) { r.Add((T)(object)c); if (first) return true; }
			foreach (Transform ch in go.m_Transform.m_Children)
				if ((inactive || ch.m_GameObject.m_ActiveSelf) && Collect(ch.m_GameObject, inactive, r, first)) return true;
			return false;
		}
		public T GetComponentInParent<T>()
		{
			// Inactive parents are searched as well, while Unity's GetComponentInParent without
			// includeInactive skips inactive objects.
			for (Transform t = m_Transform; t != null; t = t.m_Parent)
			{
				T c = t.m_GameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}
	}
}
