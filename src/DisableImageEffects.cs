/*
 * Sets up a camera's post effects for the current render mode from PlatformUtility. Mobile-style
 * rendering turns off every PostEffectsBase on this object and its children and forces forward
 * rendering. Antialiasing is still applied from the saved setting on desktop hardware, including
 * desktop running the "Fast" quality level. Real mobile devices get no antialiasing.
 */
using UnityEngine;
using UnityStandardAssets.ImageEffects;

public class DisableImageEffects : PlatformUtility
{
    void Awake()
    {
        if (isMobileRender)
        {
            var effects = GetComponentsInChildren<PostEffectsBase>();
            foreach (var postEffect in effects)
            {
                postEffect.enabled = false;
            }

            if (!isMobilePlatform)
            {
                // This runs after the disabling loop, so an antialiasing component it turns on
                // stays on.
                ConfigureAntialiasing();
            }

            GetComponent<Camera>().renderingPath = RenderingPath.Forward;
        }
        else
        {
            ConfigureAntialiasing();
        }
    }

    /// <summary>
    /// Only looks for an Antialiasing component on this object; without one nothing changes.
    /// </summary>
    void ConfigureAntialiasing()
    {
        //config antialiasing effects
        var aa = GetComponent<Antialiasing>();
        if (aa != null)
        {
            var option = SaveControl.GetAntialiasingSetting();
            if (option == SaveControl.AntialiasingSetting.None)
            {
                aa.enabled = false;
                return;
            }

            if (option == SaveControl.AntialiasingSetting.Fast)
            {
                aa.enabled = true;
                aa.mode = AAMode.SSAA;
                return;
            }

            // Any setting other than None or Fast falls through to FXAA1PresetB.
            aa.enabled = true;
            aa.mode = AAMode.FXAA1PresetB;
        }
    }
}
