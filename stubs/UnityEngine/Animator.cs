// Stand-in of the Unity engine (headless): Animator, AnimatorStateInfo, AnimatorControllerParameter. No playback: it keeps parameters and the current state per layer.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
		public int nameHash { get { return Animator.StringToHash(name); } }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;

		public bool IsName(string name) { return hash != 0 && Animator.StringToHash(name) == hash; }
		public int shortNameHash { get { return hash; } }
		public float normalizedTime { get { return time; } }
		public float length { get { return Animator.StateLength; } }
	}

	// States: the controller's clip names (the first is the entry state, as in the engine's default state).
	// A played state lasts StateLength seconds (scaled by speed), then the layer returns to the entry state
	// (none without a controller). Play/CrossFade accept any name; HasState only knows the controller's clips.
	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;

		class Layer { public int hash; public float start, offset, fadeEnd, weight = 1f; }

		class Param { public AnimatorControllerParameter info; public float f; public int i; public bool b; }

		class Runtime
		{
			public readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
			public readonly Dictionary<int, Param> pars = new Dictionary<int, Param>();
			public readonly List<Param> order = new List<Param>();
			public RuntimeAnimatorController controller;
		}

		// Runtime state is per instance (a copy made by Instantiate starts fresh, as in the engine).
		static readonly ConditionalWeakTable<Animator, Runtime> runtimes = new ConditionalWeakTable<Animator, Runtime>();
		float m_Speed = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		public bool applyRootMotion { get; set; }
		public Vector3 deltaPosition { get { return Vector3.zero; } }
		public Quaternion deltaRotation { get { return Quaternion.identity; } }
		public Vector3 lookAtPosition { get; private set; }
		public float lookAtWeight { get; private set; }

		public float speed
		{
			get { return m_Speed; }
			set { foreach (KeyValuePair<int, Layer> l in R.layers) Rebase(l.Value); m_Speed = value; }
		}

		Runtime R
		{
			get
			{
				Runtime r = runtimes.GetValue(this, k => new Runtime());
				if (r.controller != runtimeAnimatorController)
				{
					// a new controller restarts every layer in its entry state
					r.controller = runtimeAnimatorController;
					r.layers.Clear();
				}
				return r;
			}
		}

		int EntryHash(int layer)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (layer != 0 || c == null) return 0;
			AnimationClip[] clips = c.animationClips;
			return clips != null && clips.Length > 0 && clips[0] != null ? StringToHash(clips[0].name) : 0;
		}

		float Normalized(Layer l) { return l.offset + (Time.time - l.start) * m_Speed / StateLength; }

		void Rebase(Layer l)
		{
			l.offset = Normalized(l);
			l.start = Time.time;
		}

		Layer GetLayer(int layer)
		{
			if (layer < 0) layer = 0;
			Runtime r = R;
			Layer l;
			if (!r.layers.TryGetValue(layer, out l))
			{
				l = new Layer { hash = EntryHash(layer), start = Time.time };
				r.layers[layer] = l;
			}
			int entry = EntryHash(layer);
			if (l.hash != 0 && l.hash != entry && Normalized(l) >= 1f)
			{
				// the played state has ended: back to the entry state from the moment it ended
				float ended = m_Speed > 0f ? l.start + (1f - l.offset) * StateLength / m_Speed : Time.time;
				l.hash = entry;
				l.start = Mathf.Min(ended, Time.time);
				l.offset = 0f;
			}
			return l;
		}

		static uint[] crc;

		// The engine's hash of a name: CRC-32.
		public static int StringToHash(string name)
		{
			if (crc == null)
			{
				uint[] t = new uint[256];
				for (uint n = 0; n < 256; n++)
				{
					uint c = n;
					for (int k = 0; k < 8; k++) c = (c & 1) != 0 ? 0xEDB88320u ^ (c >> 1) : c >> 1;
					t[n] = c;
				}
				crc = t;
			}
			uint h = 0xFFFFFFFFu;
			foreach (byte b in System.Text.Encoding.UTF8.GetBytes(name ?? ""))
				h = crc[(h ^ b) & 0xFF] ^ (h >> 8);
			return (int)(h ^ 0xFFFFFFFFu);
		}

		public void Play(string stateName, int layer = -1, float normalizedTime = float.NegativeInfinity) { Play(StringToHash(stateName), layer, normalizedTime); }

		public void Play(int stateNameHash, int layer = -1, float normalizedTime = float.NegativeInfinity)
		{
			Layer l = GetLayer(layer);
			l.fadeEnd = 0f;
			if (float.IsNegativeInfinity(normalizedTime) && l.hash == stateNameHash) return;
			Enter(l, stateNameHash, float.IsNegativeInfinity(normalizedTime) ? 0f : normalizedTime);
		}

		public void CrossFade(string stateName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			CrossFade(StringToHash(stateName), normalizedTransitionDuration, layer, normalizedTimeOffset);
		}

		public void CrossFade(int stateHashName, float normalizedTransitionDuration, int layer = -1, float normalizedTimeOffset = float.NegativeInfinity)
		{
			Layer l = GetLayer(layer);
			Enter(l, stateHashName, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
			l.fadeEnd = Time.time + Mathf.Max(0f, normalizedTransitionDuration) * StateLength;
		}

		static void Enter(Layer l, int hash, float offset)
		{
			l.hash = hash;
			l.start = Time.time;
			l.offset = offset;
		}

		public bool HasState(int layerIndex, int stateID)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (c == null || c.animationClips == null) return false;
			foreach (AnimationClip clip in c.animationClips)
				if (clip != null && StringToHash(clip.name) == stateID) return true;
			return false;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return new AnimatorStateInfo { hash = l.hash, time = l.hash == 0 ? 0f : Normalized(l) };
		}

		public bool IsInTransition(int layerIndex) { return Time.time < GetLayer(layerIndex).fadeEnd; }

		public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }

		public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { lookAtWeight = weight; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }

		// Parameters: those the code has set (there is no controller data to declare them).
		public AnimatorControllerParameter[] parameters
		{
			get
			{
				List<Param> o = R.order;
				AnimatorControllerParameter[] a = new AnimatorControllerParameter[o.Count];
				for (int i = 0; i < a.Length; i++) a[i] = o[i].info;
				return a;
			}
		}

		Param P(string name, AnimatorControllerParameterType type)
		{
			Runtime r = R;
			int h = StringToHash(name);
			Param p;
			if (!r.pars.TryGetValue(h, out p))
			{
				p = new Param { info = new AnimatorControllerParameter { name = name, type = type } };
				r.pars[h] = p;
				r.order.Add(p);
			}
			return p;
		}

		Param Find(string name)
		{
			Param p;
			return R.pars.TryGetValue(StringToHash(name), out p) ? p : null;
		}

		public void SetFloat(string name, float value) { P(name, AnimatorControllerParameterType.Float).f = value; }
		public float GetFloat(string name) { Param p = Find(name); return p != null ? p.f : 0f; }
		public void SetInteger(string name, int value) { P(name, AnimatorControllerParameterType.Int).i = value; }
		public int GetInteger(string name) { Param p = Find(name); return p != null ? p.i : 0; }
		public void SetBool(string name, bool value) { P(name, AnimatorControllerParameterType.Bool).b = value; }
		public bool GetBool(string name) { Param p = Find(name); return p != null && p.b; }
		public void SetTrigger(string name) { P(name, AnimatorControllerParameterType.Trigger).b = true; }
		public void ResetTrigger(string name) { P(name, AnimatorControllerParameterType.Trigger).b = false; }

		static readonly Dictionary<Type, MethodInfo> moveHandlers = new Dictionary<Type, MethodInfo>();

		// Frame hook (the engine's animation step, after Update and before LateUpdate): an active, enabled
		// Animator hands its (zero) root motion to the OnAnimatorMove of the scripts on its GameObject.
		internal static void UpdateAnimators()
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
			{
				if (a == null || !a.isActiveAndEnabled) continue;
				foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>())
				{
					if (m == null || !m.isActiveAndEnabled) continue;
					MethodInfo mi = MoveHandler(m.GetType());
					if (mi == null) continue;
					try { mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null); }
					catch (Exception e) { Engine.Report(e); }
				}
			}
		}

		static MethodInfo MoveHandler(Type t)
		{
			MethodInfo mi;
			if (moveHandlers.TryGetValue(t, out mi)) return mi;
			for (Type k = t; k != null && mi == null && k != typeof(MonoBehaviour); k = k.BaseType)
				mi = k.GetMethod("OnAnimatorMove", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
			moveHandlers[t] = mi;
			return mi;
		}
	}
}
