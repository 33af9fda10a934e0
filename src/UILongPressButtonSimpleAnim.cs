/*
 * Animates a UI button's scale and tint on hover, press and release, and adds a long-press gesture
 * alongside the inherited click sound and clickEvents. The enter, exit and up handlers only set a
 * from/to scale and colour, reset linearLerpValue to 0 and start LerpValues if it is not already
 * running, so a single coroutine eases toward whatever targets were set last. Pointer down snaps
 * to the pressed look and starts a timer that Update advances. Once the timer reaches
 * LongPressTime, longPressEvents fires, longPressEndEvents runs on release or exit, and the click
 * that follows is ignored.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;

public class UILongPressButtonSimpleAnim : UIButtonSimple, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
	/// <summary>
	/// The lower bound keeps transitionTime above zero, since Awake divides by it to get
	/// transitionSpeed.
	/// </summary>
	[Range(0.0001f, 2f)]
	public float transitionTime = 1f;
	public float OnEnterScale = 1.05f;
	public float OnDownScale = 0.95f;
    public float LongPressTime = 1f;

    public Color rollColor = Color.white;
	public Color clickColor= Color.white;
    public Color disabledColor = Color.gray;

    public bool useDisabledColor = true;

	private float transitionSpeed;
	
	public Graphic tintTarget;
	private Color normalColor;
	private Color transitionColor0;
	private Color transitionColor1;
	
	private Vector3 normalScale;
	public Transform target;

    public Action longPressEvents;
    public Action longPressEndEvents;

    private float pressedDownTime;
    private bool calledLongPress;
    private bool pressedDown;

	private Vector3 scaleFrom;
	private Vector3 scaleTo;
	private float linearLerpValue;
	private bool pointerInGraphic;
	private IEnumerator routine;

	void OnDisable()
	{
		// Deactivating the GameObject stops its coroutines, so the handle is cleared here; a stale
		// non-null value would keep the handlers from starting a new LerpValues.
		routine = null;
	}

	private bool isInitialized;
    private bool pInteractable = true;
    public bool interactable
	{
		get
		{
			return pInteractable;
		}
		set
		{
			if (!isInitialized)
			{
				// The setter can run before Unity calls Awake, so it initialises first to have
				// normalScale and normalColor ready; isInitialized turns the later Awake into a
				// no-op.
				Awake ();
			}
			// Disabling stops all coroutines, snaps back to normalScale and forgets the hover
			// state, so re-enabling afterwards shows normalColor.
			if (value == false)
			{
                StopAllCoroutines();
                routine = null;
                target.localScale = normalScale;
				pointerInGraphic = false;
                if (useDisabledColor && tintTarget)
                {
					tintTarget.color = disabledColor;
                }
			}
			else if (tintTarget)
			{
				if (pointerInGraphic)
				{
					tintTarget.color = rollColor;
				}
				else
				{
					tintTarget.color = normalColor;
				}
			}
			pInteractable = value;
		}
	}
	
	void Awake()
	{
		if (!isInitialized)
		{
			isInitialized = true;
			if (target == null)
			{
				target = transform;
			}
			normalScale = target.localScale;
			// Example: transitionTime 0.25 gives transitionSpeed 4, so a lerp runs from 0 to 1 in
			// about 0.25 s of unscaled time.
			transitionSpeed = 1f / transitionTime;
			linearLerpValue = 1f;
			pointerInGraphic = false;
			if (tintTarget)
			{
				normalColor = tintTarget.color;
			}
		}
	}

    void Update()
    {
        if (pressedDown == true)
        {
            pressedDownTime += Time.deltaTime;

            // calledLongPress makes this fire once per press; OnPointerDown clears it and zeroes
            // the timer.
            if (calledLongPress == false && pressedDownTime >= LongPressTime)
            {
                calledLongPress = true;
                if (longPressEvents != null)
                {
                    longPressEvents();
                }
            }
        }
    }

	void IPointerEnterHandler.OnPointerEnter (PointerEventData eventData)
	{
		pointerInsideRaw = true;

		// Entering with the left mouse button held leaves scale, tint and pointerInGraphic
		// unchanged; only pointerInsideRaw is recorded.
		if (Input.GetMouseButton(0) == false && interactable)
		{
            scaleFrom = target.localScale;
			scaleTo = normalScale * OnEnterScale;
			linearLerpValue = 0f;
			pointerInGraphic = true;
			if (tintTarget)
			{
				transitionColor0 = tintTarget.color;
				transitionColor1 = rollColor;
			}
			if (routine == null)
			{
				StartCoroutine(routine = LerpValues());
			}
		}
	}

	void IPointerExitHandler.OnPointerExit (PointerEventData eventData)
	{
		pointerInsideRaw = false;

        // if we're long pressing shut it down.
        if (pressedDown == true)
        {
            // Leaving ends any press in progress, so the timer stops and, if the long press
            // already fired, its end callback runs here rather than on pointer up.
            pressedDown = false;

            if (calledLongPress == true && longPressEndEvents != null)
            {
                longPressEndEvents();
            }
        }

        if (interactable)
		{
			scaleFrom = target.localScale;
			scaleTo = normalScale;
			linearLerpValue = 0f;
			pointerInGraphic = false;
			if (tintTarget)
			{
				transitionColor0 = tintTarget.color;
				transitionColor1 = normalColor;
			}
			if (routine == null)
			{
				StartCoroutine(routine = LerpValues());
			}
		}
	}

	void IPointerDownHandler.OnPointerDown (PointerEventData eventData)
	{
		if (interactable)
		{
			// Setting linearLerpValue to 1 makes a running LerpValues loop exit on its next check,
			// so it cannot overwrite the pressed scale and clickColor applied here.
			linearLerpValue = 1f;
			target.localScale = normalScale * OnDownScale;
            if (tintTarget)
            {
				tintTarget.color = clickColor;
            }

            pressedDown = true;
            calledLongPress = false;
            pressedDownTime = 0f;
		}
	}

	void IPointerUpHandler.OnPointerUp (PointerEventData eventData)
    {
        if (pressedDown == true)
        {
            pressedDown = false;

            if (calledLongPress == true && longPressEndEvents != null)
            {
                longPressEndEvents();
            }
        }

        if (interactable)
        {
            linearLerpValue = 0f;
            scaleFrom = target.localScale;

            if (pointerInGraphic)
            {
                scaleTo = normalScale * OnEnterScale;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = rollColor;
                }
            }
            else
            {
                scaleTo = normalScale;

                if (tintTarget)
                {
                    transitionColor0 = tintTarget.color;
                    transitionColor1 = normalColor;
                }
            }

            if (routine == null)
            {
                StartCoroutine(routine = LerpValues());
            }
        }
	}

	void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Play Clicked sound on button click 
        if (calledLongPress == false && interactable)
        {
            if (string.IsNullOrEmpty(sfxClick) == false)
            {
                MasterAudio.PlaySound(sfxClick);
            }

            if (clickEvents != null)
            {
                clickEvents();
            }
        }
	}
	
	private IEnumerator LerpValues()
	{
		while (linearLerpValue < 1f)
		{
			// Unscaled time keeps the animation running while Time.timeScale is 0, and Clamp01
			// makes the last step land exactly on scaleTo and transitionColor1.
			linearLerpValue = Mathf.Clamp01(linearLerpValue + Time.unscaledDeltaTime * transitionSpeed);
			target.localScale = Vector3.Lerp(scaleFrom, scaleTo, linearLerpValue);
			if (tintTarget)
			{
				tintTarget.color = Color.Lerp(transitionColor0, transitionColor1, linearLerpValue);
			}
			yield return null;
		}
		routine = null;
	}

	/// <summary>
	/// Resets the button state. Useful for clearing sticky hover highlights/colors after taking actions (ex.- battle menu)
	/// </summary>
	public void ResetState()
	{ 
		target.localScale = normalScale;
		if (tintTarget)
		{
			tintTarget.color = normalColor;
		}
	}

	public override bool IsOnScreen()
	{
		return interactable;
	}
}
