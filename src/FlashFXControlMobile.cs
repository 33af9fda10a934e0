using UnityEngine;
using System.Collections;

/// <summary>
/// Represents the control script which links to a capturing camera and handles the various visual effects tied to flash FX for Unity 5.0+ and mobile platforms.
/// </summary>
public class FlashFXControlMobile : FlashFXControl
{
	//Members
						
	public Renderer quadRenderer;
	
	/// <summary>
	/// The FlashFX camera, which handles the image capture
	/// </summary>
	public Camera fxCamera;
	/// <summary>
	/// The main game camera, so we can set this to be captured by the fxCamera
	/// </summary>
	public Camera mainCamera;

	public Material materialAdd;
	public Material materialMultiply;
	public Material materialBlend;

	public LayerMask maskScreen;
	public LayerMask maskLightmapped;

	//Private Variables
	private int cameraLayerMask;
	private CameraClearFlags origMainCameraClearFlags;
	private bool inArMode;
	
	/// <summary>
	/// The effect camera and quad stay off until a flash or fade starts.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		
		quadRenderer.enabled = false;
		fxCamera.enabled = false;
		fxCamera.clearFlags = CameraClearFlags.Depth;

        fxCamera.renderingPath = RenderingPath.Forward;

		// Taken once at startup; later changes to the main camera mask are overwritten by each
		// effect.
		cameraLayerMask = mainCamera.cullingMask;

