// The start: does the engine's part (scenes are not written). Boots the stand-in, starts each scene that the code asks
// for from its data file (Scenes), runs frames, and gives the game the player's input, read from standard input, one
// command a line, before the frames it applies to:
//   press <button>     a button of the input manager pressed for one frame (Submit, Cancel, GamePad X, GamePad Y...)
//   axis <name> <v>    an axis held at v until set again (Horizontal, Vertical...)
//   key <key>          a key pressed for one frame (a KeyCode name: C, Escape, Space...)
//   click <object>     a mouse click on the active object of that name, path (A/B) or Component.field (#N: the N-th
//                      of them): the pointer moved there, button 0 pressed for a frame and released; a screen's object
//                      takes it only where it shows a graphic (see Click); on an object of the board (no pointer
//                      handler), the game's own ray picks it
//   drag <object> ...  a mouse path: button 0 pressed on the first object, the pointer a frame on each next one,
//                      released on the last
//   type <text>        the text typed on the keyboard (into the selected input field)
//   wait <frames>      frames run
//   screen             prints the text of each active Text, as the screen shows it
//   pause on|off       the app sent to the background or back (OnApplicationPause)
//   quit               the end
// Arguments: the first scene (Splash; Splash_RetailDemo is the retail demo build's) and, with no input, the number of
// frames to run (1200).
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
	public static int Main(string[] args)
	{
		int frames = 1200;
		string first = "Splash";
		foreach (string a in args)
		{
			int n;
			if (int.TryParse(a, out n)) frames = n;
			else first = a;
		}
		// The game's scripts, whose classes the scene files name.
		Assembly.Load("Game");
		// A mission started directly goes back to the save's chapter, as the title's Continue would have set it.
		if (first == "Puzzle") SessionSettings.instance.currentChapter = SaveControl.instance.GetFurthestChapterUnlocked();
		SceneManager.LoadScene(first);
		bool any = false;
		string line;
		while (!Engine.quitRequested && (line = Console.In.ReadLine()) != null)
		{
			line = line.Trim();
			if (line.Length == 0 || line.StartsWith("#")) continue;
			any = true;
			if (!Command(line)) break;
		}
		if (!any) Frames(frames);
		return Engine.exceptions.Count == 0 ? 0 : 1;
	}

	// One frame as the engine runs it, after starting the scene the code asked for.
	public static void Frame()
	{
		if (Engine.requestedScene != null)
		{
			string scene = Engine.requestedScene;
			Engine.requestedScene = null;
			Console.WriteLine("scene " + scene + ": " + Scenes.Start(scene));
		}
		Engine.RunFrame();
	}

	static void Frames(int n)
	{
		for (int i = 0; i < n && !Engine.quitRequested; i++) Frame();
	}

	// Applies one command; false at the end.
	static bool Command(string line)
	{
		int space = line.IndexOf(' ');
		string verb = space < 0 ? line : line.Substring(0, space);
		string rest = space < 0 ? "" : line.Substring(space + 1).Trim();
		switch (verb)
		{
			case "press":
				Input.SetButton(rest, true);
				Frame();
				Input.SetButton(rest, false);
				Frame();
				break;
			case "axis":
				int last = rest.LastIndexOf(' ');
				Input.SetAxis(rest.Substring(0, last), float.Parse(rest.Substring(last + 1), System.Globalization.CultureInfo.InvariantCulture));
				Frame();
				break;
			case "key":
				Key((KeyCode)Enum.Parse(typeof(KeyCode), rest, true), false);
				break;
			case "click":
				GameObject target = Find(rest);
				if (target == null || !Click(target)) Console.WriteLine("no active object " + rest);
				break;
			case "drag":
				string[] names = rest.Split(' ', StringSplitOptions.RemoveEmptyEntries);
				List<GameObject> path = new List<GameObject>();
				foreach (string name in names)
				{
					GameObject go = Find(name);
					if (go == null) Console.WriteLine("no active object " + name);
					else path.Add(go);
				}
				if (path.Count == names.Length) Drag(path);
				break;
			case "type":
				foreach (char ch in rest)
				{
					if (char.IsLetter(ch)) Key((KeyCode)Enum.Parse(typeof(KeyCode), ch.ToString(), true), char.IsUpper(ch));
					else if (char.IsDigit(ch)) Key(KeyCode.Alpha0 + (ch - '0'), false);
					else if (ch == ' ') Key(KeyCode.Space, false);
				}
				break;
			case "wait":
				Frames(rest.Length > 0 ? int.Parse(rest) : 1);
				break;
			case "screen":
				Console.WriteLine("screen (" + SceneManager.GetActiveScene().name + "):");
				foreach (Text text in UnityEngine.Object.FindObjectsOfType<Text>())
					if (Shown(text)) Console.WriteLine("  " + text.text.Replace("\n", " / "));
				break;
			case "pause":
				foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
				{
					MethodInfo m = mb.GetType().GetMethod("OnApplicationPause", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new[] { typeof(bool) }, null);
					if (m != null && mb.isActiveAndEnabled) m.Invoke(mb, new object[] { rest == "on" });
				}
				Frame();
				break;
			case "quit":
				return false;
			default:
				Console.WriteLine("unknown command: " + line);
				break;
		}
		return !Engine.quitRequested;
	}

	// A text on the screen: enabled, not empty, under no canvas group faded out.
	static bool Shown(Text text)
	{
		if (!text.enabled || string.IsNullOrEmpty(text.text) || text.color.a <= 0f) return false;
		for (Transform t = text.transform; t != null; t = t.parent)
		{
			CanvasGroup group = t.GetComponent<CanvasGroup>();
			if (group != null && group.enabled && group.alpha <= 0f) return false;
		}
		return true;
	}

	static void Key(KeyCode key, bool shift)
	{
		if (shift) Input.SetKey(KeyCode.LeftShift, true);
		Input.SetKey(key, true);
		Frame();
		Input.SetKey(key, false);
		if (shift) Input.SetKey(KeyCode.LeftShift, false);
		Frame();
	}

	// The active object named by the command: "Component.field" (what that field of an active component holds), a path
	// of names ("Panel/OK", matched at its end) or a name; "#N" at the end picks the N-th such object (1 = the first).
	public static GameObject Find(string what)
	{
		int n = 1, hash = what.LastIndexOf('#');
		if (hash > 0 && int.TryParse(what.Substring(hash + 1), out n)) what = what.Substring(0, hash);
		List<GameObject> found = new List<GameObject>();
		int dot = what.IndexOf('.');
		if (dot > 0)
			foreach (MonoBehaviour mb in UnityEngine.Object.FindObjectsOfType<MonoBehaviour>())
			{
				if (mb.GetType().Name != what.Substring(0, dot)) continue;
				FieldInfo f = mb.GetType().GetField(what.Substring(dot + 1), BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
				object v = f != null ? f.GetValue(mb) : null;
				GameObject go = v is Component ? ((Component)v).gameObject : v as GameObject;
				if (go != null && go.activeInHierarchy && !found.Contains(go)) found.Add(go);
			}
		foreach (Transform t in UnityEngine.Object.FindObjectsOfType<Transform>())
		{
			string path = t.name;
			for (Transform p = t.parent; p != null; p = p.parent) path = p.name + "/" + path;
			if ((path == what || path.EndsWith("/" + what)) && !found.Contains(t.gameObject)) found.Add(t.gameObject);
		}
		return n >= 1 && n <= found.Count ? found[n - 1] : null;
	}

	// A click as the mouse gives it: the pointer moved onto the object and button 0 held for the down frame. A screen's
	// object (one with a pointer handler on it or above) takes it, as the engine's GraphicRaycaster has it, only where an
	// enabled graphic that takes raycasts lies on it or under it with no canvas group above it blocking raycasts; the
	// event system then sends down, up and click, each to the nearest object upwards that takes it. An object of the
	// board is picked by the game's own pointer ray. False when nothing took the click.
	public static bool Click(GameObject target)
	{
		if (!IsScreenObject(target))
		{
			Drag(new List<GameObject> { target });
			return true;
		}
		if (!TakesRaycasts(target)) return false;
		Input.mousePosition = Pointer(target);
		EventSystem.pointerOver = target;
		PointerEventData data = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left, clickCount = 1, position = Input.mousePosition };
		Input.SetMouseButton(0, true);
		Send(target, data, ExecuteEvents.pointerDownHandler);
		Frame();
		Input.SetMouseButton(0, false);
		Send(target, data, ExecuteEvents.pointerUpHandler);
		Send(target, data, ExecuteEvents.pointerClickHandler);
		Frame();
		return true;
	}

	// The mouse pressed on the first object, moved a frame onto each next, released on the last.
	public static void Drag(List<GameObject> path)
	{
		Input.mousePosition = Pointer(path[0]);
		Frame();
		Input.SetMouseButton(0, true);
		Frame();
		for (int i = 1; i < path.Count; i++)
		{
			Input.mousePosition = Pointer(path[i]);
			Frame();
		}
		Input.SetMouseButton(0, false);
		Frame();
	}

	static bool IsScreenObject(GameObject target)
	{
		return Camera.main == null || target.GetComponentInParent<IPointerClickHandler>() != null || target.GetComponentInParent<IPointerDownHandler>() != null
			|| target.GetComponentInParent<IPointerUpHandler>() != null;
	}

	// Where the object is on the screen: a screen object's own position; a board object's through the camera, at the top
	// of its collider (the face the camera sees first, as a player points at it), else at its position.
	static Vector3 Pointer(GameObject target)
	{
		if (IsScreenObject(target)) return target.transform.position;
		Collider collider = target.GetComponent<Collider>();
		if (collider == null) return Camera.main.WorldToScreenPoint(target.transform.position);
		Bounds bounds = collider.bounds;
		return Camera.main.WorldToScreenPoint(new Vector3(bounds.center.x, bounds.max.y, bounds.center.z));
	}

	static bool TakesRaycasts(GameObject target)
	{
		foreach (Graphic g in target.GetComponentsInChildren<Graphic>())
		{
			if (!g.enabled || !g.raycastTarget) continue;
			bool blocked = false;
			for (Transform t = g.transform; t != null && !blocked; t = t.parent)
			{
				CanvasGroup group = t.GetComponent<CanvasGroup>();
				if (group == null || !group.enabled) continue;
				blocked = !group.blocksRaycasts;
				if (group.ignoreParentGroups) break;
			}
			if (!blocked) return true;
		}
		return false;
	}

	static void Send<T>(GameObject target, PointerEventData data, ExecuteEvents.EventFunction<T> f) where T : IEventSystemHandler
	{
		for (Transform t = target.transform; t != null; t = t.parent)
			if (ExecuteEvents.Execute(t.gameObject, data, f)) return;
	}
}
