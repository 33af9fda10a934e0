// Stand-in of the Unity engine (headless): UnityEngine.Object (identity, null semantics, Instantiate, Destroy, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Object
	{
		static int s_NextId;
		internal int m_InstanceID;
		internal string m_Name;
		internal bool m_Destroyed;

		public Object() { NewId(); }

		internal void NewId() { m_InstanceID = ++s_NextId; }

		public string name
		{
			get { Component c = this as Component; return c != null && (object)c.m_GameObject != null ? c.m_GameObject.m_Name : m_Name; }
			set { Component c = this as Component; if (c != null && (object)c.m_GameObject != null) c.m_GameObject.m_Name = value; else m_Name = value; }
		}

		public override int GetHashCode() { return m_InstanceID; }
		public override bool Equals(object other)
		{
			if (other != null && !(other is Object)) return false;
			return this == (Object)other;
		}
		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_Destroyed; }

		// Like the engine: a destroyed object compares equal to null.
		public static bool operator ==(Object x, Object y)
		{
			bool a = Alive(x), b = Alive(y);
			if (!a || !b) return a == b;
			return ReferenceEquals(x, y);
		}
		public static bool operator !=(Object x, Object y) { return !(x == y); }
		public static implicit operator bool(Object o) { return Alive(o); }

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, false, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, false, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
		{
			return (T)Cloner.Instantiate(original, parent, instantiateInWorldSpace, false, Vector3.zero, Quaternion.identity);
		}
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Cloner.Instantiate(original, null, true, true, position, rotation);
		}

		// Removed at the end of the frame (or after t seconds of scaled time).
		public static void Destroy(Object obj, float t = 0f) { Engine.ScheduleDestroy(obj, t); }
		/// <summary>
		/// The allowDestroyingAssets argument is ignored here and every object goes straight to
		/// Engine.DestroyNow, while Unity refuses to destroy an asset unless that argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets = false) { Engine.DestroyNow(obj); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject;
			if ((object)go == null && target is Component) go = ((Component)target).m_GameObject;
			if (!Alive(go)) return;
			go.transform.root.gameObject.m_DontDestroy = true;
		}

		public static T FindObjectOfType<T>() where T : Object { return (T)Find(typeof(T), null); }
		public static Object FindObjectOfType(Type type) { return Find(type, null); }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> r = new List<T>();
			Find(typeof(T), o => r.Add((T)o));
			return r.ToArray();
		}

		// Active scene objects (GameObjects and their components) in creation order.
		static Object Find(Type type, Action<Object> all)
		{
			List<GameObject> scene = Engine.s_Scene;
			for (int i = 0; i < scene.Count; i++)
			{
				GameObject go = scene[i];
				if (go.m_Destroyed || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) { if (all == null) return go; all(go); }
				foreach (Component c in go.m_Components)
				{
					if (c.m_Destroyed || !type.IsInstanceOfType(c)) continue;
					if (all == null) return c;
					all(c);
				}
			}
			return null;
		}
	}
}
