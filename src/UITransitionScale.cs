using UnityEngine;

/// <summary>
/// UITransitionScale
///
/// Purpose: Class for scaling transition GUI elements.
/// </summary>

public class UITransitionScale : UITransitionElementTimed
{
	public Vector3 activateScale;	//Vector of scale for transitioning in
	public Vector3 deactivateScale;	//Vector of scale for transitioning out
	Vector3 normalScale;	//GUI element scale at rest
    Vector3 scaleFrom;
    Vector3 scaleTo;    //Current transition direction indicator/anchor

    internal override void Init( UITransition parent)
    {
        base.Init( parent ); 
		normalScale = transform.localScale;
	}

	internal override void Activate()
	{
		if( CanActivate() )
		{
			base.Activate();
			scaleFrom = activateScale;
            scaleTo = normalScale;
			transform.localScale = scaleFrom;
		}
	}

	internal override void Deactivate()
	{
		if( CanDeactivate() )
		{
			base.Deactivate();
			scaleFrom = transform.localScale;
			scaleTo = deactivateScale;
		}
	}

	protected override void UpdateActiveElement()
	{
		base.UpdateActiveElement();
		Vector3 delta = scaleTo - scaleFrom;
		transform.localScale = scaleFrom + ( delta * lerpValue );
	}
}
