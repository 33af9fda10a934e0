/*
 * One gem entry in an item list. It shows the gem's name, description, icon and quantity, and dims
 * itself while the quantity is zero or less. SetContent loads the gem prefab by ID and fills the
 * labels, optionally deferring the icon. Increment and Decrement then adjust the count in place,
 * and Click forwards to whichever handler onClicked holds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIItem : MonoBehaviour
{
    /// <summary>
    /// Alpha used for the fade group while the item has no stock.
    /// </summary>
    const float noGemsFadeAmount = 0.35f;

    internal ItemClicked onClicked;
    public Image icon;
    public Text nameLabel;
    public Text descriptionLabel;
    public Text quantityLabel;

    public CraftedGem itemRef;
    public int currentQuantity { get; private set; }

    public CanvasGroup fadeGroup;

    public GameObject selectedGroup;

    public ButtonNavigationHelper navHelper;

    public delegate void ItemClicked(UIItem item);

    public void Click()
    {
        onClicked?.Invoke(this);
    }

    /// <summary>
    /// Clears selection and sets the count and fade first, so these apply even if the prefab lookup
    /// fails. A delay of exactly 0 sets the icon at once; any other value defers it through
    /// SetGraphic.
    /// </summary>
    public void SetContent(string itemID, float delay, int amount)
    {
        SetSelected(false);
        quantityLabel.text = amount.ToString();
        currentQuantity = amount;
        fadeGroup.alpha = (amount == 0) ? noGemsFadeAmount : 1f;
        string path = CraftedGem.GetPathFromID(itemID);
        if(!string.IsNullOrEmpty(path))
        {
            GameObject source = Resources.Load(path) as GameObject;
            if (source)
            {
                CraftedGem craftedGemTemp = source.GetComponent<CraftedGem>();
                if(craftedGemTemp)
                {
                    nameLabel.text = craftedGemTemp.GetLocalizedName();
                    descriptionLabel.text = craftedGemTemp.GetLocalizedDescription();
                    itemRef = craftedGemTemp;
                    if(delay== 0)
                    {
                        icon.sprite = craftedGemTemp.icon;
                    }else
                    {
                        StartCoroutine(SetGraphic(craftedGemTemp.icon, delay));
                    }
                }
            }
        }
        else
        {
            Debug.LogWarning("No path found for itemID: " + itemID);
        }
    }

    IEnumerator SetGraphic(Sprite spr, float delay)
    {
        yield return new WaitForSeconds(delay);
        icon.sprite = spr;

    }

    /// <summary>
    /// Always restores full alpha, since the count is no longer zero after an increment; for
    /// example 0 becomes 1 and alpha returns to 1.
    /// </summary>
    public void Increment()
    {
        fadeGroup.alpha = 1f;
        quantityLabel.text = (++currentQuantity).ToString();
    }

    /// <summary>
    /// Fades when the count drops to zero or below, e.g. from 1 to 0 at alpha 0.35.
    /// </summary>
    public void Decrement()
    {
        if(--currentQuantity <= 0)
        {
            fadeGroup.alpha = noGemsFadeAmount;
        }
        quantityLabel.text = (currentQuantity).ToString();

    }

    public void SetSelected(bool selected)
    {
        selectedGroup.SetActive(selected);
    }
}
