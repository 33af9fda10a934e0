using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Two-colour vertical gradient over a UI graphic's mesh: firstColor at the bottom, secondColor at the
/// top. A new colour marks the graphic's vertices for rebuild, as a mesh effect does.
/// </summary>
public class GradientGeneric : MonoBehaviour
{
	[SerializeField] Color m_FirstColor = Color.black;
	[SerializeField] Color m_SecondColor = Color.white;

	public Color firstColor
	{
		get { return m_FirstColor; }
		set
		{
			m_FirstColor = value;
			SetDirty();
		}
	}

	public Color secondColor
	{
		get { return m_SecondColor; }
		set
		{
			m_SecondColor = value;
			SetDirty();
		}
	}

	void SetDirty()
	{
		Graphic graphic = GetComponent<Graphic>();
		if (graphic != null)
		{
			graphic.SetVerticesDirty();
		}
	}
}
