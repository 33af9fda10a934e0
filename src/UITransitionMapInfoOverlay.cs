/*
 * Runs gamepad and exit-button input for the map info overlay. Activate subscribes to the input
 * manager's cancel, Y, direction and submit events. When gamepad input is enabled, it also places
 * the indicator on the overlay's first location button. Direction keys jump the indicator to the
 * nearest button on that side. Submit opens or closes the location info panel, and cancel or Y run
 * the exit logic. Deactivate unsubscribes and gives focus back to map navigation.
 */
using UnityEngine;

public class UITransitionMapInfoOverlay : UITransition {
    private static UITransitionMapInfoOverlay pInstance;
    public static UITransitionMapInfoOverlay instance {
        get {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionMapInfoOverlay>();
            }
            return pInstance;
        }
    }
    void OnDisable() {
        pInstance = null;
    }
    /// <summary>
    /// The instance is set as soon as this object is enabled, so the property needs no search while
    /// it stays enabled.
    /// </summary>
    void OnEnable() {
        pInstance = this;
    }

    public UIButtonSimple exitButton;

    // indication that a button is being hovered
    public Transform currentLocationIndicator;
    /// <summary>
    /// Stays null until SelectLocation runs. Direction searches and submit both need it to be set.
    /// </summary>
    MapInfoOverlayLocationButton currentLocationButton;

    protected override void Awake() {
        base.Awake();
        if (exitButton) exitButton.clickEvents += OnClickExitButton;
    }

    internal override void Activate()
    {
        base.Activate();
        TakeGamepadFocus();
    }

    public override void Deactivate()
    {
        base.Deactivate();
        LoseGamepadFocus();

        UITransitionMapNavigation.instance.TakeGamepadFocus();
    }
    
    public void OnClickExitButton() {
        if (!MapInfoOverlay.instance.IsClickable()) return;

        MapInfoOverlay.instance.Click();
        // Shows the overlay and activates the location info panel if the overlay is hidden.
        // Otherwise it closes the panel and hides the overlay.
        if (!MapInfoOverlay.instance.isShowing) {
            UITransitionLocationInfo.instance.Activate();
            MapInfoOverlay.instance.Show();
        } else {
            UITransitionLocationInfo.instance.Deactivate();
            MapInfoOverlay.instance.Hide();
        }

        // Runs on every exit click, so after each toggle focus goes back to map navigation.
        Deactivate();
    }

    #region gamepad 
    public override void TakeGamepadFocus()
    {
        // Removing before adding keeps each handler subscribed only once, however often focus is
        // taken.
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        GamepadInputManagerMap.instance.yEvent -= KeyY;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;

        GamepadInputManagerMap.instance.cancelEvent += KeyCancel;
        GamepadInputManagerMap.instance.yEvent += KeyY;
        GamepadInputManagerMap.instance.leftEvent += KeyLeft;
        GamepadInputManagerMap.instance.rightEvent += KeyRight;
        GamepadInputManagerMap.instance.upEvent += KeyUp;
        GamepadInputManagerMap.instance.downEvent += KeyDown;
        GamepadInputManagerMap.instance.submitEvent += KeySubmit;

        // With gamepad input off, the indicator is hidden and the current selection is left as it
        // was.
        if (GamepadInputManagerMap.instance.gamepadInputEnabled) {
            currentLocationIndicator.gameObject.SetActive(true);
            // Requires the overlay to have at least one location button.
            SelectLocation(MapInfoOverlay.instance.locationImages[0]);
        } else {
            currentLocationIndicator.gameObject.SetActive(false);
        }
    }

    public override void LoseGamepadFocus()
    {
        GamepadInputManagerMap.instance.cancelEvent -= KeyCancel;
        GamepadInputManagerMap.instance.yEvent -= KeyY;
        GamepadInputManagerMap.instance.leftEvent -= KeyLeft;
        GamepadInputManagerMap.instance.rightEvent -= KeyRight;
        GamepadInputManagerMap.instance.upEvent -= KeyUp;
        GamepadInputManagerMap.instance.downEvent -= KeyDown;
        GamepadInputManagerMap.instance.submitEvent -= KeySubmit;

        // The selection is cleared only when gamepad input is enabled. Otherwise it survives until
        // the next focus.
        if (GamepadInputManagerMap.instance.gamepadInputEnabled) {
            currentLocationIndicator.gameObject.SetActive(false);
            currentLocationButton = null;
        }
    }

    public void KeyCancel() {
        OnClickExitButton();
    }

    /// <summary>
    /// Y behaves exactly like cancel.
    /// </summary>
    public void KeyY()
    {
        KeyCancel();
    }

    public void KeyLeft()
    {
        SelectLocationInDirection(Position.CENTRE_LEFT);
    }

    public void KeyRight()
    {
        SelectLocationInDirection(Position.CENTRE_RIGHT);
    }

    public void KeyUp()
    {
        SelectLocationInDirection(Position.TOP_CENTRE);
    }

    public void KeyDown()
    {
        SelectLocationInDirection(Position.BOTTOM_CENTRE);
    }

    public void KeySubmit()
    {
        // The else belongs to the inner if, so without a selection nothing happens. Closing here
        // uses the parameterless Deactivate, which turns raycasts back on but does not restore the
        // button labels.
        if (currentLocationButton != null)
            if (!UITransitionLocationInfo.instance.isActivated)
                currentLocationButton.OnClick();
            else UITransitionLocationInfo.instance.Deactivate();
    }

    void SelectLocationInDirection(Position pos)
    {
        MapInfoOverlayLocationButton targetLocation = GetNearestLocationInDirection(pos);
        if (targetLocation != null) {
            SelectLocation(targetLocation); 
        } else {
            Debug.Log("no location found in direction: " + pos);
        }
    }

    void SelectLocation(MapInfoOverlayLocationButton location) {
        currentLocationButton = location;
        // Jumps straight to the button, with no tween.
        currentLocationIndicator.transform.position = currentLocationButton.transform.position;
    }

    /// <summary>
    /// Applies the same nearest-on-that-side rule to the overlay's location buttons. Distance is
    /// tested first and side second, and a button offset on both axes counts for both of its sides.
    /// </summary>
    MapInfoOverlayLocationButton GetNearestLocationInDirection(Position pos){
        MapInfoOverlayLocationButton best = null;
        float d = float.PositiveInfinity;
        if (currentLocationButton != null) {
            for (int i = 0; i < MapInfoOverlay.instance.locationImages.Length; i++) {
                if (MapInfoOverlay.instance.locationImages[i] != currentLocationButton) {
                    float iconD = Vector3.Distance(currentLocationButton.transform.position, MapInfoOverlay.instance.locationImages[i].transform.position);
                    if (iconD < d) {
                        if ((pos == Position.CENTRE_LEFT && MapInfoOverlay.instance.locationImages[i].transform.position.x < currentLocationButton.transform.position.x) ||
                            (pos == Position.CENTRE_RIGHT && MapInfoOverlay.instance.locationImages[i].transform.position.x > currentLocationButton.transform.position.x) ||
                            (pos == Position.TOP_CENTRE && MapInfoOverlay.instance.locationImages[i].transform.position.y > currentLocationButton.transform.position.y) ||
                            (pos == Position.BOTTOM_CENTRE && MapInfoOverlay.instance.locationImages[i].transform.position.y < currentLocationButton.transform.position.y))
                        {
                            best = MapInfoOverlay.instance.locationImages[i];
                            d = iconD;
                        }
                    }
                }
            }
        } else {
            Debug.LogError("Trying to find a neighbour LocationImage but no reference icon set.");
        }
        return best;
    }


    #endregion
}
