/*
 * Fades a CanvasGroup's alpha, which covers everything under it, between zero and the alpha it had
 * at Init.
 */
using UnityEngine;
using UnityEngine.UI;

public class UITransitionFadeGroup : UITransitionElementTimed
{
    float alphaNormal;
    float alphaOff;
    CanvasGroup canvasGroup;
    float alphaFrom;
    float alphaTo;

    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        canvasGroup = GetComponent<CanvasGroup>();
        alphaNormal = canvasGroup.alpha;
        alphaOff = 0;
        canvasGroup.alpha = alphaOff;
    }

    internal override void Activate()
    {
		if (CanActivate())
		{
			canvasGroup.alpha = alphaOff;
            alphaFrom = alphaOff;
            alphaTo = alphaNormal;
			base.Activate();
		}
    }

    internal override void Deactivate()
    {
		if( CanDeactivate() )
		{
			base.Deactivate();
			// Deactivation starts from the current alpha rather than the stored on value, so
			// cutting a fade-in off at 0.4 fades down from 0.4 with no jump.
			alphaFrom = canvasGroup.alpha;
			alphaTo = alphaOff;
		}
	}

    protected override void UpdateActiveElement()
    {
        base.UpdateActiveElement();
        canvasGroup.alpha = Mathf.Lerp(alphaFrom, alphaTo, lerpValue);
    }
}
