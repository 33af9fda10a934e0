/*
 * Lets a gamepad move an indicator between the active map locations. Activate gets the locations
 * from the chapter sequence, subscribes to the map input manager's events and selects the first
 * location instantly. Each direction key moves to the nearest location strictly on that side. If
 * Right finds nothing, focus passes to map navigation. Submit clicks the selected location, and Y
 * switches to the info overlay. The indicator glides to each new target in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UITransitionMapIconPickerGamepad : UITransition {
    static UITransitionMapIconPickerGamepad pInstance;
    public static UITransitionMapIconPickerGamepad instance {
        get {
            // Unity's object-to-bool test is false for a destroyed instance as well as null, so
            // either case triggers a fresh search.
            if (pInstance) return pInstance;
            pInstance = UITransitionMapIconPickerGamepad.FindObjectOfType<UITransitionMapIconPickerGamepad>();
            return pInstance;
        }
    }
    void OnDisable() {
        pInstance = null;
    }

    public RectTransform currentIconIndicator;

    List<MapLocation> activeMapIcons;
    MapLocation currentMapIcon;

    internal override void Activate()
    {
        base.Activate();
        InitMapIcons();

        TakeGamepadFocus();

        // The list must be built before anything is selected. With no active locations,
        // currentMapIcon stays null, and later direction keys log an error and find nothing.
        if (activeMapIcons.Count > 0) {
            SelectMapIcon(activeMapIcons[0], true);
        }
    }

    public override void Deactivate()
    {
        base.Deactivate();
        activeMapIcons.Clear();
        currentMapIcon = null;
        LoseGamepadFocus();
    }

    public override void TakeGamepadFocus()
    {
        // Unsubscribing first keeps repeated calls from adding each handler twice. Removing a
        // handler that was never added has no effect.
        LoseGamepadFocus();
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;
        GamepadInputManagerMap.instance.yEvent += KeyY;
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;  
        GamepadInputManagerMap.instance.yEvent -= KeyY;
    }

    void InitMapIcons()
    {
        activeMapIcons = new List<MapLocation>();
        currentMapIcon = null;

        activeMapIcons = MapMasterControl.instance.chapterSequence.GetActiveMapLocations();
    }

    public void KeyUp()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled) return;
        SelectMapIconInDirection(Position.TOP_CENTRE);
    }

    public void KeyDown()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled) return;
        SelectMapIconInDirection(Position.BOTTOM_CENTRE);
    }

    public void KeyLeft()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled) return;
        SelectMapIconInDirection(Position.CENTRE_LEFT);
    }

    public void KeyRight()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled) return;
        // Right is the only direction that leaves the picker. It does so when no location lies
        // further right.
        if (!SelectMapIconInDirection(Position.CENTRE_RIGHT)) {
            Deactivate();
            UITransitionMapNavigation.instance.TakeGamepadFocus();
        }
    }

    public void KeySubmit()
    {
        if (!GamepadInputManagerMap.instance.gamepadInputEnabled) return;
        if (currentMapIcon) {
            currentMapIcon.Clicked();
        }
    }

    public void KeyY()
    {
        // Unlike the other keys, this one skips the gamepadInputEnabled check. It acts only while
        // the overlay is hidden.
        if (!MapInfoOverlay.instance.isShowing) {
            Deactivate();
            UITransitionMapInfoOverlay.instance.Activate();
            MapInfoOverlay.instance.Show();
        }
    }

    bool SelectMapIconInDirection(Position pos)
    {
        MapLocation targetIcon = GetBestMapIconInDirection(pos);
        if (targetIcon != null)
        {
            SelectMapIcon(targetIcon);
            return true;
        }
        else
        {
            Debug.Log("no map icon in direction: " + pos.ToString());
            return false;
        }
    }

    void SelectMapIcon(MapLocation icon, bool instant = false)
    {
        currentMapIcon = icon;
        StartCoroutine(MoveIndicatorTo(icon.buttonCharacterIcon.transform.position, instant));
    }

    /// <summary>
    /// Scans every active location except the current one. It keeps the nearest by straight-line
    /// distance among those strictly on the requested side, and only one axis is compared. Example:
    /// from (0,0), with candidates at (-1,0), (3,0) and (1,4), Right picks (1,4), which is about
    /// 4.12 away, over (3,0), which is 3 away. Only (-1,0) fails the side test.
    /// </summary>
    MapLocation GetBestMapIconInDirection(Position pos)
    {
        MapLocation best = null;
        float d = float.PositiveInfinity;
        if (currentMapIcon != null) {
            for (int i = 0; i < activeMapIcons.Count; i++) {
                if (activeMapIcons[i] != currentMapIcon) {
                    float iconD = Vector3.Distance(currentMapIcon.transform.position, activeMapIcons[i].transform.position);
                    if (iconD < d) {
                        if ((pos == Position.CENTRE_LEFT && activeMapIcons[i].transform.position.x < currentMapIcon.transform.position.x) ||
                            (pos == Position.CENTRE_RIGHT && activeMapIcons[i].transform.position.x > currentMapIcon.transform.position.x) ||
                            (pos == Position.TOP_CENTRE && activeMapIcons[i].transform.position.y > currentMapIcon.transform.position.y) ||
                            (pos == Position.BOTTOM_CENTRE && activeMapIcons[i].transform.position.y < currentMapIcon.transform.position.y))
                        {
                            best = activeMapIcons[i];
                            d = iconD;
                        }
                    }
                }
            }
        } else {
            // Without a current location the result is null, which the caller treats as no
            // location in that direction.
            Debug.LogError("Trying to find a neighbour mapIcon but no reference icon set.");
        }
        return best;
    }

    /// <summary>
    /// Moves the indicator from its current position to newPos with easeInOutCirc. t is the elapsed
    /// time divided by 0.1 seconds, clamped to 1. At 60 fps the move takes about six frames. With
    /// instant set, the timer starts at the full duration, so the first step lands on newPos.
    /// </summary>
    IEnumerator MoveIndicatorTo(Vector3 newPos, bool instant = false)
    {
        float timer = 0f;
        float t = 0f;
        float duration = 0.1f;
        if (instant) timer = duration;
        WaitForEndOfFrame wait = new WaitForEndOfFrame();
        Vector3 originalPos = currentIconIndicator.transform.position;
        while (t < 1.0f)
        {
            timer += Time.deltaTime;
            t = Mathf.Clamp01(timer/duration);
            float tween = EaseHelper.GetTweenValue(0,1,t,EaseHelper.EaseType.easeInOutCirc);
            Vector3 pos = Vector3.Lerp(originalPos, newPos, tween);
            currentIconIndicator.transform.position = pos;
            yield return wait;
        }
        yield return null;
    }
}
