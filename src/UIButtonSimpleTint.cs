using UnityEngine;
using UnityEngine.EventSystems;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Rich button class detecting when a pointer enters or exits a specific assigned area
/// </summary>
public class UIButtonSimpleTint : UIButtonSimple, IPointerEnterHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler { // Interface implementation necessary to able to detect pointer events within the UI elements

    public Color rollColor = Color.white;                               // The color to fade to when entering the element
    public Color clickColor = Color.white;                              // The color to fade to when clicking the element
    public Color disabledColor = Color.gray;
    public bool useDisabledColor = true;


    public Graphic[] tintTargets;                                       // What gameObjects to tint
    private Color[] normalColors;                                        // Tint of the element on the normal state
  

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
                Awake();
            }

            // Disabling restores each graphic's own resting colour. disabledColor and
            // useDisabledColor are not read anywhere in this class.
            if (!value)
            {
                StopAllCoroutines();
                pointerInGraphic = false;

                for( int a = 0; a < tintTargets.Length; a++ )
                { 
                    tintTargets[a].color = normalColors[a];
                }
            }
            else
            {
                for (int a = 0; a < tintTargets.Length; a++)
                {
                    if (pointerInGraphic)
                    {
                        tintTargets[a].color = rollColor;
                    }
                    else
                    {
                        tintTargets[a].color = normalColors[a];
                    }
                }
            }

            pInteractable = value;
        }
    }

    public bool pointerInGraphic { get; protected set; }

    private bool isInitialized;


    void Awake()
    {
        if (isInitialized == false)
        {
            isInitialized = true;

            pointerInGraphic = false;

            // Resting colours are captured per target. Targets added or removed after this point
            // leave the two arrays out of step.
            normalColors = new Color[tintTargets.Length];
            for (int a = 0; a < normalColors.Length; a++)
            {
                normalColors[a] = tintTargets[a].color;
            }
        }
    }

    // This is so that object booted up from pool use the appropriate color
    void OnEnable()
    {
        // The length check skips the reset when the target list no longer matches the saved
        // colours, which would otherwise index past the end.
        if (normalColors != null && normalColors.Length == tintTargets.Length )
        {
            for (int a = 0; a < tintTargets.Length; a++)
            {
                tintTargets[a].color = normalColors[a];
            }
        }
    }

    /// <summary>
    /// What to do when the pointer/finger is interacting with the assigned graphic
    /// </summary>
    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        pointerInsideRaw = true;

        // Entering while the left button is held down leaves the tint unchanged. No enter event is
        // raised in either case.
        if (!Input.GetMouseButton(0) && interactable)
        {
            pointerInGraphic = true;

            for (int a = 0; a < tintTargets.Length; a++)
            {
                tintTargets[a].color = rollColor;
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
            pointerInGraphic = false;

            for (int a = 0; a < tintTargets.Length; a++)
            {
                tintTargets[a].color = normalColors[a];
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
            for (int a = 0; a < tintTargets.Length; a++)
            {
                tintTargets[a].color = clickColor;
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
            if (pointerInGraphic)
            {
                for (int a = 0; a < tintTargets.Length; a++)
                {
                    tintTargets[a].color = rollColor;
                }
            }
            else
            {
                for (int a = 0; a < tintTargets.Length; a++)
                {
                    tintTargets[a].color = normalColors[a];
                }
            }
        }
    }

    /// <summary>
    /// Detect clicks
    /// </summary>
    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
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

    public override bool IsOnScreen()
    {
        // Visible if any target is active and enabled. With no targets, visibility falls back to
        // the interactable flag.
        if (tintTargets != null && tintTargets.Length > 0)
        {
            for( int a = 0; a < tintTargets.Length; a++ )
            {
                if (tintTargets[a].isActiveAndEnabled )
                {
                    return true;
                }
            }

            return false;
        }
        else
            return interactable;
    }

}
