/*
 * Colors one Graphic by sampling a gradient at the eased lerp value, with one gradient for the on
 * transition and another for the off.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionFadeGradient : UITransitionElementTimed
{
    public Gradient colorActivate;
    public Gradient colorDeactivate;
    Gradient gradient;
    Graphic graphic;

    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        graphic = GetComponent<Graphic>();
		graphic.color = colorActivate.Evaluate(0);
    }

    internal override void Activate()
    {
        // Each direction starts the graphic at its gradient's position 0, so as lerpValue runs
        // from 0 to 1 the color sweeps across the chosen gradient.
        base.Activate();
        gradient = colorActivate;
		graphic.color = colorActivate.Evaluate(0);
    }

    internal override void Deactivate()
    {
        base.Deactivate();
        gradient = colorDeactivate;
		graphic.color = colorDeactivate.Evaluate(0);
	}

    protected override void UpdateActiveElement()
    {
        base.UpdateActiveElement();
        graphic.color = gradient.Evaluate(lerpValue);
    }
}
