/*
 * Single-Image button that signals pointer state by swapping both tint and sprite. Awake caches
 * the Image's starting color and sprite as the normal look, and exit, release away from the button
 * and re-enable return to it. Pointer enter and exit go through Hover, which also fires
 * enterEvents and exitEvents; press applies the click look and release picks roll or normal from
 * pointerInGraphic. A click plays sfxClick through MasterAudio, then runs clickEvents, then the
 * ButtonClicked hook that subclasses override.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Rich button class detecting when a pointer enters or exits a specific assigned area
/// </summary>
public class UIButtonSimpleTintSwap : UIButtonSimple, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler { // Interface implementation necessary to able to detect pointer events within the UI elements


    public Color rollColor = Color.white;                               // The color to fade to when entering the element
    public Color clickColor = Color.white;                              // The color to fade to when clicking the element
    public Color disabledColor = Color.gray;
    /// <summary>
    /// When false, disabling leaves the current color and sprite as they are.
    /// </summary>
    public bool useDisabledColor = true;


    public Image target;                                                     // What gameObject to tint
    /// <summary>
    /// Each is optional: an empty rollSprite or disabledSprite falls back to normalSprite in the
    /// interactable setter, while an empty clickedSprite leaves the current sprite during a press.
    /// </summary>
    public Sprite clickedSprite;
    public Sprite rollSprite;
    public Sprite disabledSprite;

    private Sprite normalSprite;
    private Color normalColor;                                          // Tint of the element on the normal state

    private bool pInteractable = true;
    public virtual bool interactable
    {
        get
        {
            return pInteractable;
        }
        set
        {
            // The setter can run before Unity calls Awake; initializing here makes normalColor and
            // normalSprite hold the Image's starting look instead of default values.
            if (!isInitialized)
            {
                Awake();
            }

            if (!value)
            {
                StopAllCoroutines();
                pointerInGraphic = false;

                if (useDisabledColor && target)
                {
                    target.color = disabledColor;

                    // Without a disabledSprite the normal sprite is restored so a roll or click
                    // sprite doesn't stay on a disabled button.
                    if( disabledSprite )
                    {
                        target.sprite = disabledSprite;
                    }
                    else
                    {
                        target.sprite = normalSprite;
                    }
                }
            }
            else if (target)
            {
                // Disabling clears pointerInGraphic, so right after a plain disable this roll
                // branch isn't taken; it applies when the button is hovered as true is set.
                if (pointerInGraphic)
                {
                    target.color = rollColor;

                    if( rollSprite )
                    {
                        target.sprite = rollSprite;
                    }
                    else
                    {
                        target.sprite = normalSprite;
                    }
                }
                else
                {
                    target.color = normalColor;
                    target.sprite = normalSprite;
                }
            }

            pInteractable = value;
        }
    }

    public bool pointerInGraphic { get; protected set; }

    private bool isInitialized;


    /// <summary>
    /// isInitialized makes this run once, whether the interactable setter or Unity calls it first.
    /// </summary>
    void Awake()
    {
        if (isInitialized == false)
        {
            isInitialized = true;

            if (target == null)
            {
                target = GetComponent<Image>();
            }

            if (target == null)
            {
                Debug.LogError("You need to define a target, or place component on a gameobject with an image");
                // isInitialized is already true, so the Image is not looked up again later.
                enabled = false;

                return;
            }

            pointerInGraphic = false;

            normalColor = target.color;

            normalSprite = target.sprite;
        }
    }
        

    // This is so that object booted up from pool use the appropriate color
    void OnEnable()
    {
        if (target != null)
        {
            target.color = normalColor;
            target.sprite = normalSprite;
        }
    }

    /// <summary>
    /// What to do when the pointer/finger is interacting with the assigned graphic
    /// </summary>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        pointerInsideRaw = true;

        // Entering with the left mouse button held records pointerInsideRaw but skips the hover
        // look, so dragging onto the button doesn't highlight it.
        if (!Input.GetMouseButton(0) && interactable)
        {
            Hover(true);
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
            Hover(false);
        }
    }
        

    /// <summary>
    /// What to do when the pointer/finger presses down on the asigned graphic
    /// </summary>
    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (interactable)
        {
            target.color = clickColor;

            if (clickedSprite)
            {
                target.sprite = clickedSprite;
            }

            if (target)
            {
                target.color = clickColor;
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
            // pointerInGraphic reflects the last Hover call, so releasing over the button returns
            // to the roll look and releasing elsewhere to the normal look; with no rollSprite the
            // sprite from the press stays.
            if (pointerInGraphic)
            {
                if (target)
                {
                    target.color = rollColor;
                }

                if( rollSprite )
                {
                    target.sprite = rollSprite;
                }
            }
            else
            {
                if (target)
                {
                    target.color = normalColor;
                }

                target.sprite = normalSprite;
            }

        }
    }

    /// <summary>
    /// Detect clicks
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        // Order is sound, then clickEvents, then ButtonClicked, so a subclass override runs after
        // external listeners.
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

    public void SetBaseColor(Color newColor)
    {
        normalColor = newColor;

        // While hovered the new color waits for the next un-hover or release; while disabled and
        // not hovered it replaces the disabled tint at once.
        if (pointerInGraphic == false && target)
        {
            target.color = normalColor;
        }
    }

    public void SetBaseSprite(Sprite sprite)
    {
        // Applies immediately whatever the hover or interactable state, and becomes the sprite
        // every later reset returns to.
        if (target != null)
        {
            normalSprite = sprite;
            target.sprite = sprite;
        }
    }

    public Sprite GetBaseSprite()
    {
        return normalSprite;
    }

    public override bool IsOnScreen()
    {
        // Uses activeSelf, so a button under an inactive parent still counts as on screen when its
        // Image is enabled.
        return target != null && target.enabled && target.gameObject.activeSelf && interactable;
    }

    /// <summary>
    /// With raycastTarget off the Image is skipped by the GraphicRaycaster, so this button gets no
    /// pointer events until EnableRaycast.
    /// </summary>
    public void SetToNoRaycast()
    {
        if (target)
        {
            target.raycastTarget = false;
        }
    }

    public void EnableRaycast()
    {
        if (target)
        {
            target.raycastTarget = true;
        }
    }


    /// <summary>
    /// Does not check interactable itself; the pointer handlers check it before calling, and a
    /// direct call while disabled replaces the disabled look.
    /// </summary>
    public override void Hover(bool hovering)
    {
        if (hovering)
        {
            pointerInGraphic = true;

            target.color = rollColor;

            if( rollSprite )
            { 
                target.sprite = rollSprite;
            }

            if( enterEvents != null)
            {
                enterEvents();
            }
        }
        else
        {
            pointerInGraphic = false;

            target.color = normalColor;
            target.sprite = normalSprite;

            if (exitEvents != null)
            {
                exitEvents();
            }
        }

    }



}