		// Read once, so an AR mode switch after Awake is not picked up here.
		inArMode = MasterControl.instance.inARMode;
	}

	public override void Activate(Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour)
	{
		// A locking fade blocks ordinary flashes until ResetColor runs.
		if (lockedByCustomFX)
		{
			return;
		}

		StopAllCoroutines();
		
		if (inArMode)
		{
			// In AR the effect camera copies the main camera projection so the quad lines up with
			// the camera feed.
			fxCamera.projectionMatrix = mainCamera.projectionMatrix;
		}

		if (inArMode)
		{
			//have to make sure the quad isn't too near the camera, so lets' move it away slightly
			Vector3 camPosition = fxCamera.transform.position;
			Vector3 dir = quadRenderer.transform.position - camPosition;
			// The quad is pulled to 0.15 units from the camera along its current direction.
			Vector3 offset = dir.normalized * 0.15f;
			Vector3 newPos = camPosition + offset;

			quadRenderer.transform.position = newPos;
		}

		quadRenderer.enabled = true;
		fxCamera.enabled = true;
		
		//setup camera to use correct layer mask
		mainCamera.cullingMask = cameraLayerMask;
		// Recorded before overwriting so Flash can restore it; a second call while an effect is
		// active keeps the value already recorded.
		if (fxCamera.clearFlags == CameraClearFlags.Depth)
			origMainCameraClearFlags = mainCamera.clearFlags;
		// The main camera only clears depth, and the effect camera takes over the original clear
		// mode, so it draws first.
		mainCamera.clearFlags = CameraClearFlags.Depth;
		
		fxCamera.clearFlags = origMainCameraClearFlags;

		if (renderBehaviour == RenderBehaviour.LightmappedGeo)
		{
			//need to exclude AROccluder layer in AR mode
			if (inArMode)
			{
				// Each removal clears one layer bit from the main camera mask.
				mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("AROcclusion"));	
			}

			//exclude geo using real-time lighting
			mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("LightMapped"));
			mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("FlashFXLit"));
			quadRenderer.gameObject.layer = LayerMask.NameToLayer("FlashFX");
		}
		else
		{
			//display color on top of everything
			quadRenderer.gameObject.layer = LayerMask.NameToLayer("Default");
		}

		SetMaterial(behaviour);
		//set the mesh to use the material
		quadRenderer.sharedMaterial.SetColor("_TintColor", colorGradient.Evaluate(0.0f));
		
		//start the effect
		StartCoroutine(Flash(colorGradient, time));
	}

	private void SetMaterial(ColorBehaviour behaviour)
	{
		switch (behaviour)
		{
			case (ColorBehaviour.Add):
				quadRenderer.sharedMaterial = materialAdd;
				break;
			case (ColorBehaviour.Blend):
				quadRenderer.sharedMaterial = materialBlend;
				break;
			case (ColorBehaviour.Multiply):
				quadRenderer.sharedMaterial = materialMultiply;
				break;
		}
	}

	private IEnumerator Flash(Gradient colorGradient, float time)
	{
		float lerp = 0;
		// Zero time gives infinity and the flash ends in one frame.
		float speed = 1/ time;

		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01 (lerp + Time.deltaTime * speed);

			quadRenderer.sharedMaterial.SetColor ("_TintColor", colorGradient.Evaluate (lerp));
			yield return null;
		}

		quadRenderer.enabled = false;
		fxCamera.enabled = false;

		//return back to original settings
		mainCamera.cullingMask = cameraLayerMask;
		mainCamera.clearFlags = origMainCameraClearFlags;
		fxCamera.clearFlags = CameraClearFlags.Depth;
	}

	public override void FadeToColor(Color color, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour, bool lockoutOtherFX = false)
	{
		FadeToColor(ColorToGradient(color), time, behaviour, renderBehaviour, lockoutOtherFX);
	}

	public override void FadeToColor(Gradient colorGradient, float time, ColorBehaviour behaviour, RenderBehaviour renderBehaviour, bool lockoutOtherFX = false)
	{
		// Set before the fade starts; only ResetColor clears it.
		lockedByCustomFX = lockoutOtherFX;
		StopAllCoroutines();
		
		if (inArMode)
		{
			fxCamera.projectionMatrix = mainCamera.projectionMatrix;
		}
		
		if (inArMode)
		{
			//have to make sure the quad isn't too near the camera, so lets' move it away slightly
			Vector3 camPosition = fxCamera.transform.position;
			Vector3 dir = quadRenderer.transform.position - camPosition;
			Vector3 offset = dir.normalized * 0.15f;
			Vector3 newPos = camPosition + offset;
			
			quadRenderer.transform.position = newPos;
		}
		
		quadRenderer.enabled = true;
		fxCamera.enabled = true;
		
		//setup camera to use correct layer mask
		mainCamera.cullingMask = cameraLayerMask;
		if (fxCamera.clearFlags == CameraClearFlags.Depth)
			origMainCameraClearFlags = mainCamera.clearFlags;
		mainCamera.clearFlags = CameraClearFlags.Depth;
		
		fxCamera.clearFlags = origMainCameraClearFlags;
		
		if (renderBehaviour == RenderBehaviour.LightmappedGeo)
		{
			//need to exclude AROccluder layer in AR mode
			if (inArMode)
			{
				mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("AROcclusion"));	
			}
			
			//exclude geo using real-time lighting
			mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("LightMapped"));
			mainCamera.cullingMask &= ~(1 << LayerMask.NameToLayer("FlashFXLit"));
			quadRenderer.gameObject.layer = LayerMask.NameToLayer("FlashFX");
		}
		else
		{
			//display color on top of everything
			quadRenderer.gameObject.layer = LayerMask.NameToLayer("Default");
		}
		
		SetMaterial(behaviour);
		
		// Without reset the quad and cameras stay in the faded state after the routine ends.
		StartCoroutine(FadeToColorRoutine(colorGradient, time, false));
	}

	public override void ResetColor(float time)
	{
		StopAllCoroutines();
		lockedByCustomFX = false;
		// Fades toward white, which then hides the quad and restores both cameras and occluder
		// layers.
		StartCoroutine(FadeToColorRoutine(ColorToGradient(Color.white), time, true));
	}

	private IEnumerator FadeToColorRoutine(Gradient gradient, float time, bool resetOnComplete)
	{
		float lerp = 0;
		float speed = 1 / time;
		// Reading .material creates a per-renderer instance; startingColor is not used after this.
		Color startingColor = quadRenderer.material.GetColor("_TintColor");
		
		while (lerp < 1.0f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);
			quadRenderer.sharedMaterial.SetColor("_TintColor", gradient.Evaluate(lerp));
			yield return null;
		}
		
		if (resetOnComplete)
		{
			quadRenderer.enabled = false;
			fxCamera.enabled = false;
			
			//return back to original settings
			mainCamera.cullingMask = cameraLayerMask;
			mainCamera.clearFlags = origMainCameraClearFlags;
			fxCamera.clearFlags = CameraClearFlags.Depth;
			
			ResetSpecialCaseOcclusion();
		}
	}

	/// <summary>
	/// Two-key gradient from the current tint to the target, both colour and alpha. E.g. alpha 0.2
	/// to 1 reaches 0.6 halfway.
	/// </summary>
	private Gradient ColorToGradient(Color targetColor)
	{
		Color currentColor = quadRenderer.material.GetColor("_TintColor");

		Gradient tempGradient = new Gradient();
		GradientColorKey startColorKey = new GradientColorKey(currentColor, 0.0f);
		GradientColorKey endColorKey = new GradientColorKey(targetColor, 1.0f);
		GradientAlphaKey startAlphaKey = new GradientAlphaKey(currentColor.a, 0.0f);
		GradientAlphaKey endAlphaKey = new GradientAlphaKey(targetColor.a, 1.0f);

		tempGradient.SetKeys(new GradientColorKey[]{startColorKey, endColorKey}, new GradientAlphaKey[]{startAlphaKey, endAlphaKey});

		return tempGradient;
	}
}
