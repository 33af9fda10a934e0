using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Small shared helpers: shuffles, index wrapping, colours, geometry and debug drawing.
/// </summary>
public static class Utilities
{
	// Fisher-Yates with the engine's random, so a seeded Random gives a repeatable order. Arrays
	// and lists alike.
	public static void ShuffleList<T>(IList<T> list)
	{
		for (int i = list.Count - 1; i > 0; i--)
		{
			int j = Random.Range(0, i + 1);
			T tmp = list[i];
			list[i] = list[j];
			list[j] = tmp;
		}
	}

	// 0..length-1 in random order.
	public static int[] RandomIntArray(int length)
	{
		int[] result = new int[length];
		for (int i = 0; i < length; i++)
		{
			result[i] = i;
		}
		ShuffleList(result);
		return result;
	}

	// Wraps value into 0..length-1, negative values included (-1 -> length-1).
	public static int IntRepeat(int value, int length)
	{
		if (length <= 0)
		{
			return 0;
		}
		int r = value % length;
		return r < 0 ? r + length : r;
	}

	// "RRGGBB" (no '#', no alpha), as rich text's <color=#...> wants it.
	public static string ColorToHex(Color color)
	{
		return ToByte(color.r).ToString("X2") + ToByte(color.g).ToString("X2") + ToByte(color.b).ToString("X2");
	}

	static int ToByte(float c)
	{
		return Mathf.RoundToInt(Mathf.Clamp01(c) * 255f);
	}

	// "RRGGBB" or "RRGGBBAA", with or without a leading '#'.
	public static Color HEXColor(string hex)
	{
		hex = hex.TrimStart('#');
		float r = System.Convert.ToInt32(hex.Substring(0, 2), 16) / 255f;
		float g = System.Convert.ToInt32(hex.Substring(2, 2), 16) / 255f;
		float b = System.Convert.ToInt32(hex.Substring(4, 2), 16) / 255f;
		float a = hex.Length >= 8 ? System.Convert.ToInt32(hex.Substring(6, 2), 16) / 255f : 1f;
		return new Color(r, g, b, a);
	}

	public static Color ColorWithSetAlpha(Color color, float alpha)
	{
		color.a = alpha;
		return color;
	}

	// Each word capitalised, the rest lower case: "LANDS END" -> "Lands End".
	public static string CamelCase(string s)
	{
		char[] chars = s.ToLowerInvariant().ToCharArray();
		bool startOfWord = true;
		for (int i = 0; i < chars.Length; i++)
		{
			if (char.IsWhiteSpace(chars[i]))
			{
				startOfWord = true;
			}
			else if (startOfWord)
			{
				chars[i] = char.ToUpperInvariant(chars[i]);
				startOfWord = false;
			}
		}
		return new string(chars);
	}

	// Waits on unscaled time, so it runs while the game is paused (timeScale 0).
	public static IEnumerator WaitForRealSeconds(float seconds)
	{
		float end = Time.realtimeSinceStartup + seconds;
		while (Time.realtimeSinceStartup < end)
		{
			yield return null;
		}
	}

	// True when the object lies inside the rect: all four corners of a RectTransform, else its
	// pivot position.
	public static bool IsObjectInRect(GameObject obj, RectTransform rectTransform)
	{
		Rect area = rectTransform.rect;
		RectTransform objRect = obj.transform as RectTransform;
		Vector3[] points;
		if (objRect != null)
		{
			points = new Vector3[4];
			objRect.GetWorldCorners(points);
		}
		else
		{
			points = new Vector3[] { obj.transform.position };
		}
		for (int i = 0; i < points.Length; i++)
		{
			Vector3 p = rectTransform.InverseTransformPoint(points[i]);
			if (p.x < area.xMin || p.x > area.xMax || p.y < area.yMin || p.y > area.yMax)
			{
				return false;
			}
		}
		return true;
	}

	// Point at t along the line from start to end, lifted by height * 4t(1-t): 0 at the ends and
	// height at t = 0.5.
	public static Vector3 SampleParabola(Vector3 start, Vector3 end, float height, float t)
	{
		return start + (end - start) * t + Vector3.up * (height * 4f * t * (1f - t));
	}

	public static bool IsDiagonal(Vector2 a, Vector2 b)
	{
		float dx = Mathf.Abs(a.x - b.x);
		float dy = Mathf.Abs(a.y - b.y);
		return dx > 0f && Mathf.Approximately(dx, dy);
	}

