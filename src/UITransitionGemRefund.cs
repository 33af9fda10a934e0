/*
 * Lets the player melt a crafted gem back into its ingredients for a credit cost. Activate shows
 * the balance and cost and opens the inventory in meltdown mode; an item click arrives through
 * UIItemClickedForGemMeltdown. The meltdown routine finds the gem's recipe, opens the confirm
 * dialog and polls its answer. On yes, it shows the result panel, waits until that panel closes,
 * removes the item, charges the cost and animates the balance label. The static instance is set in
 * OnEnable and cleared in OnDisable, with a scene search as a fallback.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;


public class UITransitionGemRefund : UITransition
{
    public Text playerCreditsLabel;
    public Text refundCostLabel;
    /// <summary>
    /// Credit price of one meltdown; it is checked before the confirmation and charged only after
    /// the item is removed.
    /// </summary>
    public int cost = 500;

    public TriggerStandard cashDisplayTrigger;

    /// <summary>
    /// Guard that ignores further item clicks while a meltdown routine is running; each return in
    /// the routine clears it.
    /// </summary>
    bool currentlyDestroyingGem;

    private static UITransitionGemRefund pInstance;
    
    public static UITransitionGemRefund instance
    {
        get
        {
            if (pInstance == null)
            {
                
                pInstance = GameObject.FindObjectOfType<UITransitionGemRefund>();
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

    internal override void Activate()
    {
        base.Activate();

        UpdateCashDisplay();
        refundCostLabel.text = cost.ToString();

        UIItemInventory.instance.ActivateForGemMeltdown();
    }

    public override void Deactivate()
    {
        // Closes the inventory along with this panel, but only while the inventory is still
        // active.
        if (UIItemInventory.instance.isActiveAndEnabled)
        {
            UIItemInventory.instance.Deactivate();
        }
        base.Deactivate();
    }

    void UpdateCashDisplay()
    {
        if (playerCreditsLabel)
        {
            playerCreditsLabel.text = SaveControl.instance.GetMoney().ToString();
        }
    }

    public void UIItemClickedForGemMeltdown(UIItem uiItem)
    {
        if (!currentlyDestroyingGem)
        {
            StartCoroutine(ClickedGemForMeltdownRoutine(uiItem));
        }
    }

    public IEnumerator ClickedGemForMeltdownRoutine(UIItem uiItem)
    {
        currentlyDestroyingGem = true;

        // An item with no quantity left is ignored.
        if (uiItem.currentQuantity <= 0)
        {
            currentlyDestroyingGem = false;
            yield break;
        }

        // With too few credits, cashDisplayTrigger fires and nothing is removed or charged.
        if (SaveControl.instance.GetMoney() < cost)
        {
            cashDisplayTrigger.Activate();
            currentlyDestroyingGem = false;
            yield break;
        }

        Recipe foundRecipe = null;
        for (int i = 0; i < UIGemCrafting2.instance.recipes.Length; i++)
        {
            // Matches the recipe by name, ignoring case, against the clicked item's object name.
            if (UIGemCrafting2.instance.recipes[i].gemResourceName.ToUpper() == uiItem.itemRef.transform.name.ToUpper())
            {
                foundRecipe = UIGemCrafting2.instance.recipes[i];
                break;
            }
        }

        if (foundRecipe != null)
        {
            UIItemInventory.instance.FadeScreenAndDisable();
            UITransitionGemRefundConfirm.instance.ShowDestroyConfirmationForGem(uiItem, foundRecipe);
            // Polls the confirm dialog, whose userResponse is 0 while waiting, 1 for yes and 2 for
            // no.
            while (UITransitionGemRefundConfirm.instance.userResponse == 0)
            {
                yield return null;
            }

            if (UITransitionGemRefundConfirm.instance.userResponse == 1)
            {
                yield return new WaitForSeconds(0.5f);
                UITransitionGemRefundResult.instance.Activate(uiItem, foundRecipe);
                while (UITransitionGemRefundResult.instance.isActivated)
                {
                    yield return null;
                }
                // The item and its ingredients are removed only after the result panel has been
                // closed.
                SaveControl.instance.RemoveCraftedItem(uiItem.itemRef.transform.name, foundRecipe.ingredients, true, true);
                UIItemInventory.instance.Populate();

                yield return new WaitForSeconds(0.33f);

                // For example, with cost 500 and 1200 credits the balance becomes 700, and
                // LerpCash counts the label down from 1200 to 700.
                SaveControl.instance.AddMoney(-cost);
                StartCoroutine(LerpCash(SaveControl.instance.GetMoney()));
            }

            // Runs for both yes and no, so the inventory is restored either way; when no recipe is
            // found the screen was never faded.
            UIItemInventory.instance.UnFadeScreenAndEnable();
        }
        else
        {
            Debug.LogError("Couldn't find a gem recipe for: " + uiItem.itemRef.transform.name);
        }

        currentlyDestroyingGem = false;

        yield return null;
    }

    public IEnumerator LerpCash(int newCash)
    {
        // Starts from the number the label shows, so the label must hold an integer;
        // UpdateCashDisplay writes one on Activate.
        int startingCash = int.Parse(playerCreditsLabel.text);
        float interval = 0.5f;
        float timer = 0;
        float t = 0;
        // Over 0.5 seconds t goes from 0 to 1. Going from 1200 to 700, t = 0.5 gives floor(950) =
        // 950, and the last frame has t = 1, so the label ends on newCash.
        while (t < 1)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer / interval);
            int label = Mathf.FloorToInt(Mathf.Lerp(startingCash, newCash, t));
            playerCreditsLabel.text = label.ToString();
            yield return null;
        }

    }

}
