/*
 * Slides a RectTransform's anchoredPosition between its placed position and an offset position as
 * the timed transition runs. Init records the on position and both off positions, then parks the
 * element at the off spot. Activate and Deactivate choose the start and end points, and
 * UpdateActiveElement interpolates between them by the base class's lerpValue. In the editor,
 * gizmos preview the on and off rectangles for UI objects, or their bounds otherwise.
 */
using UnityEngine;

public class UITransitionTween : UITransitionElementTimed {
	/// <summary>
	/// Added to the placed anchoredPosition to get the off position, which is used on activate and
	/// on deactivate unless useDeactivateOffset is set.
	/// </summary>
	public Vector2 offOffset = Vector3.zero;
    public bool useDeactivateOffset = false;
    public Vector2 deactivateOffset = Vector3.zero;

    private Vector2 anchorPositionOn;   //Where object should be when activated
	private Vector2 anchorPositionOff;  //Where object should be transitioned to Activate / from Deactivate
    private Vector2 anchorPositionOffDeactivate;  //Where object should be transitioned to on Deactivate when using the deactivate offset
    private Vector2 positionFrom;
	private Vector2 positionTo;
	private RectTransform transformRect;




	//Visualize on/off offsets in the editor
	void OnDrawGizmos () {
		// Skipped while playing, because Init has already moved the element to its off position
		// and the preview would be offset twice.
		if (Application.isPlaying)
			return;

		var rectTrans = transform as RectTransform;

		if (rectTrans)	//Assume UI
		{
		    var originalPosition = transform.position;	//Works either way
            var cornersOn = new Vector3[4];
		    rectTrans.GetWorldCorners(cornersOn);

        	// Temporarily shifts the rect to read its off corners; the shift is undone below, and
        	// the two moves must stay paired or the element is left displaced.
        	rectTrans.anchoredPosition += offOffset;

		    var cornersOff = new Vector3[4];
            rectTrans.GetWorldCorners(cornersOff);

            Gizmos.color = Color.white;
            Gizmos.DrawLine(originalPosition, transform.position);
            
            rectTrans.anchoredPosition -= offOffset;
            DrawGizmoRect(cornersOn, Color.green);
            DrawGizmoRect(cornersOff, Color.red);


            // Only the deactivate path line is drawn, not a rectangle for it.
            if (useDeactivateOffset)
            {
                Gizmos.color = Color.red;
                var deactivateOrigPostion = transform.position;
                rectTrans.anchoredPosition += this.deactivateOffset;
  
                Gizmos.DrawLine(deactivateOrigPostion, transform.position);
                rectTrans.anchoredPosition -= deactivateOffset;
            }
        }
		else
		{
		    Utilities.DrawAABB(GetObjectBounds(), Color.green);
		    var originalPosition = transform.position;
		    // For non-UI objects, offOffset is applied to localPosition in x and y, then undone
		    // after the red bounds and the line are drawn.
		    transform.localPosition += new Vector3(this.offOffset.x, this.offOffset.y, 0);
		    Utilities.DrawAABB(GetObjectBounds(), Color.red);

		    Gizmos.color = Color.white;
		    Gizmos.DrawLine(originalPosition, transform.position);
		    transform.localPosition -= new Vector3(this.offOffset.x, this.offOffset.y, 0);
        }
	}

	
	/// <summary>
	    /// find Renderer or Collider to get bounds or
	    /// Create a bounds centered around position with default size
	    /// </summary>
	    /// <returns>Bounds</returns>
        private Bounds GetObjectBounds()
        {
            var r = GetComponentInChildren<Renderer>();
            if (r)
            {
                return r.bounds;
            }
            
            var c = GetComponentInChildren<Collider>();
            if (c)
            {
                return c.bounds;
            }

            return new Bounds
            {
                center = transform.position,
                size = Vector3.one
            };
        }	
	
	void DrawGizmoRect(Vector3[] corners, Color color)
	{
		Gizmos.color = color;
		// The four corners come from GetWorldCorners in order around the rect, so four lines close
		// the outline.
		Gizmos.DrawLine(corners[0], corners[1]);
		Gizmos.DrawLine(corners[1], corners[2]);
		Gizmos.DrawLine(corners[2], corners[3]);
		Gizmos.DrawLine(corners[3], corners[0]);
	}
	
	internal override void Init(UITransition parent)
	{
		transformRect = transform as RectTransform;

		// The position saved in the layout is the on position, and both off positions are offsets
		// from it. Example: placed at (0, 0) with offOffset (0, -500), the off position is (0,
		// -500).
		anchorPositionOn = transformRect.anchoredPosition;
        anchorPositionOff = transformRect.anchoredPosition + offOffset;
        anchorPositionOffDeactivate = transformRect.anchoredPosition + deactivateOffset;
        // Parks the element at its off position so it begins where the activate slide starts.
        transformRect.anchoredPosition = anchorPositionOff;
	}
	
	
	
	internal override void Activate()
	{
	    // Inactive objects and refused activations leave the element where it is. Otherwise the
	    // slide runs from the off position to the on position, snapping to the start first.
	    if (gameObject.activeInHierarchy && this.CanActivate()) {
	        base.Activate();

	        positionFrom = anchorPositionOff;
	        positionTo = anchorPositionOn;
	        transformRect.anchoredPosition = positionFrom;
	    }
	}

    internal override void Deactivate()
    {
        // Deactivation slides from the on position to either the regular off position or the
        // separate deactivate position.
        if (!this.CanDeactivate()) {
            return;
        }

        base.Deactivate();
        {
            positionFrom = anchorPositionOn;
            if (!useDeactivateOffset)
            {
                positionTo = anchorPositionOff;
            }
            else
            {
                positionTo = anchorPositionOffDeactivate;
            }

            // Snaps to the on position first, so a deactivate that interrupts an activate restarts
            // from the on spot rather than mid-slide.
            transformRect.anchoredPosition = positionFrom;
        }
    }

	
	
	protected override void UpdateActiveElement () {
		base.UpdateActiveElement();
		// Linear interpolation: with from (0, -500), to (0, 0) and lerpValue 0.25, the element
		// sits at (0, -375).
		var dir = positionTo - positionFrom;
		transformRect.anchoredPosition = positionFrom + dir * lerpValue;
	}
	
	
}
