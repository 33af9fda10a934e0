/*
 * Star-rating popup: each of five star buttons sends a rating from 1 to 5 as an analytics "review"
 * event, lights that many star images and closes the panel one second later. Any of the back
 * buttons closes it at once. Opening the panel hides all star images, so each rating starts with
 * none lit.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UITransitionTitleRating : UITransition
{
    //--singleton stuff
    static private UITransitionTitleRating pInstance;
    static public UITransitionTitleRating instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionTitleRating>();
            }
            return pInstance;
        }
    }

    public UIButtonSimple[] BackButtons;

    public UIButtonSimpleRaw[] StarButtons;
    public Image[] StarImages;

    private void OnDisable()
    {
        pInstance = null;
    }

    protected override void Awake()
    {
        base.Awake();

        // Back buttons are hooked up before the star check below, so they still close the panel
        // when the star arrays are set up wrongly.
        for (int x = 0; x < BackButtons.Length; x++)
        {
            BackButtons[x].clickEvents += HandleBack;
        }

        // Exactly five buttons and five images are required, because the handlers index images 0
        // to 4; with any other count the error is logged and no star button is hooked up.
        if(StarButtons.Length != 5 || StarImages.Length != 5)
        {
            Debug.LogError("UITransitionTitleRatings - Expecting 5 stars buttons and images... But I don't have them.");
            return;
        }

        StarButtons[0].clickEvents += Handle1Star;
        StarButtons[1].clickEvents += Handle2Star;
        StarButtons[2].clickEvents += Handle3Star;
        StarButtons[3].clickEvents += Handle4Star;
        StarButtons[4].clickEvents += Handle5Star;
    }

    internal override void Activate()
    {
        for (int x = 0; x < StarImages.Length; x++)
        {
            StarImages[x].gameObject.SetActive(false);
        }

        base.Activate();
    }

    public override void Deactivate()
    {
        base.Deactivate();
    }

    private void HandleBack()
    {
        Deactivate();
    }

    /// <summary>
    /// Handler N lights images 0 to N-1; for 3 stars that is images 0, 1 and 2, while 3 and 4 stay
    /// hidden from Activate.
    /// </summary>
    private void Handle1Star()
    {
        Debug.Log("Rated 1 stars!");
        LogStarRating(1);
        StarImages[0].gameObject.SetActive(true);
        StartCoroutine(DeactivateDelayCoroutine(1f));
    }

    private void Handle2Star()
    {
        Debug.Log("Rated 2 stars!");
        LogStarRating(2);
        StarImages[0].gameObject.SetActive(true);
        StarImages[1].gameObject.SetActive(true);
        StartCoroutine(DeactivateDelayCoroutine(1f));
    }

    private void Handle3Star()
    {
        Debug.Log("Rated 3 stars!");
        LogStarRating(3);
        StarImages[0].gameObject.SetActive(true);
        StarImages[1].gameObject.SetActive(true);
        StarImages[2].gameObject.SetActive(true);
        StartCoroutine(DeactivateDelayCoroutine(1f));
    }

    private void Handle4Star()
    {
        Debug.Log("Rated 4 stars!");
        LogStarRating(4);
        StarImages[0].gameObject.SetActive(true);
        StarImages[1].gameObject.SetActive(true);
        StarImages[2].gameObject.SetActive(true);
        StarImages[3].gameObject.SetActive(true);
        StartCoroutine(DeactivateDelayCoroutine(1f));
    }

    private void Handle5Star()
    {
        Debug.Log("Rated 5 stars!");
        LogStarRating(5);
        StarImages[0].gameObject.SetActive(true);
        StarImages[1].gameObject.SetActive(true);
        StarImages[2].gameObject.SetActive(true);
        StarImages[3].gameObject.SetActive(true);
        StarImages[4].gameObject.SetActive(true);
        StartCoroutine(DeactivateDelayCoroutine(1f));
    }

    /// <summary>
    /// WaitForSeconds counts scaled time, so the one-second close delay stretches or stalls with
    /// Time.timeScale.
    /// </summary>
    IEnumerator DeactivateDelayCoroutine(float seconds)
    {
        yield return new WaitForSeconds(seconds);
        Deactivate();
    }

    private void LogStarRating(int numStars)
    {
        Dictionary<string, object> analyticsParams = new Dictionary<string, object>();
        analyticsParams["stars"] = numStars;
        Analytics.CustomEvent("review", analyticsParams);
    }
}
