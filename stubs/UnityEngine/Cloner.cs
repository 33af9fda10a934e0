// Stand-in of the Unity engine (headless): Object.Instantiate's copy (a GameObject tree with its components' serialised fields).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Assembly s_Engine = typeof(Object).Assembly;

		// A new instance as the engine makes one: constructor and field initialisers run.
		internal static object Create(Type t)
		{
			object o;
			try { o = Activator.CreateInstance(t, true); }
			catch (MissingMethodException)
			{
				o = RuntimeHelpers.GetUninitializedObject(t);
				Object u = o as Object;
				if (u != null) u.NewId();
				Behaviour b = o as Behaviour;
				if (b != null) b.m_Enabled = true;
			}
			return o;
		}

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, bool pose, Vector3 pos, Quaternion rot)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			GameObject src = original as GameObject;
			if (src == null && original is Component) src = ((Component)original).m_GameObject;
			if (src == null)
			{
				Object n = (Object)Create(original.GetType());
				map[original] = n;
				CopyFields(original, n, map, 0);
				n.m_Name = original.m_Name + "(Clone)";
				return n;
			}
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			GameObject root = CopyTree(src, map, pairs);
			foreach (KeyValuePair<Component, Component> p in pairs)
			{
				CopyFields(p.Key, p.Value, map, 0);
				HashSet<string> none;
				if (PrefabLoader.s_None.TryGetValue(p.Key, out none)) PrefabLoader.s_None.AddOrUpdate(p.Value, none);
			}
			root.m_Name = src.m_Name + "(Clone)";
			Transform t = root.m_Transform, st = src.m_Transform;
			if (parent != null) t.Link(parent);
			if (pose) { t.position = pos; t.rotation = rot; }
			else if (parent == null || worldStays)
			{
				t.position = st.position;
				t.rotation = st.rotation;
				if (parent != null) t.localScale = Div(st.lossyScale, parent.lossyScale);
			}
			if (parent != null && parent.m_GameObject.m_IsAsset) Engine.MakeAsset(root);
			if (root.activeInHierarchy) Engine.Activate(root);
			return (Object)map[original];
		}

		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0f ? 0f : a.x / b.x, b.y == 0f ? 0f : a.y / b.y, b.z == 0f ? 0f : a.z / b.z); }

		// The objects and components first (so that references can be remapped), without messages.
		static GameObject CopyTree(GameObject src, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject dst = new GameObject(src.m_Name, false, src.m_Transform is RectTransform);
			dst.tag = src.tag;
			dst.layer = src.layer;
			dst.m_ActiveSelf = src.m_ActiveSelf;
			Transform st = src.m_Transform, dt = dst.m_Transform;
			dt.localPosition = st.localPosition; dt.localRotation = st.localRotation; dt.localScale = st.localScale;
			map[src] = dst;
			foreach (Component c in src.m_Components)
			{
				Component d = c is Transform ? dt : (Component)Create(c.GetType());
				if (!(c is Transform))
				{
					d.m_GameObject = dst;
					dst.m_Components.Add(d);
				}
				Behaviour b = c as Behaviour;
				if (b != null) ((Behaviour)d).m_Enabled = b.m_Enabled;
				map[c] = d;
				pairs.Add(new KeyValuePair<Component, Component>(c, d));
			}
			foreach (Transform ch in st.m_Children) CopyTree(ch.m_GameObject, map, pairs).m_Transform.Link(dt);
			return dst;
		}

		// Fields below the engine's base classes ([NonSerialized] ones excepted): game classes keep what the engine serialises; engine stand-ins copy all their state.
		static void CopyFields(object src, object dst, Dictionary<object, object> map, int depth)
		{
			for (Type t = src.GetType(); t != typeof(object) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour)
				&& t != typeof(MonoBehaviour) && t != typeof(Transform); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
					if (t.Assembly != s_Engine && !SerializationDefaults.IsSerialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map, depth));
				}
		}

		// References to objects inside the copied tree point at their copies; containers and serialisable class and struct instances are copied.
		static object CopyValue(object v, Dictionary<object, object> map, int depth)
		{
			if (v == null) return null;
			object m;
			if (v is Object) return map.TryGetValue(v, out m) ? m : v;
			Type t = v.GetType();
			if (t.IsPrimitive || t.IsEnum || (t.IsValueType && t.Assembly == s_Engine) || v is string || v is Delegate) return v;
			if (map.TryGetValue(v, out m)) return m;
			Array a = v as Array;
			if (a != null)
			{
				if (a.Rank != 1) return a.Clone();
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map, depth), i);
				return na;
			}
			if (t.IsGenericType && t.Namespace == "System.Collections.Generic")
			{
				Type g = t.GetGenericTypeDefinition();
				if (g == typeof(List<>))
				{
					IList l = (IList)Activator.CreateInstance(t);
					map[v] = l;
					foreach (object e in (IList)v) l.Add(CopyValue(e, map, depth));
					return l;
				}
				if (g == typeof(Dictionary<,>))
				{
					IDictionary d = (IDictionary)Activator.CreateInstance(t);
					map[v] = d;
					foreach (DictionaryEntry e in (IDictionary)v) d[e.Key] = CopyValue(e.Value, map, depth);
					return d;
				}
				if (g == typeof(HashSet<>) || g == typeof(Queue<>)) return map[v] = Activator.CreateInstance(t, v);
				return v;
			}
			// Past ten nested levels the original object is kept, so the copy and the original
			// share it; Unity's serialiser does not follow nesting past that limit at all.
			if ((t.Namespace ?? "").StartsWith("System") || depth > 10) return v;
			object n = Create(t);
			map[v] = n;
			CopyFields(v, n, map, depth + 1);
			return n;
		}
	}
}