	// Grid cells (x = col, y = row) of a filled circle; r*r + r rounds the rim like a midpoint
	// circle, so radius 1 is the full 3x3 block.
	public static List<int2> CreateFilledPixelCircle(int centerX, int centerY, int radius)
	{
		List<int2> cells = new List<int2>();
		int limit = radius * radius + radius;
		for (int dy = -radius; dy <= radius; dy++)
		{
			for (int dx = -radius; dx <= radius; dx++)
			{
				if (dx * dx + dy * dy <= limit)
				{
					cells.Add(new int2(centerX + dx, centerY + dy));
				}
			}
		}
		return cells;
	}

	// count points evenly spaced on a horizontal circle (XZ plane) around the origin.
	public static Vector3[] CreateVectorCircle(int count, float radius)
	{
		Vector3[] points = new Vector3[count];
		for (int i = 0; i < count; i++)
		{
			float angle = i * Mathf.PI * 2f / count;
			points[i] = new Vector3(Mathf.Cos(angle) * radius, 0f, Mathf.Sin(angle) * radius);
		}
		return points;
	}

	// Stick input to a grid direction (TOP = row + 1 = world +z, RIGHT = col + 1 = world +x);
	// CENTRE inside the 0.5 dead zone. SCREEN reads the stick as seen through the main camera.
	public static Position GetPositionFromAxisInput(float axisX, float axisY, GamepadDirectionMode mode)
	{
		Vector2 input = new Vector2(axisX, axisY);
		if (input.magnitude < 0.5f)
		{
			return Position.CENTRE;
		}
		Vector3 world = new Vector3(axisX, 0f, axisY);
		Camera cam = Camera.main;
		if (mode == GamepadDirectionMode.SCREEN && cam != null)
		{
			Vector3 forward = cam.transform.forward;
			Vector3 right = cam.transform.right;
			forward.y = 0f;
			right.y = 0f;
			if (forward.sqrMagnitude > 0.0001f && right.sqrMagnitude > 0.0001f)
			{
				world = right.normalized * axisX + forward.normalized * axisY;
			}
		}
		// Eight 45 degree sectors, counter-clockwise from +x.
		float angle = Mathf.Atan2(world.z, world.x) * Mathf.Rad2Deg;
		int sector = IntRepeat(Mathf.RoundToInt(angle / 45f), 8);
		switch (sector)
		{
			case 0: return Position.CENTRE_RIGHT;
			case 1: return Position.TOP_RIGHT;
			case 2: return Position.TOP_CENTRE;
			case 3: return Position.TOP_LEFT;
			case 4: return Position.CENTRE_LEFT;
			case 5: return Position.BOTTOM_LEFT;
			case 6: return Position.BOTTOM_CENTRE;
			default: return Position.BOTTOM_RIGHT;
		}
	}

	// Local position, rotation and scale.
	public static void CopyValuesBetweenTransforms(Transform from, Transform to)
	{
		to.localPosition = from.localPosition;
		to.localRotation = from.localRotation;
		to.localScale = from.localScale;
	}

	// Layout of a RectTransform onto another (a fresh copy of a template row); sameParent first
	// puts the copy under the template's parent.
	public static void CopyValuesBetweenRectTransforms(Transform from, Transform to, bool sameParent)
	{
		if (sameParent)
		{
			to.SetParent(from.parent, false);
		}
		RectTransform a = from as RectTransform;
		RectTransform b = to as RectTransform;
		if (a != null && b != null)
		{
			b.anchorMin = a.anchorMin;
			b.anchorMax = a.anchorMax;
			b.pivot = a.pivot;
			b.sizeDelta = a.sizeDelta;
		}
		CopyValuesBetweenTransforms(from, to);
	}

	public static void DrawCross(Vector3 position, Color color, float duration)
	{
		const float s = 0.25f;
		Debug.DrawLine(position - Vector3.right * s, position + Vector3.right * s, color, duration);
		Debug.DrawLine(position - Vector3.up * s, position + Vector3.up * s, color, duration);
		Debug.DrawLine(position - Vector3.forward * s, position + Vector3.forward * s, color, duration);
	}

	public static void DrawMark(Vector3 position, Color color)
	{
		Debug.DrawLine(position, position + Vector3.up * 0.5f, color);
	}

	// The twelve edges of the box.
	public static void DrawAABB(Bounds bounds, Color color)
	{
		Vector3 mn = bounds.min;
		Vector3 mx = bounds.max;
		Vector3[] c = new Vector3[8];
		for (int i = 0; i < 8; i++)
		{
			c[i] = new Vector3((i & 1) == 0 ? mn.x : mx.x, (i & 2) == 0 ? mn.y : mx.y, (i & 4) == 0 ? mn.z : mx.z);
		}
		for (int i = 0; i < 8; i++)
		{
			for (int bit = 1; bit < 8; bit <<= 1)
			{
				if ((i & bit) == 0)
				{
					Debug.DrawLine(c[i], c[i | bit], color);
				}
			}
		}
	}
}
