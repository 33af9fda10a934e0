// Stand-in of the Unity engine (headless): coroutines and yield instructions (YieldInstruction, WaitFor*, Coroutine, AsyncOperation).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class YieldInstruction { }

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float m_Seconds;
		public WaitForSeconds(float seconds) { m_Seconds = seconds; }
	}

	public sealed class WaitForEndOfFrame : YieldInstruction { }

	/// <summary>
	/// Unity builds WaitUntil and WaitWhile on this class and also has a WaitForFixedUpdate
	/// instruction. This stub defines none of them, so scripts that yield them do not compile here.
	/// </summary>
	public abstract class CustomYieldInstruction : IEnumerator
	{
		public abstract bool keepWaiting { get; }
		public object Current { get { return null; } }
		public bool MoveNext() { return keepWaiting; }
		public virtual void Reset() { }
	}

	public class WaitForSecondsRealtime : CustomYieldInstruction
	{
		public float waitTime { get; set; }
		float m_End = -1f;
		public WaitForSecondsRealtime(float time) { waitTime = time; }
		public override bool keepWaiting
		{
			get
			{
				if (m_End < 0f) m_End = Time.realtimeSinceStartup + waitTime;
				if (Time.realtimeSinceStartup < m_End) return true;
				m_End = -1f;
				return false;
			}
		}
	}

	// Done the frame after it was made; a scene load also waits for allowSceneActivation (it stops at progress 0.9).
	public class AsyncOperation : YieldInstruction
	{
		internal readonly int m_ReadyFrame;
		internal readonly string m_Scene;
		internal bool m_Done;
		public AsyncOperation() { m_ReadyFrame = Time.frameCount + 1; }
		internal AsyncOperation(string scene) : this() { m_Scene = scene; }
		internal static AsyncOperation Done() { AsyncOperation op = new AsyncOperation(); op.m_Done = true; return op; }

		/// <summary>
		/// Unity's AsyncOperation also raises a completed event and has a priority. This stub has
		/// neither, so a caller can only poll isDone or progress, or yield the operation.
		/// </summary>
		public bool allowSceneActivation { get; set; } = true;
		public bool isDone { get { return m_Done || (m_Scene == null && Time.frameCount >= m_ReadyFrame); } }
		public float progress { get { return isDone ? 1f : Time.frameCount >= m_ReadyFrame ? 0.9f : 0f; } }
	}

	public sealed class Coroutine : YieldInstruction
	{
		enum Wait { Frame, Seconds, EndOfFrame, Custom, Async, Routine }

		internal readonly MonoBehaviour m_Owner;
		internal readonly IEnumerator m_Root;
		internal readonly string m_Method;
		internal bool m_Done;
		readonly List<IEnumerator> m_Stack = new List<IEnumerator>();
		List<Coroutine> m_Waiters;
		bool m_Running;
		Wait m_Wait;
		object m_WaitFor;
		float m_Until;
		int m_From;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine, string method)
		{
			m_Owner = owner;
			m_Root = routine;
			m_Method = method;
			m_Stack.Add(routine);
		}

		// Resumes the coroutine if what it waits for is over; endOfFrame = the WaitForEndOfFrame pass.
		internal void Tick(bool endOfFrame)
		{
			if (m_Done || m_Running) return;
			if (!Object.Alive(m_Owner)) { Stop(); return; }
			if (Time.frameCount < m_From || (m_Wait == Wait.EndOfFrame) != endOfFrame) return;
			try
			{
				switch (m_Wait)
				{
					case Wait.Seconds: if (Time.time < m_Until) return; break;
					case Wait.Custom: if (((CustomYieldInstruction)m_WaitFor).keepWaiting) return; break;
					case Wait.Async: if (!((AsyncOperation)m_WaitFor).isDone) return; break;
					case Wait.Routine: if (!((Coroutine)m_WaitFor).m_Done) return; break;
				}
			}
			catch (Exception e) { Engine.Report(e); Stop(); return; }
			Step();
		}

		internal void Step()
		{
			if (m_Running) return;
			m_Running = true;
			try { Run(); }
			finally { m_Running = false; }
		}

		void Run()
		{
			while (!m_Done)
			{
				IEnumerator top = m_Stack[m_Stack.Count - 1];
				bool more;
				try { more = top.MoveNext(); }
				catch (Exception e) { Engine.Report(e); Finish(); return; }
				if (m_Done) return;
				if (!more)
				{
					m_Stack.RemoveAt(m_Stack.Count - 1);
					if (m_Stack.Count == 0) { Finish(); return; }
					continue;
				}
				object y = top.Current;
				m_WaitFor = y;
				m_From = Time.frameCount + 1;
				if (y is WaitForSeconds) { m_Wait = Wait.Seconds; m_Until = Time.time + ((WaitForSeconds)y).m_Seconds; return; }
				if (y is WaitForEndOfFrame) { m_Wait = Wait.EndOfFrame; if (Engine.s_Phase != Engine.Phase.EndOfFrame) m_From = Time.frameCount; return; }
				if (y is Coroutine)
				{
					Coroutine c = (Coroutine)y;
					if (c.m_Done) continue;
					m_Wait = Wait.Routine;
					(c.m_Waiters ?? (c.m_Waiters = new List<Coroutine>())).Add(this);
					return;
				}
				if (y is CustomYieldInstruction)
				{
					if (!((CustomYieldInstruction)y).keepWaiting) continue;
					m_Wait = Wait.Custom;
					return;
				}
				if (y is AsyncOperation) { if (((AsyncOperation)y).isDone) continue; m_Wait = Wait.Async; return; }
				if (y is IEnumerator) { m_Stack.Add((IEnumerator)y); continue; }
				m_Wait = Wait.Frame;
				return;
			}
		}

		// Ended normally: whoever waits on it goes on at once.
		void Finish()
		{
			Stop();
			if (m_Waiters == null) return;
			foreach (Coroutine w in m_Waiters.ToArray())
				if (!w.m_Done && w.m_Wait == Wait.Routine && w.m_WaitFor == this && Object.Alive(w.m_Owner)) w.Step();
			m_Waiters = null;
		}

		internal void Stop()
		{
			if (m_Done) return;
			m_Done = true;
			m_Owner.Coroutines.Remove(this);
		}
	}
}
