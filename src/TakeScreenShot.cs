/*
 * Saves a timestamped screenshot under assetPath when J is pressed or the takeScreenShotNow
 * inspector flag is ticked; this also works in edit mode.
 */
using System;
using UnityEngine;

[ExecuteInEditMode]
public class TakeScreenShot : MonoBehaviour
{
	public int resolutionMultiplier = 1;
	public bool takeScreenShotNow;
	public string baseScreenName = "ScreenShot";

	public string assetPath = "D:/Projects/depot/Development/TTE/ScreenShots/";


    private void Update()
    {
        if(Input.GetKeyDown(KeyCode.J) || takeScreenShotNow)
		{
			// Cleared first so that ticking the flag takes only one shot.
			takeScreenShotNow = false;
			var path = assetPath +  baseScreenName + DateTime.Now.ToString("yyyy-MM-dd_HH-mm-ss") + ".png";
			print("DID TAKE SCREEN SHOT: " + path);
			ScreenCapture.CaptureScreenshot(path, resolutionMultiplier);
		}
    }
}
