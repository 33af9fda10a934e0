/*
 * Fades every Graphic under this object, its own included, between transparent and its recorded
 * color, keeping one color per graphic in arrays indexed like the graphic array.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionFadeChildren : UITransitionElementTimed
{
    Color[] colorNormal;
    Color[] colorOff;
    Graphic[] graphic;
    Color[] colorFrom;
    Color[] colorTo;

    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        graphic = GetComponentsInChildren<Graphic>();
        BuildColors();
    }
    /// <summary>
    /// Records each graphic's current color as its on color and the same color with zero alpha as
    /// its off color; it fetches the graphics itself if Init has not filled them.
    /// </summary>
    internal void BuildColors()
    {
        if (graphic == null)
        {
            graphic = GetComponentsInChildren<Graphic>();
        }
        colorNormal = new Color[graphic.Length];
        for (int i = 0; i < colorNormal.Length; i++)
        {
            colorNormal[i] = graphic[i].color;
        }
        colorOff = new Color[graphic.Length];
        for (int i = 0; i < colorOff.Length; i++)
        {
            colorOff[i] = graphic[i].color;
            colorOff[i].a = 0f;
        }
    }

	internal override void Activate()
	{
		SetColors(ref colorOff);
        // colorFrom and colorTo hold the stored arrays themselves, not copies, so the lerp below
        // reads each graphic's own color pair by the same index.
        colorFrom = colorOff;
        colorTo = colorNormal;
		base.Activate();		
	}

	internal override void Deactivate()
	{
		SetColors(ref colorNormal);
        colorFrom = colorNormal;
        colorTo = colorOff;
        base.Deactivate();
	}

	protected override void UpdateActiveElement()
	{
		base.UpdateActiveElement();
		for( int i = 0; i < graphic.Length; i++ )
		{
			graphic[i].color = Color.Lerp( colorFrom[i], colorTo[i], lerpValue );
		}
	}

	private void SetColors(ref Color[] colorList)
	{
		for (int i = 0; i < graphic.Length; i++)
		{
			graphic[i].color = colorList[i];
		}
	}
}
