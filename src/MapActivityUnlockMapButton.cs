/*
 * Unlocks a set of shop locations on the world map and plays a timed reveal of their buttons.
 * While not completed, it queues itself as an auto activity with the chapter sequence; once
 * completed, it only passes evaluation on to its children. LaunchActivity first writes the shop
 * unlocks, then a coroutine locks map button input, shows the navigation, reveals each shop button
 * with an optional reminder, and unlocks input. It then marks the activity complete and asks the
 * chapter sequence to re-evaluate the map.
 */
using UnityEngine;
using System.Collections;

public class MapActivityUnlockMapButton : MapActivity
{
    /// <summary>
    /// How long to wait before allowing the player to enter the world map.
    /// </summary>
    public float delay = 0.5f;	// wait before allowing player to click the map buttons.

    /// <summary>
    /// The launch unlocks each entry in the save, and the coroutine reveals them in array order;
    /// DebugSetComplete reuses the same list.
    /// </summary>
    public ShopType[] shopButtons;
    public float delayPost;

    /// <summary>
    /// When set, each revealed shop of a type handled in the switch also gets its reminder popup,
    /// dismissed after 5 seconds.
    /// </summary>
    public bool showReminder;



    public override void EvaluateStatus()
    {
        if (!this.IsCompleted())
        {
            // Child activities are not evaluated until this activity is complete, so everything
            // below it waits on this launch.
            MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
            return;
        }

        // if we're completed, just let child activities continue. 
        for (int i = 0; i < childActivities.Count; i++)
        {
            childActivities[i].EvaluateStatus();
        }
    }

    public override void LaunchActivity()
    {
        base.LaunchActivity();

        foreach (ShopType shopType in shopButtons)
        {
            // Unlocks are written at launch, before the reveal starts, rather than at the end of
            // it.
            SaveControl.instance.UnlockShopLocation(shopType, true);  
        }

        StartCoroutine(ShowButton());
    }

    IEnumerator ShowButton()
    {
        // Map button input stays locked for the whole reveal, from here until the final 0.75 s
        // wait ends.
        UITransitionMapNavigation.instance.ButtonsLockedInteraction(true);

        yield return new WaitForSeconds(delay);

        UITransitionMapNavigation.instance.Activate();

        yield return new WaitForSeconds(0.75f);


        for (int i = 0; i < shopButtons.Length; i++) 
        {
            ShopIconFX buttonToFX = UITransitionMapNavigation.instance.GetShopButtonFX(shopButtons[i]);
            buttonToFX.gameObject.SetActive(true);
            buttonToFX.RevealButton();

            if (showReminder)
            {
                // Shop types with no case here are revealed without a reminder.
                switch (shopButtons[i])
                {
                    case ShopType.Replay:
                        UITransitionMapNavigation.instance.replayReminder.Activate();
                        StartCoroutine(UITransitionMapNavigation.instance.DismissNotificationRoutine("ReplayReminder", 5.0f));
                        break;
                    case ShopType.Talents:
                        UITransitionMapNavigation.instance.talentsReminder.Activate();
                        StartCoroutine(UITransitionMapNavigation.instance.DismissNotificationRoutine("UpgradesReminder", 5.0f));
                        break;
                    case ShopType.Armoury:
                        UITransitionMapNavigation.instance.weaponReminder.Activate();
                        StartCoroutine(UITransitionMapNavigation.instance.DismissNotificationRoutine("WeaponsReminder", 5.0f));
                        break;
                    case ShopType.Justice:
                        UITransitionMapNavigation.instance.powerReminder.Activate();
                        StartCoroutine(UITransitionMapNavigation.instance.DismissNotificationRoutine("PowersReminder", 5.0f));
                        break;
                    case ShopType.Refinery:
                        UITransitionMapNavigation.instance.gemsReminder.Activate();
                        StartCoroutine(UITransitionMapNavigation.instance.DismissNotificationRoutine("GemsReminder", 5.0f));
                        break;
                }
            }
        }

        yield return new WaitForSeconds(0.75f);

        UITransitionMapNavigation.instance.ButtonsLockedInteraction(false);

        // Set this activity as completed
        SaveControl.instance.SetMapActivityComplete(this, true, true);

        // Completion is saved before re-evaluating, so the evaluation sees IsCompleted as true and
        // passes on to the child activities instead of queueing this one again.
        MapMasterControl.instance.chapterSequence.EvaluateMap();
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void DebugSetComplete()
    {
        base.DebugSetComplete();

        // Applies the same shop unlocks as LaunchActivity but without the reveal animation or
        // input locking.
        foreach (ShopType shopType in shopButtons) 
        {
            SaveControl.instance.UnlockShopLocation(shopType, true);  
        }
    }
}
