using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Outline effect around a UI graphic's mesh. A new colour marks the graphic's vertices for rebuild,
/// as a mesh effect does.
/// </summary>
public class BetterOutlineGeneric : MonoBehaviour
{
	[SerializeField] Color m_EffectColor = new Color(0f, 0f, 0f, 0.5f);

	public Color effectColor
	{
		get { return m_EffectColor; }
		set
		{
			m_EffectColor = value;
			Graphic graphic = GetComponent<Graphic>();
			if (graphic != null)
			{
				graphic.SetVerticesDirty();
			}
		}
	}
}
