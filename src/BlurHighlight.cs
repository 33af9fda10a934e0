/*
 * Camera image effect that blurs the rendered frame and blends it with the sharp frame through a
 * mask texture, placed by a translation-scale matrix sent to the shader. It stays disabled until
 * ActivateForDamageOnTarget enables it and runs a two-second routine that fades the blur out while
 * keeping the blurred area over the target on screen. Awake builds the material and aspect fit
 * once; when image effects are unsupported or the saved setting turns blur off, rendering passes
 * through and activation returns at once.
 */
using UnityEngine;
using System.Collections;

[ExecuteInEditMode]
[RequireComponent (typeof (Camera))]
public class BlurHighlight : MonoBehaviour
{
	public Shader blurShader = null;
	private Material blurMaterial = null;

	[Range(0, 2)]
	public int downsample = 1;
	[Range(0.0f, 10.0f)]
	public float blurSize = 3.0f;
	private int blurIterations = 2;

    [Range(0.0f, 1.0f)]
    public float blurBlend = 1f;

    [Range(-1.0f, 1f)]
    public float xOffset = 1.0f;

    [Range(-1f, 1f)]
    public float yOffset = 1.0f;

    private Vector3 matrixScale;
    private Vector3 matrixOffset;

    private Transform currentDamageTarget;
    public Texture blurMask;

    private bool isDisabled;

    /// <summary>
    /// Disabled after setup either way; only ActivateForDamageOnTarget turns it on.
    /// </summary>
    void Awake()
    {
        // Disable if we don't support image effects or for graphical quality
        if (!SystemInfo.supportsImageEffects || SaveControl.GetCameraBlurDisabled())
        {
            isDisabled = true;
            enabled = false;
            return;
        }

        CheckResources();

        enabled = false;
    }

	/// <summary>
	/// Fits the quad to the screen width against the reference aspect: aspect is divided by it and
	/// capped at 1, and the leftover is split equally as an x offset. E.g. 1920x1080 gives 1.778 /
	/// 2.165 ≈ 0.821, so scale x 0.821 and offset ≈ 0.090.
	/// </summary>
	public void CheckResources () 
    {
		blurMaterial = new Material(blurShader);
        blurMaterial.SetTexture("_BlurMask", blurMask);

        float aspect = (float)Screen.width / (float)Screen.height;

        // reference aspect ratio
        float basisAspect = 2.1653333f;
        aspect /= basisAspect;

        aspect = Mathf.Min(1f, aspect);

        float difference = ((1f - aspect) / 2f);

        matrixOffset = new Vector3(difference, 0f, 0f);
        matrixScale = new Vector3(aspect, 1f, 1f);
    }

