using UnityEngine;

public class DisableBufferFX : MonoBehaviour
{
    //this script is for use on camera object to limit the source of buffer blur issues.
    void Start()
    {
        // The instance check keeps this from failing in scenes loaded without SaveControl.
        if (SaveControl.instance && SaveControl.GetCameraBlurDisabled())
        {
            gameObject.SetActive(false);
        }
    }
}
