// Stand-in of the Unity engine (headless): UnityEngine.Events (UnityEvent). An event holds the calls an
// inspector saved on it (a scene or prefab file names them); Invoke calls them.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine.Events
{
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
		public void Invoke()
		{
			InvokePersistent();
		}
	}

	[Serializable]
	public class UnityEvent<T0> : UnityEventBase
	{
		public void Invoke(T0 arg0)
		{
			InvokePersistent(arg0);
		}
	}
}
