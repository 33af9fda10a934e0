using UnityEngine;

/*
    This class knows what platforms we've selected to build for. Later on if we can find a better/less hacky way
    to decide what platform we are building for, this is the only class we need to update. The rest of the game should just
    be able to know/search for PlatformUtility.isMobileRender or PlatformUtility.isMobilePlatform.
*/
public class PlatformUtility : MonoBehaviour
{
    public static bool isMobilePlatform
    {
        get
        {
            if (Application.isMobilePlatform)
            {
                return true;
            }
            else return false;
        }
    }

    public static bool isMobileRender
    {
        get
        {
            // Mobile render is true on a mobile device or when the active quality level is named
            // exactly "Fast", which lets desktop builds use the mobile path.
            return isMobilePlatform || QualitySettings.names[QualitySettings.GetQualityLevel()] == "Fast";
        }
    }
}
