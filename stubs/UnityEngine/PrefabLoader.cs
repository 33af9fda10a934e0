// Stand-in of the Unity engine (headless): prefab loading. A prefab is Resources/<path>.prefab, JSON describing one GameObject tree:
//   { "name": "Root", "active": true, "tag": "Untagged", "layer": 0, "position": [x,y,z], "rotation": [x,y,z] (euler), "scale": [x,y,z],
//     "components": [ "BoxCollider", { "type": "LevelControl", "fields": { "someInt": 3, "someEnum": "Value", "someString": "x",
//       "someArray": [1, 2], "someVector": [1, 2, 3], "someColor": [1, 0, 0, 1], "nested": { "field": 1 },
//       "ref": { "ref": "Child/Grandchild" }, "refComponent": { "ref": "Child", "component": "Text" },
//       "asset": { "resource": "Prefabs/Thing" },
//       "onClick": [ { "ref": "Child", "component": "Screen", "method": "Close", "argument": 1 } ] } } ],
//     "children": [ { same shape } ] }
// Everything but the shape is optional; the root's name defaults to the file name. Component types are found by simple or full name
// in every loaded assembly. "ref" is a path of names from the root ("" = the root); a field of a Component type gets that object's
// component of the field's type (or the named one). "resource" loads another resource with the field's type (art: a placeholder);
// a plain string in an object field is taken as a resource path; null is None (no placeholder is bound to it). An event field takes the calls an inspector saved on it
// (target object and component, a public method, its argument; without one, the event's own). Fields are set by name (any field, then any settable property, of
// the class or its bases) after the engine's serialisation defaults are applied. The tree is an asset: it gets no messages.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;
using UnityEngine.Events;

namespace UnityEngine
{
	internal static class PrefabLoader
	{
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();

		class Context
		{
			public string file;
			public Dictionary<string, GameObject> nodes = new Dictionary<string, GameObject>();
			public List<KeyValuePair<Component, JsonElement>> fields = new List<KeyValuePair<Component, JsonElement>>();
			public List<KeyValuePair<GameObject, bool>> active = new List<KeyValuePair<GameObject, bool>>();
		}

		internal static GameObject Load(string file, Action<GameObject> register)
		{
			Context c = new Context { file = file };
			JsonDocumentOptions o = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(File.ReadAllText(file), o))
			{
				GameObject root = Build(c, doc.RootElement, null, "");
				register(root);
				foreach (KeyValuePair<Component, JsonElement> p in c.fields)
				{
					SerializationDefaults.Apply(p.Key);
					if (p.Value.ValueKind == JsonValueKind.Object)
						foreach (JsonProperty f in p.Value.EnumerateObject())
							SetMember(c, p.Key, f.Name, f.Value);
				}
				for (int i = c.active.Count - 1; i >= 0; i--)
					c.active[i].Key.SetActive(c.active[i].Value);
				return root;
			}
		}

		static GameObject Build(Context c, JsonElement e, Transform parent, string path)
		{
			if (e.ValueKind != JsonValueKind.Object)
				throw Error(c, "a GameObject must be a JSON object at '" + path + "'");
			JsonElement v;
			string name = e.TryGetProperty("name", out v) ? v.GetString() : parent == null ? Path.GetFileNameWithoutExtension(c.file) : "GameObject";
			GameObject go = GameObject.CreateAsset(name);
			if (parent != null)
				go.transform.SetParent(parent, false);
			if (!c.nodes.ContainsKey(path))
				c.nodes[path] = go;
			if (e.TryGetProperty("tag", out v)) go.tag = v.GetString();
			if (e.TryGetProperty("layer", out v)) go.layer = v.GetInt32();
			if (e.TryGetProperty("position", out v)) SetMember(c, go.transform, "localPosition", v);
			if (e.TryGetProperty("rotation", out v)) SetMember(c, go.transform, "localEulerAngles", v);
			if (e.TryGetProperty("scale", out v)) SetMember(c, go.transform, "localScale", v);
			c.active.Add(new KeyValuePair<GameObject, bool>(go, !e.TryGetProperty("active", out v) || v.GetBoolean()));
			if (e.TryGetProperty("components", out v))
				foreach (JsonElement ce in v.EnumerateArray())
				{
					bool plain = ce.ValueKind == JsonValueKind.String;
					JsonElement tn, fields = default(JsonElement);
					if (!plain && (!ce.TryGetProperty("type", out tn) || tn.ValueKind != JsonValueKind.String))
						throw Error(c, "a component without \"type\" at '" + path + "'");
					Type t = FindComponentType(plain ? ce.GetString() : ce.GetProperty("type").GetString());
					if (t == null)
						throw Error(c, "no component type '" + (plain ? ce.GetString() : ce.GetProperty("type").GetString()) + "'");
					Component comp = go.AddComponent(t);
					if (!plain)
						ce.TryGetProperty("fields", out fields);
					c.fields.Add(new KeyValuePair<Component, JsonElement>(comp, fields));
				}
			if (e.TryGetProperty("children", out v))
				foreach (JsonElement ch in v.EnumerateArray())
				{
					JsonElement n;
					string cn = ch.ValueKind == JsonValueKind.Object && ch.TryGetProperty("name", out n) ? n.GetString() : "GameObject";
					Build(c, ch, go.transform, path.Length == 0 ? cn : path + "/" + cn);
				}
			return go;
		}

