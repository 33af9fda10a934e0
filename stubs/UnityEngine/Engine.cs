// Stand-in of the Unity engine (headless): the player loop (frames, MonoBehaviour messages, destroys, scene switches).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public static class Engine
	{
		public static float frameDeltaTime = 1f / 60f;
		// Set when a scene load takes effect; the host reads and clears it.
		public static string requestedScene;
		public static bool quitRequested;
		// Every exception a message or coroutine threw (also written to stderr).
		public static readonly List<Exception> exceptions = new List<Exception>();

		internal enum Phase { None, Start, Update, Coroutines, LateUpdate, EndOfFrame, Destroy }
		internal static Phase s_Phase;
		internal static readonly List<GameObject> s_Scene = new List<GameObject>();
		internal static readonly List<Coroutine> s_Coroutines = new List<Coroutine>();
		internal static readonly List<AsyncOperation> s_SceneOps = new List<AsyncOperation>();
		static readonly List<MonoBehaviour> s_Behaviours = new List<MonoBehaviour>();
		static List<MonoBehaviour> s_PendingStart = new List<MonoBehaviour>();
		static List<KeyValuePair<Object, float>> s_Destroys = new List<KeyValuePair<Object, float>>();
		static string s_PendingScene;
		static bool s_SceneLoaded, s_InFrame;

		// One frame: time, sceneLoaded, Start, Update, coroutines, animators, LateUpdate, destroys, end-of-frame coroutines, scene switch.
		public static void RunFrame()
		{
			if (s_InFrame) throw new InvalidOperationException("Engine.RunFrame is already running.");
			s_InFrame = true;
			try
			{
				Time.Advance(frameDeltaTime);
				if (s_SceneLoaded) { s_SceneLoaded = false; SceneManager.FireLoaded(); }
				s_Phase = Phase.Start;
				RunStarts();
				s_Phase = Phase.Update;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (mb.m_Msgs.update != null && mb.m_Started && mb.m_Live && !mb.m_Destroyed) Call(mb, mb.m_Msgs.update);
				s_Phase = Phase.Coroutines;
				foreach (Coroutine co in s_Coroutines.ToArray()) co.Tick(false);
				Animator.UpdateAnimators();
				s_Phase = Phase.LateUpdate;
				foreach (MonoBehaviour mb in s_Behaviours.ToArray())
					if (mb.m_Msgs.lateUpdate != null && mb.m_Started && mb.m_Live && !mb.m_Destroyed) Call(mb, mb.m_Msgs.lateUpdate);
				// Destroys happen before rendering, end-of-frame coroutines after it: those of an object destroyed this frame never resume.
				s_Phase = Phase.Destroy;
				RunDestroys();
				s_Phase = Phase.EndOfFrame;
				foreach (Coroutine co in s_Coroutines.ToArray()) co.Tick(true);
				foreach (AsyncOperation op in s_SceneOps.ToArray())
					if (Time.frameCount >= op.m_ReadyFrame && op.allowSceneActivation) { op.m_Done = true; s_SceneOps.Remove(op); s_PendingScene = op.m_Scene; }
				if (s_PendingScene != null) { string n = s_PendingScene; s_PendingScene = null; SwitchScene(n); }
				s_Scene.RemoveAll(g => g.m_Destroyed);
				s_Behaviours.RemoveAll(m => m.m_Destroyed);
				s_Coroutines.RemoveAll(c => c.m_Done);
			}
			finally { s_Phase = Phase.None; s_InFrame = false; }
		}

		// A loaded scene's root objects wake together, as in the engine: each is active before the first Awake runs.
		public static void WakeScene(List<GameObject> roots, List<bool> active)
		{
			for (int i = 0; i < roots.Count; i++) roots[i].m_ActiveSelf = active[i];
			foreach (GameObject go in roots) if (go.activeInHierarchy) Activate(go);
		}

		// Whether the scene or prefab file this component came from names that object reference None.
		public static bool IsNone(Component c, string field)
		{
			HashSet<string> none;
			return PrefabLoader.s_None.TryGetValue(c, out none) && none.Contains(field);
		}

		// Destroys every scene object (DontDestroyOnLoad ones too) and resets time and state, for tests.
		public static void Reset()
		{
			s_InFrame = false;
			s_Phase = Phase.None;
			foreach (GameObject go in s_Scene.ToArray()) if (!go.m_Destroyed && go.m_Transform.m_Parent == null) DestroyNow(go);
			s_Scene.Clear(); s_Behaviours.Clear(); s_PendingStart.Clear(); s_Coroutines.Clear(); s_Destroys.Clear(); s_SceneOps.Clear();
			s_PendingScene = null; s_SceneLoaded = false;
			requestedScene = null; quitRequested = false; frameDeltaTime = 1f / 60f;
			SceneManager.ResetAll();
			Time.ResetAll();
			Random.InitState(0);
			Screen.ResetAll();
			Application.targetFrameRate = -1;
			Input.ResetInputAxes();
			exceptions.Clear();
		}

		internal static void Report(Exception e)
		{
			exceptions.Add(e);
			Console.Error.WriteLine(e);
		}

		// Messages the engine sends, found by name on the component's own class chain (any access).
		internal sealed class Messages { internal MethodInfo awake, onEnable, start, update, lateUpdate, onDisable, onDestroy; }
		static readonly Dictionary<Type, Messages> s_Messages = new Dictionary<Type, Messages>();
		static Messages MessagesOf(Type t)
		{
			Messages m;
			if (s_Messages.TryGetValue(t, out m)) return m;
			// Only these seven messages are ever looked up and sent, so a class here never gets
			// FixedUpdate, OnApplicationQuit or the other messages Unity also sends.
			m = new Messages { awake = Find(t, "Awake"), onEnable = Find(t, "OnEnable"), start = Find(t, "Start"), update = Find(t, "Update"),
				lateUpdate = Find(t, "LateUpdate"), onDisable = Find(t, "OnDisable"), onDestroy = Find(t, "OnDestroy") };
			s_Messages[t] = m;
			return m;
		}
		static MethodInfo Find(Type t, string n)
		{
			for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				MethodInfo m = t.GetMethod(n, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				if (m != null) return m;
			}
			return null;
		}
		static object Call(MonoBehaviour mb, MethodInfo m)
		{
			if (m == null) return null;
			try { return m.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, null, null); }
			catch (Exception e) { Report(e); return null; }
		}

		static void RunStarts()
		{
			for (int pass = 0; pass < 10 && s_PendingStart.Count > 0; pass++)
			{
				List<MonoBehaviour> list = s_PendingStart;
				s_PendingStart = new List<MonoBehaviour>();
				bool any = false;
				foreach (MonoBehaviour mb in list)
				{
					if (mb.m_Destroyed || mb.m_Started) continue;
					if (!mb.m_Live) { s_PendingStart.Add(mb); continue; }
					mb.m_Started = true;
					any = true;
					IEnumerator r = Call(mb, mb.m_Msgs.start) as IEnumerator;
					if (r != null) mb.StartCoroutine(r);
				}
				if (!any) break;
			}
		}

		// Awake (once) and OnEnable (when enabled) of a behaviour whose object is active.
		internal static void Wake(MonoBehaviour mb)
		{
			if (mb.m_Msgs == null) mb.m_Msgs = MessagesOf(mb.GetType());
			if (!mb.m_Awoken)
			{
				mb.m_Awoken = true;
				s_Behaviours.Add(mb);
				s_PendingStart.Add(mb);
				Call(mb, mb.m_Msgs.awake);
			}
			if (mb.m_Enabled && !mb.m_Live && !mb.m_Destroyed && mb.m_GameObject.activeInHierarchy)
			{
				mb.m_Live = true;
				Call(mb, mb.m_Msgs.onEnable);
			}
		}

		// The object has just become active in the hierarchy.
		internal static void Activate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				if (!go.activeInHierarchy) return;
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && !mb.m_Destroyed) Wake(mb);
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (go.activeInHierarchy && t.m_GameObject.m_ActiveSelf && !t.m_Destroyed) Activate(t.m_GameObject);
		}

		// The object has just become inactive in the hierarchy: OnDisable, and its coroutines end.
		internal static void Deactivate(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb == null) continue;
				if (mb.m_Live) { mb.m_Live = false; Call(mb, mb.m_Msgs.onDisable); }
				mb.StopAllCoroutines();
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray())
				if (t.m_GameObject.m_ActiveSelf) Deactivate(t.m_GameObject);
		}

		internal static void EnabledChanged(Behaviour b)
		{
			MonoBehaviour mb = b as MonoBehaviour;
			if (mb == null || !mb.m_Awoken || mb.m_Destroyed || !mb.m_GameObject.activeInHierarchy) return;
			if (mb.m_Enabled && !mb.m_Live) { mb.m_Live = true; Call(mb, mb.m_Msgs.onEnable); }
			else if (!mb.m_Enabled && mb.m_Live) { mb.m_Live = false; Call(mb, mb.m_Msgs.onDisable); }
		}

		internal static void MakeAsset(GameObject go)
		{
			go.m_IsAsset = true;
			s_Scene.Remove(go);
			foreach (Transform t in go.m_Transform.m_Children) MakeAsset(t.m_GameObject);
		}

		internal static void ScheduleDestroy(Object o, float t)
		{
			if (Object.Alive(o)) s_Destroys.Add(new KeyValuePair<Object, float>(o, Time.time + t));
		}

		static void RunDestroys()
		{
			for (int pass = 0; pass < 10 && s_Destroys.Count > 0; pass++)
			{
				List<KeyValuePair<Object, float>> list = s_Destroys;
				s_Destroys = new List<KeyValuePair<Object, float>>();
				bool any = false;
				foreach (KeyValuePair<Object, float> d in list)
				{
					if (!Object.Alive(d.Key)) continue;
					if (Time.time >= d.Value) { DestroyNow(d.Key); any = true; }
					else s_Destroys.Add(d);
				}
				if (!any) break;
			}
		}

		internal static void DestroyNow(Object o)
		{
			if (!Object.Alive(o)) return;
			GameObject go = o as GameObject;
			Component c = o as Component;
			if ((object)c != null && (object)c.m_GameObject != null && c.m_GameObject.m_IsAsset) return;
			if (go != null)
			{
				if (go.m_IsAsset || go.m_Dying) return;
				go.m_Dying = true;
				if (go.activeInHierarchy) Deactivate(go);
				SendDestroy(go);
				if (go.m_Transform.m_Parent != null) go.m_Transform.Link(null);
				MarkDestroyed(go);
				return;
			}
			// Destroying a Transform is silently ignored here, while Unity refuses it with a
			// logged error.
			if (o is Transform) return;
			if ((object)c == null) { o.m_Destroyed = true; return; }
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null)
			{
				if (mb.m_Live) { mb.m_Live = false; Call(mb, mb.m_Msgs.onDisable); }
				mb.StopAllCoroutines();
				if (mb.m_Awoken) Call(mb, mb.m_Msgs.onDestroy);
			}
			c.m_Destroyed = true;
			if ((object)c.m_GameObject != null) c.m_GameObject.m_Components.Remove(c);
		}

		static void SendDestroy(GameObject go)
		{
			foreach (Component c in go.m_Components.ToArray())
			{
				MonoBehaviour mb = c as MonoBehaviour;
				if (mb != null && mb.m_Awoken && !mb.m_Destroyed) { mb.StopAllCoroutines(); Call(mb, mb.m_Msgs.onDestroy); }
			}
			foreach (Transform t in go.m_Transform.m_Children.ToArray()) SendDestroy(t.m_GameObject);
		}

		static void MarkDestroyed(GameObject go)
		{
			go.m_Destroyed = true;
			foreach (Component c in go.m_Components) c.m_Destroyed = true;
			foreach (Transform t in go.m_Transform.m_Children) MarkDestroyed(t.m_GameObject);
		}

		// A scene load ends the current scene (all but DontDestroyOnLoad objects) now, or at the end of the running frame.
		internal static void LoadScene(string name)
		{
			// Outside RunFrame the old scene is torn down at once, while Unity's LoadScene always
			// completes in the next frame.
			if (s_InFrame) s_PendingScene = name;
			else SwitchScene(name);
		}

		static void SwitchScene(string name)
		{
			foreach (GameObject go in s_Scene.ToArray())
				if (!go.m_Destroyed && go.m_Transform.m_Parent == null && !go.m_DontDestroy) DestroyNow(go);
			s_Scene.RemoveAll(g => g.m_Destroyed);
			SceneManager.s_Active = name;
			Time.s_LevelLoadTime = Time.time;
			// No objects of the new scene are made here, unlike Unity, which loads the scene's
			// contents itself; the host builds them from requestedScene.
			requestedScene = name;
			s_SceneLoaded = true;
		}
	}
}
