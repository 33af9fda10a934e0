/*
 * Shows and hides an information overlay over the chapter map: a darkened full-screen image plus
 * location images that fade in and out. Show hides the location buttons, switches the navigation
 * to info mode, stops and clears every playing particle system, and darkens. Hide restarts those
 * particle systems, fades back, and restores the buttons and navigation. Both restart a short
 * click cooldown that IsClickable checks. The fades run as coroutines, which Show and Hide stop
 * before starting new ones, and they act on the group selected by currentOverlayGroupKey.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class MapInfoOverlay : MonoBehaviour 
{
    /// <summary>
    /// Falls back to a scene search when nothing is cached; OnEnable and OnDisable tie the cached
    /// reference to the enabled component.
    /// </summary>
    public static MapInfoOverlay instance 
    {
        get 
        {
            if (pInstance == null) 
            {
                pInstance = FindObjectOfType<MapInfoOverlay>();
            }
            return pInstance;
        }
    }
    static MapInfoOverlay pInstance;

    void OnEnable()
    {
        pInstance = this;
    }

    void OnDisable()
    {
        pInstance = null;
    }

    public Image darkenOverlay;
    public float darkenInterval = 0.25f;
    public float darkenAlpha = 0.8f;

    public MapInfoOverlayLocationButton[] locationImages;

    public List<OverlayItemsGroup> overlayItemsGroup;

    string currentOverlayGroupKey;

    /// <summary>
    /// Seconds after Show or Hide before IsClickable returns true again.
    /// </summary>
    private const float clickMinThreshold = 0.2f;
    private float clickTimer;
    

    public bool isShowing { get; private set; }

    void Start()
    {   
        clickTimer = 0f;

        // Location images start hidden until the first darken.
        AllLocationImagesEnabled(false, locationImages);

        // Start replaces whatever list the Inspector held with a single Default group built from
        // locationImages, so GetCurrentItems returns these images while that list is unchanged.
        OverlayItemsGroup group = new OverlayItemsGroup();
        group.overlayKey = "Default";
        currentOverlayGroupKey = "Default";
        group.locationItems = locationImages;

        overlayItemsGroup = new List<OverlayItemsGroup>();
        overlayItemsGroup.Add(group);
    }

    void Update()
    {
        if (clickTimer > 0f)
        {
            // Example: after Click sets 0.2, about twelve frames at 60 fps bring it down, and
            // Clamp01 stops it at exactly 0 so the equality test in IsClickable can succeed.
            clickTimer = Mathf.Clamp01(clickTimer -= Time.deltaTime);
        }
    }

    /// <summary>
    /// Stops player from double-clicking the button to toggle it too fast.
    /// </summary>
    public bool IsClickable() 
    {
        return (clickTimer == 0f);
    }

    /// <summary>
    /// Resets our timer
    /// </summary>
    public void Click() 
    {
        clickTimer = clickMinThreshold;
    }

    public bool IsOverlayEnabled()
    {
        return (isShowing);
    }

    public void Show()
    {
        Click();

        // play sound
        MasterAudio.PlaySoundAndForget("MapInfoShow");

        // Stopping coroutines first keeps a fade left over from the previous Hide from fighting
        // the new one.
        StopAllCoroutines();

        MapMasterControl.instance.chapterSequence.SetLocationButtonsHidden(true, 0f);


        UITransitionMapNavigation.instance.SetupForInfo();

        isShowing = true;
        

        particlesToManage = new List<ParticleSystem>();
        // Only systems playing at this moment are recorded, so Hide restarts just those and leaves
        // systems that were already stopped alone.
        foreach (ParticleSystem sys in FindObjectsOfType<ParticleSystem>())
        {
            if (sys.isPlaying)
            {
                particlesToManage.Add(sys);
                sys.Stop();
                // Clear removes particles already emitted, not just future emission.
                sys.Clear();
            }
        }
        DarkenOverlay(true);
        
    }

    List<ParticleSystem> particlesToManage;

    public void Hide()
    {
        Click();

        // play sound
        MasterAudio.PlaySoundAndForget("MapInfoHide");

        StopAllCoroutines();

        isShowing = false;
        foreach (ParticleSystem sys in particlesToManage)
        {
            sys.Play();
        }

        DarkenOverlay(false);
        MapMasterControl.instance.chapterSequence.SetLocationButtonsHidden(false, 0.2f);

        UITransitionMapNavigation.instance.ResetFromInfo();
    }

    public void DarkenOverlay(bool darken, bool immediate = false) 
    {
        MapInfoOverlayLocationButton[] currItems = GetCurrentItems();

        Color finalColor = darkenOverlay.color;
        finalColor.a = (darken) ? darkenAlpha : 0f;

        if (darken)
        {
            AllLocationImagesEnabled(true, currItems);
        }

        // Example: darkening with darkenInterval 0.25 fades the overlay alpha from its current
        // value to 0.8 over 0.25 s; the immediate option uses a tiny interval, so the change lands
        // on the next frame.
        StartCoroutine(LerpOverlayCol(finalColor, (immediate) ? 0.0001f : darkenInterval));

        // Location images fade to opaque white when darkening and to full transparency otherwise.
        finalColor = Color.white;
        if (darken == false)
        {
            finalColor.a = 0f;
        }

        StartCoroutine(LerpLocationsCol(finalColor, (immediate) ? 0.0001f : darkenInterval, currItems));

        AllLocationRaycastTarget(darken);

    }

    private IEnumerator LerpOverlayCol(Color finalColor, float interval)
    {
        Color origColor = darkenOverlay.color;
        float timer = 0f;
        float curLerpValue = 0f;
        while (timer < interval)
        {
            timer += Time.deltaTime;
            curLerpValue = Mathf.Clamp01(timer / interval);

            Color currentCol = Color.Lerp(origColor, finalColor, curLerpValue);

            darkenOverlay.color = currentCol;

            yield return null;
        }       
    }

    MapInfoOverlayLocationButton[] GetCurrentItems()
    {
        for (int i = 0; i < overlayItemsGroup.Count; i++)
        {
            if (overlayItemsGroup[i].overlayKey == currentOverlayGroupKey)
            {
                return overlayItemsGroup[i].locationItems;
            }
        }
        // If no group matches the key, the first group is used.
        return overlayItemsGroup[0].locationItems;
    }

    private IEnumerator LerpLocationsCol(Color finalColor, float interval, MapInfoOverlayLocationButton[] currentItems)
    {
        // Every item fades from the first item's starting colour, so all of them share one colour
        // during and after the fade.
        Color origColor = currentItems[0].img.color;
        float timer = 0f;
        float curLerpValue = 0f;
        while (timer < interval)
        {
            timer += Time.deltaTime;
            curLerpValue = Mathf.Clamp01(timer / interval);

            for (int i = 0; i < currentItems.Length; i++)
            {
                Color currentCol = Color.Lerp(origColor, finalColor, curLerpValue);
                currentItems[i].img.color = currentCol;
            }

            yield return null;
        }

        // Images are hidden only after a fade to zero alpha runs to the end; a fade cut short by
        // StopAllCoroutines leaves them shown.
        if (finalColor.a == 0)
        {
            AllLocationImagesEnabled(false, currentItems);
        }
    }

    void AllLocationImagesEnabled(bool isEnabled, MapInfoOverlayLocationButton[] currentItems)
    {
        for (int i = 0; i < currentItems.Length; i++)
        {
            if (isEnabled)
            {
                // Each item receives its index in the array when shown.
                currentItems[i].Show(i);
            } else
            {
                currentItems[i].Hide();
            }
        }
    }

    public void AllLocationRaycastTarget(bool isTarget) 
    {
        MapInfoOverlayLocationButton[] currentItems = GetCurrentItems();
        foreach (MapInfoOverlayLocationButton item in currentItems)
        {
            item.img.raycastTarget = isTarget;
        }
    }
}

[System.Serializable]
public class OverlayItemsGroup
{
    public string overlayKey;
    public MapInfoOverlayLocationButton[] locationItems;
}