		static Exception Error(Context c, string what)
		{
			return new InvalidDataException(c.file + ": " + what);
		}

		// Object references a file names as None (null): the host's binder leaves them empty.
		internal static readonly ConditionalWeakTable<Component, HashSet<string>> s_None = new ConditionalWeakTable<Component, HashSet<string>>();

		static void SetMember(Context c, object target, string name, JsonElement v)
		{
			for (Type t = target.GetType(); t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Members);
				if (f != null)
				{
					if (v.ValueKind == JsonValueKind.Null && target is Component && typeof(Object).IsAssignableFrom(f.FieldType))
						s_None.GetOrCreateValue((Component)target).Add(name);
					f.SetValue(target, Convert(c, v, f.FieldType, f.GetValue(target)));
					return;
				}
			}
			PropertyInfo p = target.GetType().GetProperty(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
			if (p == null || !p.CanWrite)
				throw Error(c, target.GetType().Name + " has no field '" + name + "'");
			p.SetValue(target, Convert(c, v, p.PropertyType, p.CanRead ? p.GetValue(target) : null));
		}

		static object Convert(Context c, JsonElement v, Type t, object current)
		{
			if (v.ValueKind == JsonValueKind.Null)
				return t.IsValueType ? Activator.CreateInstance(t) : null;
			t = Nullable.GetUnderlyingType(t) ?? t;
			if (t == typeof(string))
				return v.ValueKind == JsonValueKind.String ? v.GetString() : v.GetRawText();
			if (t == typeof(bool))
				return v.ValueKind == JsonValueKind.String ? bool.Parse(v.GetString()) : v.GetBoolean();
			if (t.IsEnum)
				return v.ValueKind == JsonValueKind.String ? Enum.Parse(t, v.GetString(), true) : Enum.ToObject(t, v.GetInt64());
			if (t.IsPrimitive || t == typeof(decimal))
				return System.Convert.ChangeType(v.ValueKind == JsonValueKind.String ? (object)v.GetString() : v.GetDecimal(), t, CultureInfo.InvariantCulture);
			if (typeof(Object).IsAssignableFrom(t))
				return Reference(c, v, t);
			if (typeof(UnityEventBase).IsAssignableFrom(t) && v.ValueKind == JsonValueKind.Array)
			{
				UnityEventBase ev = (UnityEventBase)(current ?? Activator.CreateInstance(t, true));
				foreach (JsonElement x in v.EnumerateArray())
					ev.m_PersistentCalls.Add(SavedCall(c, x, t));
				return ev;
			}
			if (t.IsArray && v.ValueKind == JsonValueKind.Array)
			{
				Array a = Array.CreateInstance(t.GetElementType(), v.GetArrayLength());
				int i = 0;
				foreach (JsonElement x in v.EnumerateArray())
					a.SetValue(Convert(c, x, t.GetElementType(), null), i++);
				return a;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) && v.ValueKind == JsonValueKind.Array)
			{
				IList l = (IList)Activator.CreateInstance(t);
				foreach (JsonElement x in v.EnumerateArray())
					l.Add(Convert(c, x, t.GetGenericArguments()[0], null));
				return l;
			}
			if (v.ValueKind == JsonValueKind.Array)
			{
				// Vector2/3/4, Quaternion, Color, Rect...: the constructor with as many numeric parameters
				foreach (ConstructorInfo k in t.GetConstructors())
				{
					ParameterInfo[] ps = k.GetParameters();
					if (ps.Length != v.GetArrayLength() || !Array.TrueForAll(ps, p => p.ParameterType.IsPrimitive))
						continue;
					object[] args = new object[ps.Length];
					for (int i = 0; i < ps.Length; i++)
						args[i] = Convert(c, v[i], ps[i].ParameterType, null);
					return k.Invoke(args);
				}
			}
			if (v.ValueKind == JsonValueKind.Object && !t.IsAbstract && !t.IsInterface)
			{
				// a nested [Serializable] class or struct: fill the present value, or a new one
				object o = current ?? Cloner.Create(t);
				foreach (JsonProperty f in v.EnumerateObject())
					SetMember(c, o, f.Name, f.Value);
				return o;
			}
			throw Error(c, "cannot read " + v.GetRawText() + " as " + t.Name);
		}

		// { "ref": path, "component": type, "method": name, "argument": value }: a call an inspector saved on an event. The
		// method takes the argument, else the event's own argument, else nothing.
		static PersistentCall SavedCall(Context c, JsonElement v, Type eventType)
		{
			JsonElement m, arg;
			if (v.ValueKind != JsonValueKind.Object || !v.TryGetProperty("method", out m))
				throw Error(c, "a saved call must name its \"method\": " + v.GetRawText());
			PersistentCall call = new PersistentCall { target = Reference(c, v, typeof(Object)) };
			Type[] eventArgs = Type.EmptyTypes;
			for (Type e = eventType; e != null; e = e.BaseType)
				if (e.IsGenericType && e.GetGenericTypeDefinition() == typeof(UnityEvent<>))
					eventArgs = e.GetGenericArguments();
			bool given = v.TryGetProperty("argument", out arg);
			foreach (MethodInfo mi in call.target.GetType().GetMethods(BindingFlags.Instance | BindingFlags.Public))
			{
				ParameterInfo[] ps = mi.GetParameters();
				if (mi.Name != m.GetString() || ps.Length > 1 || (given && ps.Length != 1)
					|| (!given && ps.Length == 1 && (eventArgs.Length == 0 || ps[0].ParameterType != eventArgs[0])))
					continue;
				if (call.method == null || ps.Length > call.method.GetParameters().Length)
					call.method = mi;
			}
			if (call.method == null)
				throw Error(c, call.target.GetType().Name + " has no public method " + m.GetString() + " for the saved call " + v.GetRawText());
			if (given)
				call.argument = Convert(c, arg, call.method.GetParameters()[0].ParameterType, null);
			return call;
		}

		static Object Reference(Context c, JsonElement v, Type t)
		{
			if (v.ValueKind == JsonValueKind.String)
				return Resources.Load(v.GetString(), t);
			JsonElement r, comp;
			if (v.ValueKind == JsonValueKind.Object && v.TryGetProperty("resource", out r))
				return Resources.Load(r.GetString(), t);
			if (v.ValueKind != JsonValueKind.Object || !v.TryGetProperty("ref", out r))
				throw Error(c, "an object reference must be {\"ref\": path} or {\"resource\": path}: " + v.GetRawText());
			GameObject go;
			if (!c.nodes.TryGetValue(r.GetString(), out go))
				throw Error(c, "no object '" + r.GetString() + "' in the tree");
			Type want = v.TryGetProperty("component", out comp) ? FindComponentType(comp.GetString()) : null;
			if (want == null && comp.ValueKind == JsonValueKind.String)
				throw Error(c, "no component type '" + comp.GetString() + "'");
			if (t == typeof(GameObject) || (t == typeof(Object) && want == null))
				return go;
			Component found = go.GetComponent(want ?? t);
			if (found == null || !t.IsInstanceOfType(found))
				throw Error(c, "'" + r.GetString() + "' has no " + (want ?? t).Name);
			return found;
		}

		// By full name, else by simple name (the game's own classes, in the global namespace, first).
		internal static Type FindComponentType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] all;
				try { all = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { all = e.Types; }
				foreach (Type t in all)
				{
					if (t == null || !typeof(Component).IsAssignableFrom(t))
						continue;
					if (t.FullName == name || (t.FullName ?? "").Replace('+', '.') == name)
						return types[name] = t;
					if (t.Name == name && (found == null || (string.IsNullOrEmpty(t.Namespace) && !string.IsNullOrEmpty(found.Namespace))))
						found = t;
				}
			}
			if (found != null)
				types[name] = found;
			return found;
		}
	}
}
