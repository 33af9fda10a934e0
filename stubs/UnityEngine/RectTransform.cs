// Stand-in of the Unity engine (headless): UnityEngine.RectTransform (no layout pass: the rect follows anchors and sizeDelta).
namespace UnityEngine
{
	public sealed class RectTransform : Transform
	{
		/// <summary>
		/// Only Horizontal is declared here, while Unity's Axis also has Vertical = 1; the else
		/// branch of SetSizeWithCurrentAnchors handles that value when it is passed as (Axis)1.
		/// </summary>
		public enum Axis { Horizontal = 0 }

		Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f), m_Pivot = new Vector2(0.5f, 0.5f), m_SizeDelta;

		internal RectTransform() { }

		public Vector2 sizeDelta { get { return m_SizeDelta; } set { m_SizeDelta = value; } }
		public Vector2 anchorMin { get { return m_AnchorMin; } set { Vector2 a = anchoredPosition; m_AnchorMin = value; anchoredPosition = a; } }
		public Vector2 anchorMax { get { return m_AnchorMax; } set { Vector2 a = anchoredPosition; m_AnchorMax = value; anchoredPosition = a; } }
		public Vector2 pivot { get { return m_Pivot; } set { Vector2 a = anchoredPosition; m_Pivot = value; anchoredPosition = a; } }

		Rect ParentRect { get { RectTransform p = m_Parent as RectTransform; return (object)p != null ? p.rect : new Rect(0f, 0f, 0f, 0f); } }

		public Rect rect
		{
			get
			{
				Rect pr = ParentRect;
				float w = m_SizeDelta.x + (m_AnchorMax.x - m_AnchorMin.x) * pr.width, h = m_SizeDelta.y + (m_AnchorMax.y - m_AnchorMin.y) * pr.height;
				return new Rect(-m_Pivot.x * w, -m_Pivot.y * h, w, h);
			}
		}

		// The pivot's place relative to the anchors' reference point in the parent rect.
		Vector2 AnchorRef
		{
			get
			{
				Rect pr = ParentRect;
				return new Vector2(pr.x + pr.width * (m_AnchorMin.x + (m_AnchorMax.x - m_AnchorMin.x) * m_Pivot.x),
					pr.y + pr.height * (m_AnchorMin.y + (m_AnchorMax.y - m_AnchorMin.y) * m_Pivot.y));
			}
		}
		public Vector2 anchoredPosition
		{
			get { Vector3 lp = localPosition; Vector2 r = AnchorRef; return new Vector2(lp.x - r.x, lp.y - r.y); }
			set { Vector2 r = AnchorRef; localPosition = new Vector3(r.x + value.x, r.y + value.y, localPosition.z); }
		}

		public Vector2 offsetMin
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x - m_SizeDelta.x * m_Pivot.x, a.y - m_SizeDelta.y * m_Pivot.y); }
			set
			{
				Vector2 o = offsetMin, a = anchoredPosition, d = new Vector2(value.x - o.x, value.y - o.y);
				m_SizeDelta = new Vector2(m_SizeDelta.x - d.x, m_SizeDelta.y - d.y);
				anchoredPosition = new Vector2(a.x + d.x * (1f - m_Pivot.x), a.y + d.y * (1f - m_Pivot.y));
			}
		}
		public Vector2 offsetMax
		{
			get { Vector2 a = anchoredPosition; return new Vector2(a.x + m_SizeDelta.x * (1f - m_Pivot.x), a.y + m_SizeDelta.y * (1f - m_Pivot.y)); }
			set
			{
				Vector2 o = offsetMax, a = anchoredPosition, d = new Vector2(value.x - o.x, value.y - o.y);
				m_SizeDelta = new Vector2(m_SizeDelta.x + d.x, m_SizeDelta.y + d.y);
				anchoredPosition = new Vector2(a.x + d.x * m_Pivot.x, a.y + d.y * m_Pivot.y);
			}
		}

		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			Rect pr = ParentRect;
			if (axis == Axis.Horizontal) m_SizeDelta.x = size - (m_AnchorMax.x - m_AnchorMin.x) * pr.width;
			else m_SizeDelta.y = size - (m_AnchorMax.y - m_AnchorMin.y) * pr.height;
		}

		// Corners in world space: bottom-left, top-left, top-right, bottom-right.
		public void GetWorldCorners(Vector3[] fourCorners)
		{
			// The array is indexed straight away, so a null array or one shorter than four throws
			// here, while Unity logs an error and returns.
			Rect r = rect;
			fourCorners[0] = TransformPoint(new Vector3(r.xMin, r.yMin, 0f));
			fourCorners[1] = TransformPoint(new Vector3(r.xMin, r.yMax, 0f));
			fourCorners[2] = TransformPoint(new Vector3(r.xMax, r.yMax, 0f));
			fourCorners[3] = TransformPoint(new Vector3(r.xMax, r.yMin, 0f));
		}
	}
}
