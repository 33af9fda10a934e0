// Stand-in of the Unity engine (headless): UnityEngine.Events (UnityAction, UnityEvent). An event holds the calls an
// inspector saved on it (a scene or prefab file names them) and those added at run time; Invoke calls the saved ones
// first, as the engine does.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
	public delegate void UnityAction();
	public delegate void UnityAction<T0>(T0 arg0);

	// A saved call: its target (a GameObject or a component), the method, and the argument the inspector gave it;
	// without one, a method that takes the event's argument gets it.
	[Serializable]
	internal sealed class PersistentCall
	{
		public Object target;
		public MethodInfo method;
		public object argument;

		internal void Invoke(object[] eventArgs)
		{
			if (target == null) return;
			ParameterInfo[] ps = method.GetParameters();
			object[] args = ps.Length == 0 ? null : argument != null || eventArgs.Length == 0 ? new[] { argument } : eventArgs;
			method.Invoke(target, BindingFlags.DoNotWrapExceptions, null, args, null);
		}
	}

	[Serializable]
	public abstract class UnityEventBase
	{
		internal List<PersistentCall> m_PersistentCalls = new List<PersistentCall>();

		internal void InvokePersistent(params object[] eventArgs)
		{
			foreach (PersistentCall c in m_PersistentCalls.ToArray()) c.Invoke(eventArgs);
		}
	}

	[Serializable]
	public class UnityEvent : UnityEventBase
	{
		[NonSerialized] List<UnityAction> calls = new List<UnityAction>();
		public void AddListener(UnityAction call) { calls.Add(call); }
		public void RemoveListener(UnityAction call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke()
		{
			InvokePersistent();
			foreach (UnityAction c in calls.ToArray()) c();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		[NonSerialized] List<UnityAction<T0>> calls = new List<UnityAction<T0>>();
		public void AddListener(UnityAction<T0> call) { calls.Add(call); }
		public void RemoveListener(UnityAction<T0> call) { calls.Remove(call); }
		public void RemoveAllListeners() { calls.Clear(); }
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
			foreach (UnityAction<T0> c in calls.ToArray()) c(arg0);
		}
	}
}
