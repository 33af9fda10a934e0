// Stand-in of the Unity engine (headless): Animator, AnimatorStateInfo, AnimatorControllerParameter, and the data of an
// animator controller. No clip is sampled: an Animator keeps its parameters and the current state per layer, follows its
// controller's states and transitions, and gives the root motion of the state it plays.
// A controller is a resource, Resources/<path>.json, loaded as a RuntimeAnimatorController (a prefab's Animator names it:
// "runtimeAnimatorController": "Animators/Hero"):
//   { "states": [ { "name": "Idle", "length": 1 }, { "name": "Walk", "loop": true, "speed": 2 },
//                 { "name": "TurnInPlaceLeft", "loop": true, "turn": -90 }, { "name": "Overlay", "layer": 1 } ],
//     "transitions": [ { "from": "Idle", "to": "Walk", "bool": "Walk", "value": true } ] }
// The first state of layer 0 is the entry state. "length" is in seconds (default 1); a state that does not "loop" goes back to
// the entry state when its length has played. "speed" (units a second, along the model's forward) and "turn" (degrees a second
// about the up axis, positive to the right) are the root motion while the state plays. A transition goes from a state to
// another as soon as the bool parameter holds the value. "events" names the methods that the state's animation events call,
// sent to the scripts on the Animator's GameObject when the state is entered.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Bool = 4 }

	public class AnimatorControllerParameter
	{
		public string name { get; set; }
		public AnimatorControllerParameterType type { get; set; }
	}

	public struct AnimatorStateInfo
	{
		internal int hash;
		internal float time;
		internal float seconds;

		public bool IsName(string name) { return hash != 0 && Animator.StringToHash(name) == hash; }
		public float normalizedTime { get { return time; } }
	}

	// States: the controller's (the first of layer 0 is the entry state, as in the engine's default state). A played state
	// lasts its length (scaled by speed), then, unless it loops, the layer returns to the entry state (none without a
	// controller); a transition whose bool parameter holds its value moves the layer on at once. Play/CrossFade accept
	// any name (a state the controller lacks lasts 1 s and moves nothing); HasState only knows the controller's states.
	public class Animator : Behaviour
	{
		internal const float StateLength = 1f;

		// A controller's state and transition, as its data file gives them.
		internal class State { public string name; public int hash, layer; public float length = StateLength, speed, turn; public bool loop; public string[] events = new string[0]; }

		internal class Transition { public int from, to; public string parameter; public bool value; }

		class Layer { public int hash; public float start, offset, fadeEnd, weight = 1f; }

		class Param { public AnimatorControllerParameter info; public float f; public bool b; }

		class Runtime
		{
			public readonly Dictionary<int, Layer> layers = new Dictionary<int, Layer>();
			public readonly Dictionary<int, Param> pars = new Dictionary<int, Param>();
			public readonly List<Param> order = new List<Param>();
			public RuntimeAnimatorController controller;
			public Vector3 deltaPosition;
			public Quaternion deltaRotation = Quaternion.identity;
		}

		// Runtime state is per instance (a copy made by Instantiate starts fresh, as in the engine).
		static readonly ConditionalWeakTable<Animator, Runtime> runtimes = new ConditionalWeakTable<Animator, Runtime>();
		float m_Speed = 1f;

		public RuntimeAnimatorController runtimeAnimatorController { get; set; }
		// The root motion of this frame's animation step (zero unless the state played moves the root).
		public Vector3 deltaPosition { get { return R.deltaPosition; } }
		public Quaternion deltaRotation { get { return R.deltaRotation; } }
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

		// A controller read from its data file (see the top of this file).
		internal static RuntimeAnimatorController ReadController(string name, string json)
		{
			RuntimeAnimatorController c = new RuntimeAnimatorController();
			c.name = name;
			List<State> states = new List<State>();
			List<Transition> transitions = new List<Transition>();
			JsonDocumentOptions o = new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true };
			using (JsonDocument doc = JsonDocument.Parse(json, o))
			{
				JsonElement list;
				if (doc.RootElement.TryGetProperty("states", out list))
					foreach (JsonElement e in list.EnumerateArray())
					{
						State st = new State { name = e.GetProperty("name").GetString() };
						st.hash = StringToHash(st.name);
						JsonElement v;
						if (e.TryGetProperty("layer", out v)) st.layer = v.GetInt32();
						if (e.TryGetProperty("length", out v)) st.length = v.GetSingle();
						if (e.TryGetProperty("loop", out v)) st.loop = v.GetBoolean();
						if (e.TryGetProperty("speed", out v)) st.speed = v.GetSingle();
						if (e.TryGetProperty("turn", out v)) st.turn = v.GetSingle();
						if (e.TryGetProperty("events", out v))
						{
							List<string> names = new List<string>();
							foreach (JsonElement n in v.EnumerateArray()) names.Add(n.GetString());
							st.events = names.ToArray();
						}
						states.Add(st);
					}
				if (doc.RootElement.TryGetProperty("transitions", out list))
					foreach (JsonElement e in list.EnumerateArray())
						transitions.Add(new Transition { from = StringToHash(e.GetProperty("from").GetString()), to = StringToHash(e.GetProperty("to").GetString()),
							parameter = e.GetProperty("bool").GetString(), value = e.GetProperty("value").GetBoolean() });
			}
			c.states = states.ToArray();
			c.transitions = transitions.ToArray();
			c.clips = new AnimationClip[c.states.Length];
			for (int i = 0; i < c.clips.Length; i++) c.clips[i] = new AnimationClip { name = c.states[i].name };
			return c;
		}

		State StateOf(int hash)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (c == null) return null;
			foreach (State st in c.states)
				if (st.hash == hash) return st;
			return null;
		}

		float Length(int hash)
		{
			State st = StateOf(hash);
			return st != null && st.length > 0f ? st.length : StateLength;
		}

		int EntryHash(int layer)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (layer != 0 || c == null) return 0;
			foreach (State st in c.states)
				if (st.layer == 0) return st.hash;
			return 0;
		}

		float Normalized(Layer l) { return l.offset + (Time.time - l.start) * m_Speed / Length(l.hash); }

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
			// a few steps at most: a state that ends, then the transitions its parameters drive
			for (int step = 0; step < 4; step++)
			{
				Transition t = Active(l.hash);
				State st = StateOf(l.hash);
				if (t != null)
					Enter(l, t.to, 0f);
				else if (l.hash != 0 && l.hash != entry && (st == null || !st.loop) && Normalized(l) >= 1f)
				{
					// the played state has ended: back to the entry state from the moment it ended
					float ended = m_Speed > 0f ? l.start + (1f - l.offset) * Length(l.hash) / m_Speed : Time.time;
					Enter(l, entry, 0f);
					l.start = Mathf.Min(ended, Time.time);
				}
				else break;
			}
			return l;
		}

		Transition Active(int hash)
		{
			RuntimeAnimatorController c = runtimeAnimatorController;
			if (c == null || hash == 0) return null;
			foreach (Transition t in c.transitions)
				if (t.from == hash && GetBool(t.parameter) == t.value) return t;
			return null;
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
			Layer l = GetLayer(layer < 0 ? LayerOf(stateNameHash) : layer);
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
			Layer l = GetLayer(layer < 0 ? LayerOf(stateHashName) : layer);
			// the duration is a share of the state faded from
			l.fadeEnd = Time.time + Mathf.Max(0f, normalizedTransitionDuration) * Length(l.hash);
			Enter(l, stateHashName, float.IsNegativeInfinity(normalizedTimeOffset) ? 0f : normalizedTimeOffset);
		}

		// Layer -1 is the layer that holds the state.
		int LayerOf(int hash)
		{
			State st = StateOf(hash);
			return st != null ? st.layer : 0;
		}

		void Enter(Layer l, int hash, float offset)
		{
			l.hash = hash;
			l.start = Time.time;
			l.offset = offset;
			State st = StateOf(hash);
			if (st == null) return;
			// the state's animation events: each named method of the scripts beside the Animator that has one
			foreach (string e in st.events)
				foreach (MonoBehaviour m in GetComponents<MonoBehaviour>())
					if (m != null) Call(m, e);
		}

		public bool HasState(int layerIndex, int stateID)
		{
			State st = StateOf(stateID);
			return st != null && st.layer == layerIndex;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			Layer l = GetLayer(layerIndex);
			return new AnimatorStateInfo { hash = l.hash, time = l.hash == 0 ? 0f : Normalized(l), seconds = Length(l.hash) };
		}

		public bool IsInTransition(int layerIndex) { return Time.time < GetLayer(layerIndex).fadeEnd; }

		public void SetLayerWeight(int layerIndex, float weight) { GetLayer(layerIndex).weight = weight; }

		public void SetLookAtWeight(float weight, float bodyWeight = 0f, float headWeight = 1f, float eyesWeight = 0f, float clampWeight = 0.5f) { lookAtWeight = weight; }
		public void SetLookAtPosition(Vector3 lookAtPosition) { this.lookAtPosition = lookAtPosition; }

		// Parameters: those the code has set (the controller's data does not declare them).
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
		public void SetBool(string name, bool value) { P(name, AnimatorControllerParameterType.Bool).b = value; }
		public bool GetBool(string name) { Param p = Find(name); return p != null && p.b; }

		static readonly Dictionary<(Type, string), MethodInfo> handlers = new Dictionary<(Type, string), MethodInfo>();

		// Frame hook (the engine's animation step, after Update and before LateUpdate): an active, enabled
		// Animator moves its states on, takes this frame's root motion of the state layer 0 plays and hands
		// it to the OnAnimatorMove of the scripts on its GameObject (root motion handled by script).
		internal static void UpdateAnimators()
		{
			foreach (Animator a in FindObjectsOfType<Animator>())
			{
				if (a == null || !a.isActiveAndEnabled) continue;
				Runtime r = a.R;
				State st = a.StateOf(a.GetLayer(0).hash);
				float dt = Time.deltaTime * a.m_Speed;
				r.deltaPosition = st != null ? a.transform.forward * (st.speed * dt) : Vector3.zero;
				r.deltaRotation = st != null ? Quaternion.Euler(0f, st.turn * dt, 0f) : Quaternion.identity;
				foreach (MonoBehaviour m in a.GetComponents<MonoBehaviour>())
					if (m != null && m.isActiveAndEnabled) Call(m, "OnAnimatorMove");
			}
		}

		// Calls the script's method of that name with no parameters (any access, on its own class chain), if it has one; its
		// exception is logged.
		static void Call(MonoBehaviour m, string name)
		{
			Type t = m.GetType();
			MethodInfo mi;
			if (!handlers.TryGetValue((t, name), out mi))
			{
				for (Type k = t; k != null && mi == null && k != typeof(MonoBehaviour); k = k.BaseType)
					mi = k.GetMethod(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				handlers[(t, name)] = mi;
			}
			if (mi == null) return;
			try { mi.Invoke(m, BindingFlags.DoNotWrapExceptions, null, null, null); }
			catch (Exception e) { Engine.Report(e); }
		}
	}
}
