// Stand-in of the Unity engine (headless): the serializer's rules (which fields it keeps) and its defaults for a new component.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class SerializationDefaults
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		// A serialised field that is null gets: "" for a string, an empty array or List, a new instance of a [Serializable] class.
		internal static void Apply(Component c)
		{
			if (c is MonoBehaviour) Fill(c, c.GetType(), typeof(MonoBehaviour), 0);
		}

		static void Fill(object o, Type t, Type stop, int depth)
		{
			for (; t != null && t != stop && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (!IsSerialized(f)) continue;
					object v = f.GetValue(o);
					Type ft = f.FieldType;
					if (v == null)
					{
						if (ft == typeof(string)) v = "";
						else if (ft.IsArray) v = Array.CreateInstance(ft.GetElementType(), 0);
						else if (IsList(ft)) v = Activator.CreateInstance(ft);
						else if (IsSerializableClass(ft) && depth < 7) v = Cloner.Create(ft);
						else continue;
						f.SetValue(o, v);
					}
					if (IsSerializableClass(ft) && depth < 7) Fill(v, v.GetType(), null, depth + 1);
				}
		}

		internal static bool IsList(Type t) { return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>); }

		// The engine keeps public and [SerializeField] fields of the types it can serialise.
		internal static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) return false;
			if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)) return false;
			return IsSerializableType(f.FieldType, true);
		}

		static bool IsSerializableType(Type t, bool container)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsValueType) return !t.IsGenericType && !t.IsPointer;
			if (t.IsArray) return container && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), false);
			if (IsList(t)) return container && IsSerializableType(t.GetGenericArguments()[0], false);
			return IsSerializableClass(t);
		}

		internal static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && !t.IsArray && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
				&& !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
				&& !(t.Namespace ?? "").StartsWith("System");
		}
	}
}
