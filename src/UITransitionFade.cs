/*
 * Fades one Graphic's alpha between zero and the color it had at Init, driven by the timed base
 * class's eased lerp value.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionFade : UITransitionElementTimed
{
    Color colorNormal;
    Color colorOff;
    Graphic graphic;
    Color colorFrom;
    Color colorTo;

    /// <summary>
    /// Init records the authored color as the on target and hides the graphic by setting its alpha
    /// to zero.
    /// </summary>
    internal override void Init( UITransition parent )
    {
        base.Init( parent );
		graphic = GetComponent<Graphic>();
		colorNormal = graphic.color;
		colorOff = graphic.color;
		colorOff.a = 0;
		graphic.color = colorOff;
	}

	internal override void Activate()
	{
		if( CanActivate() )
		{
			base.Activate();
			// Snapping to the start color first means a restarted fade always begins fully
			// transparent.
			graphic.color = colorOff;
            colorFrom = colorOff;
            colorTo = colorNormal;
		}
	}

	internal override void Deactivate()
	{
		if( CanDeactivate() )
		{
			base.Deactivate();
			graphic.color = colorNormal;
            colorFrom = colorNormal;
            colorTo = colorOff;
		}
	}

	protected override void UpdateActiveElement()
	{
		base.UpdateActiveElement();
        graphic.color = Color.Lerp(colorFrom, colorTo, lerpValue);
	}
}
