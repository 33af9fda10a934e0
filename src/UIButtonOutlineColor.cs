/*
 * Button that blends a tint target's colour and an outline's effect colour between normal,
 * roll-over and click states. Pointer enter, exit and up set the from and to colours, reset
 * linearLerpValue to 0 and start LerpValues only if no blend is running; a running blend just
 * picks up the new targets. Pointer down snaps to the click colours. Click plays sfxClick and
 * invokes clickEvents when interactable. Setting the hiding interactable property to false stops
 * blends and snaps to the disabled or normal colour.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class UIButtonOutlineColor : UIButtonSimple, IPointerEnterHandler, IEventSystemHandler, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IPointerClickHandler
{
    /// <summary>
    /// Keeps transitionTime above zero so transitionSpeed, 1 / transitionTime, stays finite; 0.5 s
    /// gives speed 2.
    /// </summary>
    [Range(0.0001f, 2f)]
    public float transitionTime = 1f;

    private float transitionSpeed;

    public Graphic tintTarget;
    public Color rollColor = Color.white;
    public Color clickColor = Color.white;
    public Color disabledColor = Color.gray;

    /// <summary>
    /// Captured in Awake from the tint target; exit and re-enable return to it.
    /// </summary>
    private Color normalColor;
    private Color transitionColor0;
    private Color transitionColor1;
    private Color outlineColorNormal;
    public Color outlineColorRoll;
    public Color outlineColorClick;
    private Color transitionColorOutline0;
    private Color transitionColorOutline1;
    public BetterOutlineGeneric outlineComponent;

    private bool isInitialized;
    private Vector2 scaleFrom;
    private Vector2 scaleTo;
    private float linearLerpValue;
    /// <summary>
    /// Pointer inside as of the last enter or exit; decides roll versus normal after release or
    /// re-enabling.
    /// </summary>
    private bool pointerInGraphicTested;
    /// <summary>
    /// Non-null only while LerpValues runs, so handlers never start a second blend.
    /// </summary>
    private IEnumerator routine;

    private void OnDisable()
    {
        // Disabling stops coroutines, so the handle is cleared to let the next pointer event start
        // a new blend.
        this.routine = null;
    }

    public bool useDisabledColor = true;

    /// <summary>
    /// Declared with new, so callers typed as UIButtonSimple reach the base member and not this
    /// setter.
    /// </summary>
    public new bool interactable
    {
        get
        {
            return this.pInteractable;
        }
        set
        {
            if (!value)
            {
                // Runs Awake first when this is set before Awake, so the normal colours are
                // captured before they are overwritten.
                if (!this.isInitialized)
                {
                    this.Awake();
                }
                this.StopAllCoroutines();
                this.routine = null;
                this.outlineComponent.effectColor = this.outlineColorNormal;
                this.pointerInGraphicTested = false;
                if (this.tintTarget)
                {
                    if (this.useDisabledColor)
                    {
                        this.tintTarget.color = this.disabledColor;
                    }
                    else
                    {
                        this.tintTarget.color = this.normalColor;
                    }
                }
            }
            else if (this.tintTarget)
            {
                // Re-enabling snaps the tint to roll or normal with no blend; the outline colour
                // is left as is.
                if (this.pointerInGraphicTested)
                {
                    this.tintTarget.color = this.rollColor;
                }
                else
                {
                    this.tintTarget.color = this.normalColor;
                }
            }
            this.pInteractable = value;
        }
    }

    private void Awake()
    {
        if (!this.isInitialized)
        {
            this.isInitialized = true;
            if (this.outlineComponent == null)
            {
                this.outlineComponent = base.GetComponent<BetterOutlineGeneric>();
            }
            if (this.outlineComponent == null)
            {
                // With no outline to drive, the component switches itself off.
                base.enabled = false;
            }
            else
            {
                outlineColorNormal = outlineComponent.effectColor;
                this.transitionSpeed = 1f / this.transitionTime;
                this.linearLerpValue = 1f;
                this.pointerInGraphicTested = false;
                if (this.tintTarget)
                {
                    this.normalColor = this.tintTarget.color;
                }
            }
        }
    }

    void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData)
    {
        this.pointerInsideRaw = true;
        // Entering while the left mouse button is held changes only the raw inside flag.
        if (Input.GetMouseButton(0))
        {
            return;
        }
        if (this.interactable)
        {
            // Blends start from the current colours, so an interrupted blend continues from
            // wherever it stopped.
            this.transitionColorOutline0 = this.outlineComponent.effectColor;
            this.transitionColorOutline1 = this.outlineColorRoll;
            this.linearLerpValue = 0f;
            this.pointerInGraphicTested = true;
            if (this.tintTarget)
            {
                this.transitionColor0 = this.tintTarget.color;
                this.transitionColor1 = this.rollColor;
            }
            if (this.routine == null)
            {
                base.StartCoroutine(this.routine = this.LerpValues());
            }
        }
    }

    void IPointerExitHandler.OnPointerExit(PointerEventData eventData)
    {
        this.pointerInsideRaw = false;
        if (this.interactable)
        {
            this.transitionColorOutline0 = this.outlineComponent.effectColor;
            this.transitionColorOutline1 = this.outlineColorNormal;
            this.linearLerpValue = 0f;
            this.pointerInGraphicTested = false;
            if (this.tintTarget)
            {
                this.transitionColor0 = this.tintTarget.color;
                this.transitionColor1 = this.normalColor;
            }
            if (this.routine == null)
            {
                base.StartCoroutine(this.routine = this.LerpValues());
            }
        }
    }

    void IPointerDownHandler.OnPointerDown(PointerEventData eventData)
    {
        if (this.interactable)
        {
            // Setting 1 makes a running LerpValues exit at its next loop check, so it cannot
            // overwrite the click colours.
            this.linearLerpValue = 1f;
            this.outlineComponent.effectColor = this.outlineColorClick;
            if (this.tintTarget)
            {
                this.tintTarget.color = this.clickColor;
            }
        }
    }

   void IPointerUpHandler.OnPointerUp(PointerEventData eventData)
    {
        if (this.interactable)
        {
            this.linearLerpValue = 0f;
            this.transitionColorOutline0 = this.outlineComponent.effectColor;
            if (this.pointerInGraphicTested)
            {
                this.transitionColorOutline1 = this.outlineColorRoll;
                if (this.tintTarget)
                {
                    this.transitionColor0 = this.tintTarget.color;
                    this.transitionColor1 = this.rollColor;
                }
            }
            else
            {
                this.transitionColorOutline1 = this.outlineColorNormal;
                if (this.tintTarget)
                {
                    this.transitionColor0 = this.tintTarget.color;
                    this.transitionColor1 = this.normalColor;
                }
            }
            if (this.routine == null)
            {
                base.StartCoroutine(this.routine = this.LerpValues());
            }
        }
    }

    void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
    {
        if (this.interactable)
        {
            if (!string.IsNullOrEmpty(this.sfxClick))
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(this.sfxClick, 1f, null, 0f, null, null);
            }
            if (this.clickEvents != null)
            {
                this.clickEvents.Invoke();
            }
        }
    }

    private IEnumerator LerpValues()
    {
        while (this.linearLerpValue < 1f)
        {
            // Unscaled time lets the blend run while the game is paused; with transitionTime 1 it
            // takes about one second.
            this.linearLerpValue = Mathf.Clamp01(this.linearLerpValue + Time.unscaledDeltaTime * this.transitionSpeed);
            if (this.tintTarget)
            {
                this.tintTarget.color = Color.Lerp(this.transitionColor0, this.transitionColor1, this.linearLerpValue);
            }
            this.outlineComponent.effectColor = Color.Lerp(this.transitionColorOutline0, this.transitionColorOutline1, this.linearLerpValue);
            yield return null;
        }
        this.routine = null;
        yield break;
    }

    public override bool IsOnScreen()
    {
        // Follows the tint target's active state when one is set, otherwise falls back to
        // interactable.
        return this.tintTarget ? this.tintTarget.isActiveAndEnabled : this.interactable;
    }

    /// <summary>
    /// Backing field for the hiding interactable property; starts true.
    /// </summary>
    private bool pInteractable = true;
}
