/*
 * Saves full-screen PNG screenshots, with an optional camera flash. TakeScreenshot only sets a
 * flag, and only if at least MinTimeBetweenClicks has passed since the last accepted request. The
 * next OnPostRender does the capture. It reads the screen into a texture, writes the file under
 * persistentDataPath, starts the flash and calls the stored callback. The script must sit on a
 * camera for OnPostRender to run.
 */
using System;
using System.IO;
using UnityEngine;

public class ScreenshotHelper : MonoBehaviour {
    public bool useFlashEffect = false;
    /// <summary>
    /// Seven placeholders; the last one gets milliseconds divided by 100, a single digit 0 to 9.
    /// Numbers are not zero-padded, so 14:05:09.734 gives "14-5-9-7".
    /// </summary>
    private string fileName = "/SavedScreen_{0}-{1}-{2}-{3}-{4}-{5}-{6}.png"; // year-month-day_hr-min-sec
    private bool isTakingScreenshot = false;
    internal System.Action onScreenShotDone;

    public float MinTimeBetweenClicks = 0.3f;
    CameraFlash cameraFlash;
    float timeSinceButtonClick;

    // Use this for initialization
    void Awake()
    {
        if (useFlashEffect)
        {
            cameraFlash = Instantiate(Resources.Load<CameraFlash>("CameraFlash"));
            if (cameraFlash)
            {
                cameraFlash.transform.parent = this.transform;
                cameraFlash.transform.localRotation = Quaternion.identity;
                cameraFlash.transform.localPosition = Vector3.zero;
            }
        }

        // Starting at the limit lets the first request through at once.
        timeSinceButtonClick = MinTimeBetweenClicks;
    }

	public void OnPostRender()
	{
        // The click timer only advances when this camera renders.
        timeSinceButtonClick += Time.deltaTime;

		if (isTakingScreenshot == false)
        {
            return;
        }

		// Cleared before capturing, so each accepted request saves exactly one image.
		isTakingScreenshot = false;

		string screenShotPath = Application.persistentDataPath + fileName;
		Texture2D texture = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		texture.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		texture.Apply();

		byte[] bytes;
		bytes = texture.EncodeToPNG();

		// The texture is only needed for encoding, so it is destroyed straight after.
		Destroy(texture);
	
		string saveScreenshot = string.Format(screenShotPath, DateTime.Today.Year, DateTime.Today.Month, DateTime.Today.Day, DateTime.Now.Hour, DateTime.Now.Minute, DateTime.Now.Second, DateTime.Now.Millisecond / 100);

		File.WriteAllBytes(saveScreenshot, bytes);
		Debug.Log("screenshot taken. " + saveScreenshot);

		if (useFlashEffect && cameraFlash)
		{
			cameraFlash.Activate();
		}

        if(onScreenShotDone != null)
        {
            onScreenShotDone();
        }
	}

    public bool TakeScreenshot(System.Action flashCompleteCallback = null)
    {
        
        Debug.Log("In TakeScreenshot()...");

        if (timeSinceButtonClick >= MinTimeBetweenClicks)
        {
			Debug.Log("Taking screenshot!");
			if (cameraFlash)
			{
				// A flash still fading from an earlier shot is hidden so it does not appear in the
				// new image.
				cameraFlash.Deactivate();
			}

            // Replaces any earlier callback. It runs right after the file is written, while the
            // flash has only just started.
            onScreenShotDone = flashCompleteCallback;
			isTakingScreenshot = true;
            timeSinceButtonClick = 0f;
            return true;
        }

        return false;
    }

}
