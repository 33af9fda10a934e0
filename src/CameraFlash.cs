/*
 * Plays a short white screen flash on a child renderer. Activate restarts the fade and can take a
 * callback that runs when the fade ends. Deactivate stops the fade at once and hides the renderer.
 */
using UnityEngine;

public class CameraFlash : MonoBehaviour
{
	private Renderer myRenderer;
	/// <summary>
	/// Speed in lerp units per second, so a full fade takes 0.75 s; at 60 fps each frame adds about
	/// 0.022.
	/// </summary>
	private float flashSpeed = 1/0.75f;
	private Color colorWhite;
	private Color colorOff;

	void Awake()
	{
		myRenderer = GetComponentInChildren<Renderer>();
		myRenderer.sortingLayerName = "UIOverlay";
		myRenderer.enabled = false;

		colorWhite = Color.white;
		// colorOff is the same white with alpha 0, so the fade only changes transparency.
		colorOff = colorWhite;
		colorOff.a = 0;
	}

	public void Activate(System.Action callBack = null)
	{
		// Stopping running coroutines first means a second Activate restarts the fade instead of
		// running two fades at once.
		StopAllCoroutines();
		StartCoroutine(FlashMe(callBack));
	}

	System.Collections.IEnumerator FlashMe(System.Action callBack)
	{
		myRenderer.enabled = true;

		float lerp = 0;
		while (lerp < 1)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime*flashSpeed);
			// The lerp is clamped to 1, so the last frame always writes the fully transparent
			// colour before the renderer is hidden.
			myRenderer.material.SetColor("_TintColor", Color.Lerp(colorWhite, colorOff, lerp));
			yield return null;
		}

		myRenderer.enabled = false;

        if(callBack != null)
        {
            callBack();
        }
	}

    public void Deactivate()
    {
        StopAllCoroutines();
        myRenderer.enabled = false;
    }
}
