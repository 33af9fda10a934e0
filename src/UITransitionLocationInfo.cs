/*
 * Shows the detail panel for one map location. Activate fills the image, title and text, and
 * rescales the image. It hides the label of every location button found in the scene, turns off
 * location raycasts through MapInfoOverlay, then sends a "mapLocInfo" analytics event. Both close
 * buttons lead to ClickExitButton, which restores the labels and raycasts.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Analytics;
using System.Collections.Generic;

public class UITransitionLocationInfo : UITransition
{
    private static UITransitionLocationInfo pInstance;
    /// <summary>
    /// Found by a scene search on first use and cached. OnDisable clears the cache, so the next
    /// access searches again.
    /// </summary>
    public static UITransitionLocationInfo instance {
        get {
            if (pInstance == null)
            {
                pInstance = GameObject.FindObjectOfType<UITransitionLocationInfo>();
            }
            return pInstance;
        }
    }
    void OnDisable() {
        pInstance = null;
    }
    public Image locationImage;
    public Text locationTitle;
    public Text locationText;
    public UIButtonSimple closeButton;
    public UIButtonSimpleRaw closeBackgroundButton;

    MapInfoOverlayLocationButton[] allLocButtons;
    protected override void Awake() {
        if (closeButton)
		{
			closeButton.clickEvents += ClickExitButton;
		}
        if (closeBackgroundButton)
        {
            closeBackgroundButton.clickEvents += ClickExitButton;
        }
        base.Awake ();
    }
    public void Activate(Sprite locationSprite, string locTitle, string locText, float scaleScalar) {
        MapInfoOverlay.instance.Click();
        // The button array is cached after the first search that finds any buttons.
        // Deactivate(bool) relies on Activate having filled it.
        if (allLocButtons == null || allLocButtons.Length == 0) {
            allLocButtons = GameObject.FindObjectsOfType<MapInfoOverlayLocationButton>();
        }
        MapInfoOverlay.instance.AllLocationRaycastTarget(false);
        for (int i = 0; i < allLocButtons.Length; i++) {
            allLocButtons[i].ShowText(false);
        }
        locationImage.sprite = locationSprite;
        locationImage.SetNativeSize();
        // A scalar of 1 keeps the sprite's native size. For example, 0.5 turns a 400x200 sprite
        // into 200x100.
        if (scaleScalar != 1) {
            Vector2 currSize = locationImage.rectTransform.sizeDelta;
            currSize.x *= scaleScalar;
            currSize.y *= scaleScalar;
            locationImage.rectTransform.sizeDelta = currSize;
        }
        locationTitle.text = locTitle;
        locationText.text = locText;
        
        Activate();
        
        Dictionary<string, object> eventData = new Dictionary<string, object>();
         eventData["loc"] = locTitle;
         Analytics.CustomEvent("mapLocInfo", eventData);
    }
    public void Deactivate(bool showText) {
        if (showText) {
            for (int i = 0; i < allLocButtons.Length; i++) {
                allLocButtons[i].ShowText(true);
            }
        }
        Deactivate();
    }
    /// <summary>
    /// Every close path ends here, so location raycasts come back on even when the labels are not
    /// restored.
    /// </summary>
    public override void Deactivate () {
        MapInfoOverlay.instance.AllLocationRaycastTarget(true);
        base.Deactivate ();
    }
	
    public void ClickExitButton() {
        // While MapInfoOverlay reports it is not clickable, the click is ignored.
        if (!MapInfoOverlay.instance.IsClickable()) return;
        MapInfoOverlay.instance.Click();
        Deactivate (true);
    }
}
