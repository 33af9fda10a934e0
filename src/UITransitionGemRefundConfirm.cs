/*
 * Confirmation dialog for melting a gem. ShowDestroyConfirmationForGem opens it with the gem's
 * sprite and up to three ingredient icons. Yes plays a melt effect with both buttons locked and
 * then sets userResponse to 1; no sets it to 2 at once. Either answer closes the dialog, and
 * UITransitionGemRefund polls userResponse to learn the answer.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using I2.Loc;


public class UITransitionGemRefundConfirm : UITransition
{

    /// <summary>
    /// 0 while the dialog waits, 1 after yes and its melt effect, 2 after no.
    /// </summary>
    public int userResponse;
    
    public UIButtonSimpleTintSwap buttonYes;
    public UIButtonSimpleTintSwap buttonNo;
    public Image reclaimGemImage;
    public TriggerStandard gemMeltedFX;
    public UIReclaimedGemIcon[] reclaimObjects;
    
    private static UITransitionGemRefundConfirm pInstance;
    
    public static UITransitionGemRefundConfirm instance
    {
        get
        {
            if (pInstance == null)
            {
                
                pInstance = GameObject.FindObjectOfType<UITransitionGemRefundConfirm>();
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
        buttonYes.clickEvents += ClickedYes;
        buttonNo.clickEvents += ClickedNo;
    }

    internal override void Activate()
    {
        reclaimGemImage.gameObject.SetActive(true);

        buttonYes.interactable = true;
        buttonNo.interactable = true;

        base.Activate();

        // Reset after base.Activate, so the caller's polling waits for a fresh answer rather than
        // the previous one.
        userResponse = 0;
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    public void ShowDestroyConfirmationForGem(UIItem uiItem, Recipe recipe)
    {
        Activate();

        reclaimGemImage.sprite = uiItem.icon.sprite;

        int numberOfIngredients = recipe.ingredients.Length;
        // Only 1 to 3 ingredients are laid out. Any other count logs an error and leaves the slots
        // with their earlier contents, while the dialog stays open.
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

    public void ClickedYes()
    {
        StartCoroutine(ClickYesRoutine());
    }
    IEnumerator ClickYesRoutine()
    {
        // Both buttons are locked during the melt effect, so neither can give a second answer
        // while it plays.
        buttonYes.interactable = false;
        buttonNo.interactable = false;
        reclaimGemImage.gameObject.SetActive(false);
        gemMeltedFX.Activate();

        while (gemMeltedFX.isActivated)
        {
            yield return null;
        }

        // The answer is only set once the effect has finished, so the waiting routine resumes
        // after the melt.
        userResponse = 1;
        Deactivate();
    }

    public void ClickedNo()
    {
        userResponse = 2;
        Deactivate();
    }


}
