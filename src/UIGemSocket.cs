using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DarkTonic.MasterAudio;

/// <summary>
/// One gem slot: gem sprite, durability overlay, locked tint, and empty or unavailable states.
/// </summary>
public class UIGemSocket : MonoBehaviour
{
    public Color lockedColour;
    public int index;
    public bool displayOnly;
    public Gem.GemMode socketType;
    public Image image, socketImage;
    public RectTransform durabilityOverlay;
    public Image durabilityMask;
    public Sprite noGemSprite;
    public Color noGemColor;
    public Sprite noSlotSprite;

    bool isLocked;
    float originalDurabilityHeight;
    Vector3 originalGemScale;
    GemInfo myGem;

    void Awake()
    {
        // Captured once so repeated ScaleUp animations always end at the authored scale.
        originalGemScale = image.transform.localScale;
        if (durabilityOverlay)
        {
            // Full overlay height, later scaled by the fraction of durability lost.
            originalDurabilityHeight = durabilityOverlay.rect.height;
            durabilityMask.sprite = null;
            durabilityOverlay.gameObject.SetActive(false);
        }
    }

    public void Click()
    {
        if (isLocked || displayOnly)
        {
            return;
        }
    }


    /// <summary>
    /// Set the specified gem info this socket will display.
    /// </summary>
    /// <param name="gem">Gem.</param>
    /// <param name="spriteDelay">Delay before displaying the new sprite.</param>
    public void SetGem(GemInfo gem, float spriteDelay = 0)
    {
        myGem = gem;

        var nextSprite = GemSpriteController.instance.GetSpriteFor(myGem);
        // The gem sprite may appear after a delay while the overlay mask switches immediately.
        StartCoroutine(SetGemGraphic(nextSprite, spriteDelay));

        if (durabilityOverlay)
        {
            durabilityMask.sprite = nextSprite;
            durabilityOverlay.gameObject.SetActive(true);
            // Requires gem to be non-null, since RefreshDurability reads its durability.
            RefreshDurability();
        }

        // Each call starts a new pop-in; overlapping calls run concurrent scale coroutines.
        StartCoroutine(ScaleUp());
    }


    IEnumerator SetGemGraphic(Sprite newSprite, float delay)
    {
        yield return new WaitForSeconds(delay);
        image.sprite = newSprite;
    }


    /// <summary>
    /// Clear the currently assigned gem info from this socket, setting it back to the default locked graphic or the unlocked graphic.
    /// </summary>
    public void Clear()
    {
        myGem = null;

        // A gem with unknown colour and size is used only to fetch the default sprite.
        GemInfo i = new GemInfo();
        i.gemColour = Gem.GemColour.Unknown;
        i.gemSize = Gem.GemSize.Unknown;

        image.sprite = GemSpriteController.instance.GetSpriteFor(i);

        if (durabilityOverlay)
        {
            durabilityMask.sprite = null;
            durabilityOverlay.gameObject.SetActive(false);
        }
    }

    public bool IsEmpty ()
    {
        return myGem == null;
    }


    /// <summary>
    /// Decrements the durability by 1
    /// </summary>
    /// <returns>The durability.</returns>
    public IEnumerator DecrementDurability()
    {
        // Throws if the socket is empty.
        myGem.currDurability--;

        if (myGem.currDurability <= 0)
        {
            yield return new WaitForEndOfFrame();
        }
        else
        {
            yield return new WaitForEndOfFrame();
            // Only a gem that still has durability gets its overlay resized.
            RefreshDurability();
        }


    }

    /// <summary>
    /// Gets the gem info assigned to this socket
    /// </summary>
    /// <returns>The gem.</returns>
    public GemInfo GetGem()
    {
        return myGem;
    }


