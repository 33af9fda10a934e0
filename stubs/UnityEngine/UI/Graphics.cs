// Stand-in of the Unity engine (headless): UnityEngine.UI graphics (Graphic, Image, RawImage, Text, Mask, GraphicRaycaster).
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	public abstract class Graphic : UIBehaviour
	{
		static Material s_DefaultMaterial;
		public Color color = Color.white;
		public bool raycastTarget = true;
		[SerializeField] protected Material m_Material;

		public static Material defaultGraphicMaterial
		{
			get
			{
				if (s_DefaultMaterial == null) { s_DefaultMaterial = new Material((Shader)null); s_DefaultMaterial.name = "Default UI Material"; }
				return s_DefaultMaterial;
			}
		}
		// Unset means the shared default material, as in the engine.
		public virtual Material material
		{
			get { return m_Material != null ? m_Material : defaultGraphicMaterial; }
			set { m_Material = value; }
		}
		public RectTransform rectTransform { get { return transform as RectTransform; } }
		// Nothing is drawn: dirty marks have nothing to rebuild.
		public virtual void SetVerticesDirty() { }
	}

	public abstract class MaskableGraphic : Graphic
	{
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
		[SerializeField] float m_FillAmount = 1f;
		public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }
		// Placeholder sprites have no pixel size, so the rect keeps its size.
		public void SetNativeSize() { }
	}

	public class RawImage : MaskableGraphic
	{
		public Rect uvRect = new Rect(0f, 0f, 1f, 1f);
	}

	public class Text : MaskableGraphic
	{
		[SerializeField] protected string m_Text = "";
		public int fontSize = 14;
		public float lineSpacing = 1f;
		[System.NonSerialized] TextGenerator m_Generator;

		public virtual string text
		{
			get { return m_Text; }
			set { m_Text = value ?? ""; }
		}
		// Laid out on demand from the current text and rect (see TextGenerator).
		public TextGenerator cachedTextGenerator
		{
			get
			{
				if (m_Generator == null) m_Generator = new TextGenerator();
				RectTransform rt = rectTransform;
				Vector2 size = rt != null ? rt.rect.size : Vector2.zero;
				m_Generator.Populate(m_Text, fontSize, lineSpacing, size);
				return m_Generator;
			}
		}
	}

	[RequireComponent(typeof(RectTransform))]
	public class Mask : UIBehaviour
	{
	}

	[RequireComponent(typeof(Canvas))]
	public class GraphicRaycaster : BaseRaycaster
	{
		// Nothing is drawn, so no graphic is ever hit.
		public override void Raycast(PointerEventData eventData, List<RaycastResult> resultAppendList) { }
	}
}
