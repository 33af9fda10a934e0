// Stand-in of the Unity engine (headless): UnityEngine.MonoBehaviour (messages are sent by Engine; coroutines).
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		internal bool m_Awoken, m_Started, m_Live;
		internal Engine.Messages m_Msgs;
		List<Coroutine> m_Coroutines;
		internal List<Coroutine> Coroutines { get { return m_Coroutines ?? (m_Coroutines = new List<Coroutine>()); } }

		// Runs the routine up to its first yield now; the engine resumes it as its yields ask.
		public Coroutine StartCoroutine(IEnumerator routine) { return Start(routine, null); }
		public Coroutine StartCoroutine(string methodName)
		{
			for (System.Type t = GetType(); t != null; t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, System.Type.EmptyTypes, null);
				if (m != null) return Start((IEnumerator)m.Invoke(this, null), methodName);
			}
			Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
			return null;
		}
		Coroutine Start(IEnumerator routine, string methodName)
		{
			// A null routine also gets the inactive-object error and a null result, while Unity
			// throws for a null routine.
			if (routine == null || m_Destroyed || (object)m_GameObject == null || !m_GameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine co = new Coroutine(this, routine, methodName);
			Coroutines.Add(co);
			Engine.s_Coroutines.Add(co);
			co.Step();
			return co;
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null && routine.m_Owner == this) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine)
		{
			if (m_Coroutines == null || routine == null) return;
			foreach (Coroutine co in m_Coroutines.ToArray()) if (co.m_Root == routine) co.Stop();
		}
		// Like the engine: stops only coroutines started by name.
		public void StopCoroutine(string methodName)
		{
			if (m_Coroutines == null) return;
			foreach (Coroutine co in m_Coroutines.ToArray()) if (co.m_Method == methodName) co.Stop();
		}
		public void StopAllCoroutines()
		{
			if (m_Coroutines == null) return;
			foreach (Coroutine co in m_Coroutines.ToArray()) co.Stop();
		}

		public static void print(object message) { Debug.Log(message); }
	}
}
