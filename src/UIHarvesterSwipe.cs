/*
 * Places a swipe effect over a field element on screen and keeps it there while the effect stays
 * activated. ActivateOnFieldElement moves it above the element's locator, plays the configured
 * sound, activates the trigger and starts KeepInPlace. KeepInPlace then re-projects the position
 * every frame. SetPositionFromWorldPosition converts a world point through the main camera's
 * viewport into the UI camera's world space.
 */
using UnityEngine;
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;

public class UIHarvesterSwipe : TriggerStandard
{
    public string sfx = "AnimeBlade";
    [SerializeField] private Vector3 offset = new Vector3(0, 1, 0);
    
    private static UIHarvesterSwipe pInstance;

    /// <summary>
    /// Falls back to a scene search when no enabled instance has registered itself.
    /// </summary>
    public static UIHarvesterSwipe instance
    {
        get
        {
            if (pInstance == null)
            {
                pInstance = FindObjectOfType<UIHarvesterSwipe>();
            }
            return pInstance;
        }
    }

    public bool debugDisable;
    private FieldElement targetFieldElement;

    void OnEnable ()
    {
        pInstance = this;    
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public void ActivateOnFieldElement(FieldElement fieldElement)
    {
        SetPositionFromWorldPosition(fieldElement.GetLocator().position + offset);
        MasterAudio.PlaySoundAndForget(sfx);

        Activate();

        targetFieldElement = fieldElement;
        StartCoroutine(KeepInPlace());
    }

    IEnumerator KeepInPlace()
    {
        // Capturing the target lets an older loop end once a newer activation replaces
        // targetFieldElement, so only the latest loop keeps moving the effect.
        var localTarget = targetFieldElement;

        while (isActivated && localTarget && localTarget == targetFieldElement)
        {
            SetPositionFromWorldPosition(localTarget.GetLocator().position + offset);
            yield return null;
        }
    }

    void SetPositionFromWorldPosition(Vector3 worldPosition)
    {
        var uiCamera = UIMaster.instance.uiCamera;
        var cam = Camera.main;
        var viewport = new Vector3();
        // The UI root's local z sets how far in front of the UI camera the converted point lands.
        viewport.z = UIMaster.instance.rootTransform.localPosition.z;

        Vector3 v = cam.WorldToViewportPoint(worldPosition);
        viewport.x = v.x; 
        viewport.y = v.y;

        Vector3 w = uiCamera.ViewportToWorldPoint(viewport);

        transform.position = w;
    }



}
