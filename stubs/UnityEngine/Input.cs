// Stand-in of the Unity engine (headless): Input and KeyCode. No device: nothing is pressed unless the host or a test says so through the setters.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum KeyCode
	{
		None = 0, Backspace = 8, Return = 13, Escape = 27, Space = 32,
		Alpha0 = 48, Alpha9 = 57,
		A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
		RightShift = 303, LeftShift,
		Mouse0 = 323
	}

	public static class Input
	{
		// A key, button or mouse button pressed while Time.frameCount == N reads "down" only during frame N
		// (released likewise reads "up"); pressed between frames, it also reads "down" in the next frame,
		// where the scripts see it. It is held from the press until the release.
		class State { public bool held; public int downFrame = -10, upFrame = -10; public bool downLate, upLate; }

		static readonly Dictionary<string, State> states = new Dictionary<string, State>();
		static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

		public static Vector3 mousePosition { get; set; }

		static void Set(string id, bool pressed)
		{
			State s;
			if (!states.TryGetValue(id, out s)) states[id] = s = new State();
			if (s.held == pressed) return;
			s.held = pressed;
			bool late = Engine.s_Phase == Engine.Phase.None;
			if (pressed) { s.downFrame = Time.frameCount; s.downLate = late; }
			else { s.upFrame = Time.frameCount; s.upLate = late; }
		}

		static State Get(string id)
		{
			State s;
			return states.TryGetValue(id, out s) ? s : null;
		}

		static bool Held(string id) { State s = Get(id); return s != null && s.held; }
		static bool Now(int frame, bool late) { int f = Time.frameCount; return f == frame || (late && f == frame + 1); }
		static bool Down(string id) { State s = Get(id); return s != null && Now(s.downFrame, s.downLate); }
		static bool Up(string id) { State s = Get(id); return s != null && Now(s.upFrame, s.upLate); }

		public static void SetKey(KeyCode key, bool pressed) { Set("k" + (int)key, pressed); }
		public static void SetButton(string buttonName, bool pressed) { Set("b" + buttonName, pressed); }
		public static void SetMouseButton(int button, bool pressed) { Set("k" + (int)(KeyCode.Mouse0 + button), pressed); }
		public static void SetAxis(string axisName, float value) { axes[axisName] = value; }

		// Releases everything (tests).
		public static void ResetInputAxes()
		{
			states.Clear();
			axes.Clear();
		}

		public static bool GetKey(KeyCode key) { return Held("k" + (int)key); }
		public static bool GetKeyDown(KeyCode key) { return Down("k" + (int)key); }
		public static bool GetKeyUp(KeyCode key) { return Up("k" + (int)key); }
		public static bool GetButton(string buttonName) { return Held("b" + buttonName); }
		public static bool GetButtonDown(string buttonName) { return Down("b" + buttonName); }
		public static bool GetButtonUp(string buttonName) { return Up("b" + buttonName); }
		public static bool GetMouseButton(int button) { return GetKey(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonDown(int button) { return GetKeyDown(KeyCode.Mouse0 + button); }
		public static bool GetMouseButtonUp(int button) { return GetKeyUp(KeyCode.Mouse0 + button); }

		public static float GetAxis(string axisName)
		{
			float v;
			return axes.TryGetValue(axisName, out v) ? v : 0f;
		}
	}
}
