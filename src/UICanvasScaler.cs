using UnityEngine;

/// <summary>
/// Affects the height of the canvas. The width is determined based on the screen ratio
/// Placed on a canvas
/// Useful for global transitions that put stuff off-screen (transitions in/out of a game for e.g)
/// Keep the ySize constant (e.g. screen height as seen nby orthographic camera) but adjust the width
/// Means we're not scaling pixels along the y axis (which we want to avoid)
/// </summary>
[RequireComponent(typeof(RectTransform))]
[ExecuteInEditMode]
public class UICanvasScaler : MonoBehaviour {
	// Total height for the canvas (through its CanvasScaler)
	public float ySize = 18.4f;
	void Awake()
	{
		UpdateWidth ();
	}
	/// <summary>
	/// Runs only in the editor outside play mode so the width follows the game view while editing;
	/// at runtime it is set once in Awake.
	/// </summary>
	void Update() {
		if (Application.isPlaying == false && Application.isEditor)
			UpdateWidth ();
	}
	
	/// <summary>
	/// Both force values at 0 mean use the main camera's pixel size; any other pair sets the ratio
	/// directly.
	/// </summary>
	public void UpdateWidth(int forceWidth = 0, int forceHeight = 0) {
		float screenRatio;
		if (forceWidth == 0 && forceHeight == 0) {
			screenRatio = (float)(Camera.main.pixelWidth) / (float)(Camera.main.pixelHeight);
		} else {
			screenRatio = (float)forceWidth / (float)forceHeight;
		}
		
		// A 0/0 ratio gives NaN, for example a camera with no size yet, so 4:3 is used instead of
		// a NaN width.
		if (float.IsNaN(screenRatio) == true) {
			Debug.LogWarning("UICanvasScaller.UpdateWidth(): screenRatio is NaN. Manually setting to 4:3");
			screenRatio = 4.0f / 3.0f;
		}
		RectTransform rt = transform as RectTransform;
		float newWidth =  ySize * screenRatio;
		rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, newWidth);
	}
} // class
