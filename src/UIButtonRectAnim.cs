using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Animates the RectTransform's sizeDelta rather than its scale, so the layout sees the change in
/// size.
/// </summary>
[RequireComponent( typeof( RectTransform ) )]
public class UIButtonRectAnim : UIButtonSimple, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler { // Interface implementation necessary to able to detect pointer events within the UI elements
	
	/// <summary>
	/// Must stay above zero because Awake divides by it.
	/// </summary>
	[Range( 0.0001f, 2f )]
	public float transitionTime = 1.0f;										// The amout of time for the transition to happen (0.0001 - 2.0f).
	
    public Vector2 rectScaleEnter = Vector2.one;								// Scale of the element when hovering
    public Vector2 rectScaleClick = Vector2.one;								// Scale of the element when clicked

    [Space( 2f )]
		
	public Color rollColor = Color.white;								// The color to fade to when entering the element
	public Color clickColor = Color.white;								// The color to fade to when clicking the element
    public Color disabledColor = Color.gray;
    public bool useDisabledColor = true;

	private float transitionSpeed;										// The speed of the color transition
	private Vector2 rectScaleNormal;									// Scale of the element on the normal state

    public Graphic tintTarget;													// What gameObject to tint
	private Color normalColor;											// Tint of the element on the normal state
	
	private Color transitionColor0;										// End/start of current color transition
	private Color transitionColor1;										// Start/end of current color transition
	
	public RectTransform target;											// What gameObject that'll be animated
	
	
	
	private Vector2 scaleFrom;											// Current target scale's start value
	private Vector2 scaleTo;												// Current target scale's end value
	private float linearLerpValue;										// Current linear lerp value
	private bool pointerInGraphicTested = false;

	private bool pInteractable = true;
	/// <summary>
	/// Disabling stops any running animation, snaps back to the size recorded in Awake and forgets
	/// the hover state. Re-enabling picks the roll or normal colour from the last known hover
	/// state.
	/// </summary>
	public bool interactable {
		get {
			return pInteractable;
		}set{
			if (!value){
				StopAllCoroutines ();
				routine = null;
				target.sizeDelta = rectScaleNormal;
				pointerInGraphicTested = false;
				
				if (useDisabledColor && tintTarget ){
					tintTarget.color = disabledColor;
				}
			}else if (tintTarget ){
				if (pointerInGraphicTested){
					tintTarget.color = rollColor;
				}else{
					tintTarget.color = normalColor;
				}
			}
			
			pInteractable = value;
		}
	}
	
	/// <summary>
	/// Captures the resting size and colour. Size and colour changes made before this runs become
	/// the "normal" values.
	/// </summary>
	void Awake() {
		
		if( target == null ){
			target = transform as RectTransform;
		}
		
		rectScaleNormal = target.sizeDelta;
		
		// Example: transitionTime 0.5 gives a speed of 2, so a transition finishes after about 0.5
		// s.
		transitionSpeed = 1f / transitionTime;
		
		linearLerpValue = 1.0f;
		
		pointerInGraphicTested = false;
		
		if (tintTarget){
			normalColor = tintTarget.color;
		}
	}

    /// <summary>
    /// What to do when the pointer/finger is interacting with the assigned graphic
    /// </summary>
	void IPointerEnterHandler.OnPointerEnter( PointerEventData eventData ){

        pointerInsideRaw = true;

        // A hover that starts while the left button is held down (a drag coming in from elsewhere)
        // is not animated, but the raw flag is still set.
        if (!Input.GetMouseButton(0))
            Hover(true);
	}
	
	/// <summary>
	/// What to do when the pointer/finger leaves the assigned graphic
	/// </summary>
	void IPointerExitHandler.OnPointerExit( PointerEventData eventData ){
        
        pointerInsideRaw = false;

        Hover(false);
		
	}
	
	/// <summary>
	/// What to do when the pointer/finger presses down on the asigned graphic
	/// </summary>
	void IPointerDownHandler.OnPointerDown( PointerEventData eventData ){
        if (interactable)
        {
            // Setting the lerp value to 1 makes a running LerpValues exit on its next step, so it
            // cannot overwrite the press size and colour set below.
            linearLerpValue = 1.0f;
            target.sizeDelta = rectScaleClick;

            if (tintTarget)
            {
                tintTarget.color = clickColor;
            }
        }
	}
	
	/// <summary>
	/// What to do when the pointer/finger releases the asigned graphic
	/// </summary>
	void IPointerUpHandler.OnPointerUp( PointerEventData eventData ){
        if (interactable)
        {
            // The release animation starts from whatever size the press left behind. It goes back
            // to the hover size if still hovered, otherwise to the normal size.
            linearLerpValue = 0.0f;
            scaleFrom = target.sizeDelta;

            if (pointerInGraphicTested)
            {
                scaleTo = rectScaleEnter;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = rollColor;
                }
            }
            else
            {
                scaleTo = rectScaleNormal;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = normalColor;
                }
            }

            // Only starts a new loop when none is recorded as running. Otherwise the new from/to
            // values are picked up by the loop already running.
            if (routine == null)
            {
                routine = LerpValues();
                StartCoroutine(routine);
            }
        }
	}

    /// <summary>
    /// Detect clicks
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (interactable && clickEvents != null)
        {
            clickEvents();
        }
    }
	
	IEnumerator routine;

	void OnDisable(){
		routine = null;
	}
	
	/// <summary>
	/// Manually lerps the color and position of the assigned gameObject
	/// </summary>
	IEnumerator LerpValues(){
		// Uses unscaled time, so transitions still play when Time.timeScale is 0, for example in a
		// paused menu.
		while ( linearLerpValue < 1f ) {
			// Increase lerp variable
			linearLerpValue = Mathf.Clamp01( linearLerpValue + Time.unscaledDeltaTime * transitionSpeed );
			
			// Acutally lerping the various properties
			
			target.sizeDelta = Vector2.Lerp( scaleFrom, scaleTo, linearLerpValue );

			 if (tintTarget){

				tintTarget.color = Color.Lerp( transitionColor0, transitionColor1, linearLerpValue );
			}
			
			yield return null;
		}

		routine = null;
	}


	/// <summary>
	/// With a tint target, visibility follows that graphic. Without one, it falls back to the
	/// interactable flag.
	/// </summary>
	public override bool IsOnScreen(){
		if (tintTarget){
			return tintTarget.isActiveAndEnabled;
		}else{
			return interactable;
		}
	}
	


    /// <summary>
    /// Both directions restart the lerp at 0 from the current size and colour. A hover that changes
    /// mid-transition therefore continues smoothly instead of jumping.
    /// </summary>
    public override void Hover(bool hovering)
    {
        if (hovering)
        {
            if (interactable)
            {
                scaleFrom = target.sizeDelta;
                scaleTo = rectScaleEnter;
                linearLerpValue = 0;

                pointerInGraphicTested = true;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = rollColor;
                }

                if (routine == null)
                {
                    routine = LerpValues();
                    StartCoroutine(routine);
                }
            }
        }
        else
        {
            if (interactable)
            {
                scaleFrom = target.sizeDelta;
                scaleTo = rectScaleNormal;
                linearLerpValue = 0;

                pointerInGraphicTested = false;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = normalColor;
                }

                if (routine == null)
                {
                    routine = LerpValues();
                    StartCoroutine(routine);
                }
            }
        }
    }
}
