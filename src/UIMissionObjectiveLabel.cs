/*
 * Prepares one objective entry on the pre-mission screen, showing the challenge title and
 * description only for non-primary objectives.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Displaying an objective on the pre-mission screen.
/// </summary>
public class UIMissionObjectiveLabel : MonoBehaviour
{
    public Text challengeTitle;
    public Text challengeDescription;
    public Text rewardAmount;
    public Text powerTitle;

    public Image coinsSprite;
    public Image xpSprite;
    public Image gemsSprite;
    public Image powerSprite;

    public GameObject powerRewardGO;
    public TriggerStandard coinsTrigger;
    public TriggerStandard gemsTrigger;
    public TriggerStandard xpTrigger;
    public TriggerStandard powerTrigger;

    public Transform rewardRoot;
    public float challengeYPos;
    public float primaryYPos;

    MissionObjective mission;

    /// <summary>
    /// As an iterator, its body runs only when enumerated, for example by StartCoroutine. It then
    /// empties both texts, hides the coin, gem and XP icons, and ends on the first step.
    /// </summary>
    public IEnumerator SetContent(MissionObjective obj)
    {
        challengeTitle.gameObject.SetActive(obj.isPrimaryObjective == false);
        challengeDescription.gameObject.SetActive(obj.isPrimaryObjective == false);
        challengeDescription.text = "";
        challengeTitle.text = "";
        coinsSprite.gameObject.SetActive(false);
        gemsSprite.gameObject.SetActive(false);
        xpSprite.gameObject.SetActive(false); 
        
       yield break;
    }
}
