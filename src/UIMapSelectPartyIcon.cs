/*
 * Drives one character icon on the party-selection screen: it shows a normal or grey sprite for a
 * PlayerType, can be locked, and reports clicks to the owning UITransitionMapSelectParty. Init
 * must run first, since it stores that owner and the defaultScale that Reset and ScaleUp return
 * to. Each frame the icon eases toward lazyParent when one is set. Short coroutines shrink it away
 * and deactivate it, or grow it back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UIM, One of the character/party member icons. Made transparent if the character, or a functionally identical character, is already selected for the party.
/// </summary>
public class UIMapSelectPartyIcon : UIButtonSimpleAnim
{
    public enum Role
    {
        SelectableCharacter,
        FinalParty
    }

    public Image playerImage;
    public Sprite spriteUndefined;
    public Sprite spriteRose;
    public Sprite spriteWolf;
    public Sprite spriteSeven;
    public Sprite spriteDoc;
    public Sprite spriteServitor;
    public Sprite spriteRoseGrey;
    public Sprite spriteWolfGrey;
    public Sprite spriteSevenGrey;
    public Sprite spriteDocGrey;
    public Sprite spriteServitorGrey;
    public float lazySpeed = 20f;
    public Image characterBackgroundImage;
    public Color colorSelectable;
    public Color colorUndefined;
    public Color colorGreyedOut;
    public Image borderImage;
    public Sprite borderArrow;
    public Sprite borderNoArrow;
    public Transform lazyParent;
    public TriggerStandard noFreeSpotTrigger;

    Vector3 defaultScale;
    /// <summary>
    /// True from ScaleAndDeactivate until its routine finishes; ScaleUp and setup as Undefined
    /// clear it.
    /// </summary>
    public bool isDeactivating;
    [HideInInspector]
    public Role role;
    UITransitionMapSelectParty uiTransitionMapSelectParty;

    public PlayerType playerType { get; private set; }

    public Image lockImage;
    public bool locked { get; private set; }

    public void Init(UITransitionMapSelectParty uiTransitionMapSelectParty, Role role)
    {
        this.uiTransitionMapSelectParty = uiTransitionMapSelectParty;
        this.role = role;
        playerType = PlayerType.Undefined;
        defaultScale = transform.localScale;
    }

    public void Reset()
    {
        playerType = PlayerType.Undefined;
        transform.localScale = defaultScale;
        lockImage.enabled = false;
        locked = false;
    }

    public void Click()
    {
        ButtonClicked();
    }

    protected override void ButtonClicked()
    {
        base.ButtonClicked();

        // The owner is notified after the base click handling; Click routes through here so code
        // can trigger the same path as a pointer click.
        uiTransitionMapSelectParty.IconClicked(this);
    }

    public void SetupAsPlayer(PlayerType playerType, bool grey = false)
    {
        // Starts as a selectable icon with an arrow border, then overrides. Undefined gets the
        // no-arrow border and undefined colour and becomes non-interactable, while grey only
        // changes the background colour.
        this.playerType = playerType;

        playerImage.sprite = GetPlayerSprite(playerType, grey);
        characterBackgroundImage.color = colorSelectable;
        interactable = true;
        borderImage.sprite = borderArrow;

        if (playerType == PlayerType.Undefined)
        {
            borderImage.sprite = borderNoArrow;
            characterBackgroundImage.color = colorUndefined;
            interactable = false;
            isDeactivating = false;
        }
        else if (grey)
        {
            characterBackgroundImage.color = colorGreyedOut;
        }

    }

    public void LockIcon()
    {
        locked = true;
        lockImage.enabled = true;
        borderImage.sprite = borderNoArrow;
        interactable = false;
    }

    Sprite GetPlayerSprite(PlayerType playerType, bool grey)
    {
        // Each known type maps to its normal or grey sprite; any other value, including Undefined,
        // falls through to spriteUndefined.
        switch (playerType)
        {
            case PlayerType.Rose:
                if (grey == false)
                {
                    return spriteRose;
                }
                else
                {
                    return spriteRoseGrey;
                }
            case PlayerType.Wolf:
                if (grey == false)
                {
                    return spriteWolf;
                }
                else
                {
                    return spriteWolfGrey;
                }
            case PlayerType.Seven:
                if (grey == false)
                {
                    return spriteSeven;
                }
                else
                {
                    return spriteSevenGrey;
                }
            case PlayerType.Doc:
                if (grey == false)
                {
                    return spriteDoc;
                }
                else
                {
                    return spriteDocGrey;
                }
            case PlayerType.Servitor:
                if (grey == false)
                {
                    return spriteServitor;
                }
                else
                {
                    return spriteServitorGrey;
                }
            default:
                return spriteUndefined;
        }
    }

    private void LateUpdate()
    {
        if (lazyParent)
        {
            // Lerping by Time.deltaTime * lazySpeed covers a fraction of the remaining distance
            // each frame. At 60 fps and lazySpeed 20 that is about a third per frame, so the icon
            // trails its parent and settles smoothly.
            transform.position = Vector3.Lerp(transform.position, lazyParent.transform.position, Time.deltaTime * lazySpeed);
        }
    }
    #region Scale
    public void ScaleAndDeactivate()
    {
        isDeactivating = true;
        // Unity cannot start a coroutine on an inactive GameObject, so the icon must be active
        // when this or ScaleUp is called.
        StartCoroutine(ScaleAndDeactivateRoutine());
    }
    IEnumerator ScaleAndDeactivateRoutine()
    {
        if (lazyParent)
        {
            lazyParent.gameObject.SetActive(false);
        }
        float lerp = 0f;

        float speed = 10f;

        Vector3 currentScale = transform.localScale;

        while (lerp < 1f)
        {
            // With speed 10 the lerp reaches 1 after about 0.1 s of scaled time. Only then is the
            // GameObject deactivated and isDeactivating cleared.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            transform.localScale = Vector3.Lerp(currentScale, Vector3.zero, lerp);
            yield return null;
        }
        gameObject.SetActive(false);
        isDeactivating = false;

    }
    public void ScaleUp()
    {
        isDeactivating = false;
        StartCoroutine(ScaleUpRoutine());
    }
    /// <summary>
    /// Public so a caller can yield on it directly; it grows from zero to defaultScale in about 0.1
    /// s.
    /// </summary>
    public IEnumerator ScaleUpRoutine()
    {
        float lerp = 0f;

        float speed = 10f;

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            transform.localScale = Vector3.Lerp(Vector3.zero, defaultScale, lerp);
            yield return null;
        }
    }
    #endregion

    public void ShowNoFreeSpot()
    {
        // Nothing happens when the icon is inactive in the hierarchy or has no trigger assigned.
        if (gameObject.activeInHierarchy && noFreeSpotTrigger)
        {
            noFreeSpotTrigger.Activate();
        }
    }
}
