using System;
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

/// <summary>
/// Button that scales its transform and tints a graphic on hover and press.
/// </summary>
public class UIButtonSimpleAnim : UIButtonSimple, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler { // Interface implementation necessary to able to detect pointer events within the UI elements

    [Range(0.0001f, 2f)]
    public float transitionTime = 1.0f;                                        // The amout of time for the transition to happen (0.0001 - 2.0f).

    /// <summary>
    /// Both factors multiply the scale captured in Awake. Example: a resting scale of 1 gives 1.05
    /// on hover and 0.95 on press.
    /// </summary>
    public float OnEnterScale = 1.05f;
    public float OnDownScale = 0.95f;

    [Space(2f)]

    public Color rollColor = Color.white;                                // The color to fade to when entering the element
    public Color clickColor = Color.white;                                // The color to fade to when clicking the element
    public Color disabledColor = Color.gray;
    public bool useDisabledColor = true;

    private float transitionSpeed;                                        // The speed of the color transition

    public Graphic tintTarget;                                                    // What gameObject to tint
    private Color normalColor;                                            // Tint of the element on the normal state
    private Vector3 normalScale;

    private Color transitionColor0;                                        // End/start of current color transition
    private Color transitionColor1;                                        // Start/end of current color transition

    public Transform target;                                                // What gameObject that'll be animated



    private Vector3 scaleFrom;                                            // Current target scale's start value
    private Vector3 scaleTo;                                                // Current target scale's end value
    private float linearLerpValue;                                        // Current linear lerp value

    private bool pInteractable = true;

    private Image localImage;

    public bool interactable
    {
        get
        {
            return pInteractable;
        }
        set
        {
            // The setter can be called before Unity has run Awake. Initialising here first keeps
            // normalScale and normalColor from being zero.
            if (!isInitialized)
            {
                Awake();
            }

            // Disabling snaps to the resting scale, stops running transitions and clears the hover
            // state.
            if (!value)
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

    public bool pointerInGraphic { get; protected set; }

    private bool isInitialized;


    void Awake()
    {
        // Guarded so that the call from the interactable setter and Unity's own call initialise
        // only once.
        if (isInitialized == false)
        {
            isInitialized = true;

            if (target == null)
            {
                target = transform;
            }

            normalScale = target.localScale;

            // Example: transitionTime 0.25 gives a speed of 4, so a transition takes about 0.25 s.
            transitionSpeed = 1f / transitionTime;

            linearLerpValue = 1.0f;

            pointerInGraphic = false;

            if (tintTarget)
            {
                normalColor = tintTarget.color;
            }

            localImage = GetComponent<Image>();
        }
    }


    // This is so that object booted up from pool use the appropriate color
    void OnEnable()
    {
        routine = null;
        if (tintTarget != null)
        {
            tintTarget.color = normalColor;
        }
    }

    /// <summary>
    /// What to do when the pointer/finger is interacting with the assigned graphic
    /// </summary>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        pointerInsideRaw = true;

        // A hover that starts while the left button is held down is ignored, so a drag passing
        // over the button does not highlight it.
        if (!Input.GetMouseButton(0) && interactable)
        {
            scaleFrom = target.localScale;
            scaleTo = normalScale * OnEnterScale;

            linearLerpValue = 0.0f;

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

            // Call our custom pointer enter event
            if (enterEvents != null)
            {
                enterEvents();
            }
        }
    }

    /// <summary>
    /// What to do when the pointer/finger leaves the assigned graphic
    /// </summary>
    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        pointerInsideRaw = false;

        if (interactable)
        {
            scaleFrom = target.localScale;
            scaleTo = normalScale;

            linearLerpValue = 0.0f;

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

            // Call our custom pointer exit event
            if (exitEvents != null)
            {
                exitEvents();
            }
        }
    }


    /// <summary>
    /// Specialized update that ignores check for mouse down. Use for carried items
    /// </summary>
    public void ManualPointerEnter()
    {
        if (interactable)
        {
            scaleFrom = target.localScale;
            scaleTo = normalScale * OnEnterScale;

            linearLerpValue = 0.0f;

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

            // Call our custom pointer enter event
            if (enterEvents != null)
            {
                enterEvents();
            }
        }
    }


    public void ManualPointerExit()
    {
        if (interactable)
        {
            scaleFrom = target.localScale;
            scaleTo = normalScale;

            linearLerpValue = 0.0f;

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

            // Call our custom pointer exit event
            if (exitEvents != null)
            {
                exitEvents();
            }
        }
    }




    /// <summary>
    /// What to do when the pointer/finger presses down on the asigned graphic
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            // Ending a running lerp lets the press scale stay in place until release.
            linearLerpValue = 1.0f;
            target.localScale = normalScale * OnDownScale;

            if (tintTarget)
            {
                tintTarget.color = clickColor;
            }
        }
    }

    /// <summary>
    /// What to do when the pointer/finger releases the asigned graphic
    /// </summary>
    void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (interactable)
        {
            linearLerpValue = 0.0f;
            scaleFrom = target.localScale;

            // Returns to the hover scale and colour if the pointer is still over the button,
            // otherwise to the resting ones.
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

    /// <summary>
    /// Detect clicks
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Order: the sound plays, then clickEvents are raised, then the ButtonClicked override
        // runs.
        if (interactable)
        {
            if (string.IsNullOrEmpty(sfxClick) == false)
                MasterAudio.PlaySound(sfxClick);

            if (clickEvents != null)
            {
                clickEvents();
            }

            ButtonClicked();
        }
    }

    protected virtual void ButtonClicked()
    {

    }

    /// <summary>
    /// Manually lerps the color and position of the assigned gameObject
    /// </summary>
    IEnumerator routine;
    IEnumerator LerpValues()
    {
        // Runs on unscaled time, so it also works while the game is paused.
        while (linearLerpValue < 1f)
        {
            // Increase lerp variable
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
    /// Replaces the resting colour. It is applied at once only while the pointer is not over the
    /// button, otherwise it applies on exit.
    /// </summary>
    public void SetBaseColor(Color newColor)
    {
        normalColor = newColor;

        if (pointerInGraphic == false && tintTarget)
        {
            tintTarget.color = normalColor;
        }
    }

    /// <summary>
    /// An Image on the same object decides visibility. Without one, the button must be interactable
    /// and its target active in the hierarchy.
    /// </summary>
    public override bool IsOnScreen()
    {
        if (localImage)
        {
            return (localImage.isActiveAndEnabled);
        }
        else
            return interactable && target.gameObject.activeInHierarchy;
    }

}
