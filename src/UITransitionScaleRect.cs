using UnityEngine;
using UnityEngine.UI;

public class UITransitionScaleRect : UITransitionElementTimed
{
    RectTransform rectTransform;
    public Vector2 activateScale;  //Vector of size delta for transitioning in
    public Vector2 deactivateScale;    //Vector size delta for transitioning out
    Vector2 normalScale;    //GUI element size delta at rest
    Vector2 scaleFrom;  //Starting and ending sizedeltas dynamically chosen for each transition
    Vector2 scaleTo;    //Starting and ending sizedeltas dynamically chosen for each transition

    internal override void Init(UITransition parent)
    {
        base.Init(parent);
        rectTransform = transform as RectTransform;
        normalScale = rectTransform.sizeDelta;
    }

    internal override void Activate()
    {
        if (CanActivate())
        {
            base.Activate();
            scaleFrom = activateScale;
            scaleTo = normalScale;
            rectTransform.sizeDelta = scaleFrom;
        }
    }

    internal override void Deactivate()
    {
        if (CanDeactivate())
        {
            base.Deactivate();
            scaleFrom = rectTransform.sizeDelta;
            scaleTo = deactivateScale;
        }
    }

    protected override void UpdateActiveElement()
    {
        base.UpdateActiveElement();
        Vector2 delta = scaleTo - scaleFrom;
        rectTransform.sizeDelta = scaleFrom + (delta * lerpValue);
    }
}
