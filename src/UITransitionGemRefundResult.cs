/*
 * Shows the ingredients reclaimed from a melted gem. UITransitionGemRefund activates it after a
 * confirmed yes and waits while it is activated, and the OK button closes it. The static instance
 * is kept by OnEnable and OnDisable, with a scene search as a fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using I2.Loc;

public class UITransitionGemRefundResult : UITransition
{
    public UIButtonSimple buttonOK;
    public UIReclaimedGemIcon[] reclaimObjects;

    private static UITransitionGemRefundResult pInstance;

    public static UITransitionGemRefundResult instance
    {
        get
        {
            if (pInstance == null)
            {

                pInstance = GameObject.FindObjectOfType<UITransitionGemRefundResult>();
            }
            return pInstance;
        }
    }

    void OnEnable()
    {
        pInstance = this;
    }

    void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();
        buttonOK.clickEvents += ClickedOK;
    }

    /// <summary>
    /// Unlike the confirm dialog, this panel does not set the gem sprite. Slots are laid out the
    /// same way, for 1 to 3 ingredients; any other count logs an error and leaves the slots
    /// unchanged.
    /// </summary>
    public void Activate(UIItem uiItem, Recipe recipe)
    {
        base.Activate();

        int numberOfIngredients = recipe.ingredients.Length;
        if (numberOfIngredients > 3 || numberOfIngredients == 0)
        {
            Debug.LogError("We don't support recipes with >3, or with 0 ingredients, or do we?");
            return;
        }

        // Setup icons
        for (int i = 0; i < reclaimObjects.Length; i++)
        {
            if (i < numberOfIngredients)
            {
                reclaimObjects[i].gameObject.SetActive(true);
                reclaimObjects[i].icon.sprite = UIGemCrafting2.instance.GetGemShardSprite(recipe.ingredients[i].color);
                reclaimObjects[i].quantityLabel.text = recipe.ingredients[i].amount.ToString();
            }
            else
            {
                reclaimObjects[i].gameObject.SetActive(false);
                reclaimObjects[i].icon.sprite = null;
                reclaimObjects[i].quantityLabel.text = "0";
            }
        }
    }

    public void ClickedOK()
    {
        Deactivate();
    }

}
