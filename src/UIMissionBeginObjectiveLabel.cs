/*
 * Fills one objective row on the pre-mission screen with its title and, when the objective pays
 * credits, the credit icon and amount.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Individual objectives as displayed on the pre-mission screen.
/// </summary>
public class UIMissionBeginObjectiveLabel : MonoBehaviour
{
    public Text title;
    public Image creditsSprite;
    public Image gemSprite;
    public Image xpSprite;
    public Text unlockString;
    public Text x;
    public Text quantity;


    public void SetContent(MissionObjective objective)
    {
        // Only a positive credit reward changes the reward elements; for example, 250 shows the
        // credit icon, x and "250". Otherwise they keep their current visibility, so Hide is what
        // clears them.
        if(objective.rewardCredits > 0)
        {
            creditsSprite.gameObject.SetActive(true);
            xpSprite.gameObject.SetActive(false);
            gemSprite.gameObject.SetActive(false);

            x.gameObject.SetActive(true);
            unlockString.gameObject.SetActive(false);
            quantity.gameObject.SetActive(true);

            quantity.text = objective.rewardCredits.ToString(); 
        }

        title.text = objective.GetUIMissionName();

    }

    public void Hide()
    {
        creditsSprite.gameObject.SetActive(false);
        xpSprite.gameObject.SetActive(false);
        gemSprite.gameObject.SetActive(false);

        x.gameObject.SetActive(false);
        quantity.gameObject.SetActive(false);
        unlockString.gameObject.SetActive(false);
    }
}