    /// <summary>
    /// Toggles the isLocked flag on/off, setting the UI accordingly. 
    /// </summary>
    /// <param name="locked">If set to <c>true</c>, socket is locked.</param>
    public void Lock(bool locked)
    {
        isLocked = locked;
        if (locked == true)
        {
            socketImage.color = lockedColour;
        }
        else
        {
            // Unlocking uses the empty-gem colour, not the original socket colour.
            socketImage.color = noGemColor;
        }
    }


    /// <summary>
    /// Refreshs the durability overlay based on the gems durability value 
    /// </summary>
    public void RefreshDurability()
    {
        var m_gem = myGem.currDurability;
        var m_max_gem = myGem.maxDurability;
        // Fraction lost, e.g. 3 of 10 left gives 0.7; clamping keeps it within 0 to 1 when current
        // exceeds max or drops below zero. A max of zero gives a non-finite value.
        float normalizedRatio = Mathf.Clamp01((float)(m_max_gem - m_gem) / (float)m_max_gem);

        RectTransform r = durabilityOverlay.GetComponent<RectTransform>();
        // Only height changes, e.g. 100 original at ratio 0.7 gives 70.
        Vector2 s = new Vector2(r.sizeDelta.x, originalDurabilityHeight * normalizedRatio);
        r.sizeDelta = s;
    }


    /// <summary>
    /// Show this instance.
    /// </summary>
    public void Show()
    {
        if (image)
        {
			image.gameObject.SetActive(true);
			image.color = Color.white;
        }

        if (socketImage)
        {
            socketImage.gameObject.SetActive(true);
        }

        if (durabilityOverlay)
        {
            durabilityOverlay.gameObject.SetActive(true);
        }
        if (durabilityMask)
        {
            durabilityMask.gameObject.SetActive(true);
        }
    }


    /// <summary>
    /// Hide this instance, all the contents of this socket.
    /// </summary>
    public void Hide()
    {
        

        if (image)
        {
            image.gameObject.SetActive(false);
        }

        if (socketImage)
        {
            socketImage.gameObject.SetActive(false);
        }

        if (durabilityOverlay)
        {
            durabilityOverlay.gameObject.SetActive(false);
        }
        if (durabilityMask)
        {
            durabilityMask.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Shows this instance as empty or not existing based on arg
    /// </summary>
    /// <param name="slotExits">If set to <c>true</c> display a empty slot, otherwise display that the slot is unavailable.</param>
    public void ShowAsEmptyOrNull(bool slotExits)
    {
        // Both sprites are required even though only one is used per call.
        if (!noSlotSprite || !noGemSprite)
        {
            Debug.LogWarning("Trying to setup empty gem socket without noSlotSprite defined");
            Hide();
            return;
        }
        if (image)
        {
            if (slotExits == false)
            {
                image.gameObject.SetActive(true);
                image.sprite = noSlotSprite;
                // An unavailable slot reuses the locked tint.
                image.color = lockedColour;
            }
            else
            {
                image.gameObject.SetActive(true);
                image.sprite = noGemSprite;
                image.color = noGemColor;
            }
        }

        if (socketImage)
        {
            // Empty and unavailable states hide the socket frame and overlay.
            socketImage.gameObject.SetActive(false);
        }

        if (durabilityOverlay)
        {
            durabilityOverlay.gameObject.SetActive(false);
        }
        if (durabilityMask)
        {
            durabilityMask.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// Scales up this sockets graphic at the start of display
    /// </summary>
    /// <returns>The up.</returns>
    IEnumerator ScaleUp ()
    {
        float timer = 0;
        float interval = 0.15f;
        float t = 0;

        // Runs until the eased value reaches 1, about 0.15 seconds of frames.
        while(t < 1)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / interval);

            t = EaseHelper.GetTweenValue(0, 1, t, EaseHelper.EaseType.easeInOutCirc, false);

            // Starts at a tiny nonzero scale rather than zero.
            image.transform.localScale = Vector3.Lerp(originalGemScale * 0.001f, originalGemScale, t);
            yield return null;
        }
    }
}