    /// <summary>
    /// Looks up the editor's GameView type by name through reflection, so it is only found where
    /// the UnityEditor assembly is loaded.
    /// </summary>
    public static Vector2 GetMainGameViewSize()
    {
        System.Type T = System.Type.GetType("UnityEditor.GameView,UnityEditor");
        System.Reflection.MethodInfo GetSizeOfMainGameView = T.GetMethod("GetSizeOfMainGameView", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
        System.Object Res = GetSizeOfMainGameView.Invoke(null, null);
        
        return (Vector2)Res;
    }

	// Performs one blur iteration.
	public void FourTapCone (RenderTexture source, RenderTexture dest, int iteration) {
		// Tap distance grows with the iteration: blurSize 3 gives 0.5 at iteration 0 and 3.5 at
		// iteration 1.
		float off = 0.5f + iteration*blurSize;
		Graphics.BlitMultiTap (source, dest, blurMaterial,
			new Vector2(-off, -off),
			new Vector2(-off,  off),
			new Vector2( off,  off),
			new Vector2( off, -off)
		);
	}
		
	// Called by the camera to apply the image effect
	public void OnRenderImage (RenderTexture source, RenderTexture destination) {
        // Pass-through keeps the camera output intact when Awake turned the effect off, in which
        // case no material was created.
        if (isDisabled)
        {
            Graphics.Blit(source, destination);
            return;
        }

        // for editor
        if (!Application.isPlaying)
        {
            // Outside play mode the aspect fit is recomputed each frame with the same arithmetic
            // as CheckResources.
            float aspect = (float)Screen.width / (float)Screen.height;

            // reference aspect ratio
            float basisAspect = 2.1653333f;
            aspect /= basisAspect;

            aspect = Mathf.Min(1f, aspect);

            float difference = ((1f - aspect) / 2f);

            matrixOffset = new Vector3(difference, 0f, 0f);
            matrixScale = new Vector3(aspect, 1f, 1f);
        }

        // set quad render matrix
        Matrix4x4 mat = new Matrix4x4();
        // The translation combines the aspect offset with the target-following offsets set by the
        // damage routine.
        mat.SetTRS(matrixOffset + new Vector3(xOffset, yOffset, 0f), Quaternion.identity, matrixScale);

        blurMaterial.SetMatrix("_QuadScale", mat);

        // Blur spread is divided by 2 to the power downsample; at downsample 1 and blurSize 3 the
        // parameter is (1.5, -1.5).
        float blurSizeValue = 1.0f / (1.0f * (1 << downsample));
        blurMaterial.SetVector("_Parameter", new Vector4(blurSize * blurSizeValue, -blurSize * blurSizeValue, 0.0f, 0.0f));
        source.filterMode = FilterMode.Bilinear;

        // Each downsample step halves both dimensions, e.g. 1920 becomes 960 at downsample 1.
        int rtW = source.width >> downsample;
        int rtH = source.height >> downsample;

        // downsample
        RenderTexture rt = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
        rt.filterMode = FilterMode.Bilinear;
        Graphics.Blit(source, rt, blurMaterial, 0);

        // Each iteration widens the spread by i and runs the vertical then horizontal pass,
        // releasing each temporary right after it is read so only one blurred buffer is held.
        for (int i = 0; i < blurIterations; i++)
        {
            float iterationOffs = i * 1.0f;

            blurMaterial.SetVector("_Parameter", new Vector4(blurSize * blurSizeValue + iterationOffs, -blurSize * blurSizeValue - iterationOffs, 0.0f, 0.0f));

            // vertical blur
            RenderTexture rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(rt, rt2, blurMaterial, 1);
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;

            // horizontal blur
            rt2 = RenderTexture.GetTemporary(rtW, rtH, 0, source.format);
            rt2.filterMode = FilterMode.Bilinear;
            Graphics.Blit(rt, rt2, blurMaterial, 2);
            RenderTexture.ReleaseTemporary(rt);
            rt = rt2;
        }

        // Pass 3 mixes the blurred buffer with the full-resolution source by blurBlend and the
        // offsets, writing at full size.
        blurMaterial.SetTexture("_NoBlur", source);
        blurMaterial.SetFloat("_BlurAmount", blurBlend);
        blurMaterial.SetFloat("_OffsetX", xOffset);
        blurMaterial.SetFloat("_OffsetY", yOffset);

        // blend
        RenderTexture rt3e = RenderTexture.GetTemporary(source.width, source.height);
        Graphics.Blit(rt, rt3e, blurMaterial, 3);

        // upsample
        Graphics.Blit(rt3e, destination);

        RenderTexture.ReleaseTemporary(rt);
        RenderTexture.ReleaseTemporary(rt3e);
	}

    public void ActivateForDamageOnTarget(Transform target)
    {
        if (isDisabled)
            return;

        enabled = true;
        currentDamageTarget = target;
        StartCoroutine(ActivateForDamageOnTargetRoutine());
    }

    private IEnumerator ActivateForDamageOnTargetRoutine()
    {
        // Captured so a newer activation, which replaces currentDamageTarget, ends this loop and
        // keeps this routine from disabling the effect the new call needs.
        var currentTarget = currentDamageTarget;

        float lerpTime = 0f;
        float damageDuration = 2.0f;

        float lerpSpeed = 1 / damageDuration;

        for (; lerpTime < 1f && currentTarget == currentDamageTarget;)
        {
            // Uses scaled time, so lerpSpeed 0.5 fades blurBlend from 1 to 0 over 2 s of game
            // time.
            lerpTime = Mathf.Clamp01(lerpTime + (Time.deltaTime * lerpSpeed));

            blurBlend = 1f - lerpTime;

            var camPosition = Camera.main.WorldToViewportPoint(currentTarget.position);

            // Viewport x 0 to 1 maps to +0.5 to -0.5 of the fitted width, so a target at screen
            // centre gives 0.
            xOffset = Mathf.Lerp(0.5f * matrixScale.x, -0.5f * matrixScale.x, camPosition.x);
            yOffset = Mathf.Lerp(0.5f, -0.5f, camPosition.y);

            yield return null;
        }

        if (currentTarget == currentDamageTarget)
        {
            enabled = false;
        }
    }
}
