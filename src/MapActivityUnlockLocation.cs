/*
 * Reveals a shop in the map's navigation bar. While locked, it registers as an auto activity and
 * at its map location. When launched, it waits for the navigation UI and camera transitions to
 * finish, then flies the location's marker to the matching shop button. After the flight it hides
 * the marker icon, reveals the button and unlocks the shop in save data, then records completion
 * and re-evaluates the map.
 */
using System.Collections;
using UnityEngine;

public class MapActivityUnlockLocation : MapActivityLocation
{


    public ShopType shopType;

    public override ActivityIconType activityIconType
    {
        get
        {
            switch (shopType)
            {
                case ShopType.Info:
                    // Info shares the MissionRose icon; any unlisted type logs an error and falls
                    // back to the generic icon.
                    return ActivityIconType.MissionRose; // info is collection log

                case ShopType.Armoury:
                    return ActivityIconType.Armoury;

                case ShopType.Justice:
                    return ActivityIconType.JusticeStation;

                case ShopType.Refinery:
                    return ActivityIconType.Refinery;

                case ShopType.Talents:
                    return ActivityIconType.TalentTerminal;
                default:
                    Debug.LogError("Unhandled shop type, new type defined?");
                    return ActivityIconType.MissionGeneric;

            }
        }
    }

    public override bool IsCompleted()
    {
        return SaveControl.instance.GetMapActivityComplete(this);
    }

    public override void EvaluateStatus()
    {
        // No child activities, skip their immediate EvaluateStatus call

        if (IsCompleted() == false)
        {
            MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
            mapLocation.RegisterMissionAtLocation(this);
        }
        else
        {
            // evaluate any child activities
            for (int i = 0; i < childActivities.Count; i++)
            {
                childActivities[i].EvaluateStatus();
            }
        }
    }

    public override void LaunchActivity()
    {
        StartCoroutine(UnlockRoutine());
    }

    IEnumerator UnlockRoutine()
    {
        // Waits until the navigation UI is neither active nor transitioning off.
        while (UITransitionMapNavigation.instance.isActivated
            || UITransitionMapNavigation.instance.currentState == UITransition.State.TransitionOff)
        {
            yield return null;
        }

        // Wait for any transitioning camera
        while (mapLocation.locationInTransition)
        {
            yield return null;
        }

        yield return new WaitForSeconds(1f);

        
        yield return StartCoroutine(UITransitionMapNavigation.instance.SetupIconForReveal(shopType));

        // A speed of 1/0.75 ≈ 1.33 per second takes lerp from 0 to 1 in 0.75 seconds.
        float speed = (1 / 0.75f);
        float lerp = 0;
        Vector3 endDisplacement = new Vector3(0, -0.75f, 0);

        Vector3 endScreenPos = UIMasterMap.instance.uiCamera.WorldToViewportPoint(
            UITransitionMapNavigation.instance.GetButtonUI(shopType).transform.position);

        // The button's viewport position from the UI camera gets a depth equal to the z distance
        // between the location and the world map camera, so ViewportToWorldPoint yields a point in
        // the location's plane; that point is then nudged 0.75 units down.
        endScreenPos.z = mapLocation.transform.position.z - MapMasterControl.instance.worldMapCamera.transform.position.z;

        Vector3 worldPosition = MapMasterControl.instance.worldMapCamera.ViewportToWorldPoint(endScreenPos) + endDisplacement;

        Vector3 startPosition = mapLocation.transform.position;
        while(lerp < 1)
        {
            // Clamping makes the final frame land exactly on 1, which ends the loop with the
            // marker at the target.
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
            float transVal = EaseHelper.GetTweenValue(0f, 1f, lerp, EaseHelper.EaseType.easeInSine);
            mapLocation.transform.position = Vector3.Lerp(startPosition, worldPosition, transVal);
            yield return null;
        }

        // The marker is put back at its start position in the same frame its icon is cleared to
        // None.
        mapLocation.transform.position = startPosition;
        mapLocation.SetIconFromType(ActivityIconType.None);

        UITransitionMapNavigation.instance.GetShopButtonFX(shopType).RevealButton();

        SaveControl.instance.UnlockShopLocation(shopType, true);

        yield return new WaitForSeconds(1.5f);

        SaveControl.instance.SetMapActivityComplete(this, true, true);

        // evaluate map!
        MapMasterControl.instance.chapterSequence.EvaluateMap();

        UITransitionMapNavigation.instance.SetNavButtonsInteractive(true);

    }
}
