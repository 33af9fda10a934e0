/*
 * Shows one gem in a UI slot: its sprite, its effect text and a quantity counter. SetAppearance
 * writes a single description for a given gem mode, while SetAppearance2 writes the offensive and
 * defensive descriptions side by side. Both take text and values from GemEffectsController and
 * replace '#' with the value. Click notifies the onGemClicked listener and starts a pulse on the
 * quantity text, which Update plays out as growth to twice the size and back.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIGem : MonoBehaviour
{
    public delegate void GemClicked(UIGem gem);

    public Image background;
    public Image img;
    public GemInfo gemInfo;
    public Text quantityText;
    public Text effectText;
    public Text effectText2;
    public Color colBackgroundSelected;
    public Color colBackgroundPassive;
    public Color colTextSelected;
    public Color colTextPassive;

    public RectTransform durabilityOverlay;
    public Image maskImage;
    float lerpTimer;
    Color colLerpBGFrom;
    Color colLerpBGTo;
    Color colLerpTextFrom;
    Color colLerpTextTo;
    Vector3 lerpSclFrom;
    Vector3 lerpSclTo;
    float lerpSclTimer;
    bool isLerpingScl;
    float lerpInterval = 0.15f;
    /// <summary>
    /// Length in seconds of each half of the quantity pulse.
    /// </summary>
    float lerpSclInterval = 0.5f;


    /// <summary>
    /// Captured in Awake only when quantityText is assigned. The pulse starts from and returns to
    /// this scale.
    /// </summary>
    Vector3 originalScl;

    /// <summary>
    /// While this is null, Click does nothing, not even the pulse.
    /// </summary>
    internal GemClicked onGemClicked;

    public void SetAppearance(GemInfo a_gemInfo, Gem.GemMode context = Gem.GemMode.Inactive)
    {
        this.gameObject.SetActive(true);
        this.img.gameObject.SetActive(true);
        this.img.sprite = GemSpriteController.instance.GetSpriteFor(a_gemInfo);
        this.gemInfo = a_gemInfo;

        RefreshDescription(context);
    }

    public void SetAppearance2(GemInfo a_gemInfo)
    {
        this.gameObject.SetActive(true);
        this.img.gameObject.SetActive(true);
        this.img.sprite = GemSpriteController.instance.GetSpriteFor(a_gemInfo);
        this.gemInfo = a_gemInfo;

        RefreshDescriptions();
    }

    /// <summary>
    /// Resets colour and size to Unknown before hiding the slot.
    /// </summary>
    public void DisableGem()
    {
        this.img.gameObject.SetActive(false);
        this.gemInfo.gemColour = Gem.GemColour.Unknown;
        this.gemInfo.gemSize = Gem.GemSize.Unknown;
        this.gameObject.SetActive(false);
    }

    /// <summary>
    /// The second text is only written when desc2 is non-empty and effectText2 exists.
    /// RefreshDescription passes an empty string, so any earlier second text stays as it was.
    /// </summary>
    public void SetDescription(string desc, string desc2 = "")
    {
        this.effectText.text = desc;
        if (!string.IsNullOrEmpty(desc2) && this.effectText2)
        {
            this.effectText2.text = desc2;
        }
    }

    public void RefreshDescription(Gem.GemMode context)
    {
        string effectStr = GemEffectsController.instance.GetEffectDescription(this.gemInfo.gemColour, context);
        float effectVal = GemEffectsController.instance.GetEffectVal(this.gemInfo.gemColour, this.gemInfo.gemSize, context);

        // The value's default float formatting is inserted in place of every '#'; for example, 2.5
        // prints as 2.5.
        effectStr = effectStr.Replace("#", effectVal.ToString());

        SetDescription(effectStr, "");
    }

    public void RefreshDescriptions()
    {
        string effectStrOff = GemEffectsController.instance.GetEffectDescription(this.gemInfo.gemColour, Gem.GemMode.Offensive);
        float effectValOff = GemEffectsController.instance.GetEffectVal(this.gemInfo.gemColour, this.gemInfo.gemSize, Gem.GemMode.Offensive);
        effectStrOff = effectStrOff.Replace("#", effectValOff.ToString());

        string effectStrDef = GemEffectsController.instance.GetEffectDescription(this.gemInfo.gemColour, Gem.GemMode.Defensive);
        float effectValDef = GemEffectsController.instance.GetEffectVal(this.gemInfo.gemColour, this.gemInfo.gemSize, Gem.GemMode.Defensive);
        effectStrDef = effectStrDef.Replace("#", effectValDef.ToString());

        SetDescription(effectStrOff, effectStrDef);
    }

    void Awake()
    {
        if (this.quantityText)
        {
            this.originalScl = this.quantityText.transform.localScale;
        }
    }

    public void Click()
    {
        if (this.onGemClicked != null)
        {
            this.onGemClicked(this);

            // Each click restarts the pulse from originalScl, even when one is already running.
            this.isLerpingScl = true;
            this.lerpSclTimer = 0f;
            this.lerpSclFrom = this.originalScl;
            this.lerpSclTo = this.lerpSclFrom * 2f;
        }
    }

    void Update()
    {
        if (this.isLerpingScl)
        {
            this.lerpSclTimer += Time.deltaTime;
            float ratio = Mathf.Clamp01(this.lerpSclTimer / this.lerpSclInterval);
            ratio = EaseHelper.GetTweenValue(0f, 1f, ratio, EaseHelper.EaseType.easeOutCirc);
            this.quantityText.transform.localScale = Vector3.Lerp(this.lerpSclFrom, this.lerpSclTo, ratio);

            // The end of the grow half is recognised by lerpSclTo equalling twice originalScl. The
            // shrink half then runs from the current scale back to the original. With an original
            // scale of 1, that is 1 to 2 over 0.5 s, then 2 back to 1 over 0.5 s.
            if (ratio >= 1f)
            {
                if (this.lerpSclTo == this.originalScl * 2f)
                {
                    this.lerpSclTimer = 0f;
                    this.lerpSclFrom = this.quantityText.transform.localScale;
                    this.lerpSclTo = this.originalScl;
                }
                else
                {
                    this.isLerpingScl = false;
                }
            }
        }
    }

    /// <summary>
    /// Reads the count back from the displayed text, so that text must parse as an integer or
    /// int.Parse throws. For example, "3" with mod -1 becomes "2"; no lower bound is applied.
    /// </summary>
    public void ModifyQuantity(int mod)
    {
        int quantity = int.Parse(this.quantityText.text);
        quantity += mod;
        this.quantityText.text = quantity.ToString();
    }

    public void SetQuantity(int amount)
    {
        this.quantityText.text = amount.ToString();
    }
}
