/*
 * Shows one icon per gem colour collected, with amounts summed per colour, then waits for a click
 * or submit. It calls the callback after the off transition. Awake builds the colour-to-icon
 * lookup that Activate uses to find each icon.
 */
using System.Collections.Generic;
using UnityEngine;

public class UITransitionRewardGems : UITransition
{
    static UITransitionRewardGems pInstance;
    public ShardRewardedIcon[] shardIcons;


    /// <summary>
    /// Built in Awake from shardIcons. Dictionary.Add throws if two icons share a colour, and the
    /// indexer in Activate throws for a collected colour with no icon.
    /// </summary>
    Dictionary<Gem.GemColour, ShardRewardedIcon> iconsLookup;
    System.Action callback;

    public static UITransitionRewardGems instance
    {
        get
        {
            if (pInstance != null)
                return pInstance;

            pInstance = GameObject.FindObjectOfType<UITransitionRewardGems>();
            return pInstance;
        }
    }

    void OnDisable()
    {
        pInstance = null;
    }

    void OnEnable()
    {
        // This panel registers itself on enable, so the instance getter only has to search when
        // the panel was never enabled.
        pInstance = this;
    }

    protected override void Awake()
    {
        base.Awake();

        iconsLookup = new Dictionary<Gem.GemColour, ShardRewardedIcon>();

        for (int i = 0; i < shardIcons.Length; i++)
        {
            iconsLookup.Add(shardIcons[i].col, shardIcons[i]);
        }
    }

    public void Activate(System.Action completeCallback, List<GemQuantity> gemsPickedUp)
    {
        Activate();

        // Entries of the same colour are merged. For example, red 2, blue 1 and red 3 give red 5
        // and blue 1, so two icons are shown.
        Dictionary<Gem.GemColour, int> displayValues = new Dictionary<Gem.GemColour, int>();

        for (int i = 0; i < gemsPickedUp.Count; i++)
        {
            if (!displayValues.ContainsKey(gemsPickedUp[i].gemColour))
            {
                displayValues.Add(gemsPickedUp[i].gemColour, gemsPickedUp[i].quanity);
            }
            else
            {
                displayValues[gemsPickedUp[i].gemColour] += gemsPickedUp[i].quanity;
            }
        }

        // All icons are hidden first, so only the colours in this pickup list appear; an empty
        // list shows none.
        for (int i = 0; i < shardIcons.Length; i++)
        {
            shardIcons[i].gameObject.SetActive(false);
        }

        foreach (var kv in displayValues)
        {
            iconsLookup[kv.Key].gameObject.SetActive(true);
            iconsLookup[kv.Key].SetAmount(kv.Value);
        }

        callback = completeCallback;
        StartCoroutine(WaitForMouseClick());

    }

    System.Collections.IEnumerator WaitForMouseClick()
    {
        // Unlike the coin reward there is no initial delay. It still waits for held mouse or
        // submit input to be released before a new press is accepted.
        while (Input.GetMouseButton(0) || RCInput.GetButton_Submit())
        {
            yield return null;
        }

        while (!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit())
        {
            yield return null;
        }

        Deactivate();

        while (state == State.TransitionOff)
        {
            yield return null;
        }

        // The callback runs only after the off transition ends.
        callback();
    }
}
