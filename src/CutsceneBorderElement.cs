/*
 * Keeps a UI border's width or height at worldUnitsSize world units, whatever the scaling above
 * it. It resizes itself only when its lossy scale changes, or when run from the context menu. It
 * also runs in edit mode.
 */
using UnityEngine;
using UnityEngine.UI;

[ExecuteInEditMode]
public class CutsceneBorderElement : MonoBehaviour
{
    public float worldUnitsSize = 0.1f;

    public enum BorderRole
    {
        Horiztonal,
        Vertical
    }

    public BorderRole borderRole = BorderRole.Horiztonal;

    private Vector3[] worldSize;
    private RectTransform rectTransform;
    /// <summary>
    /// Last lossy scale seen. Awake sets it, so nothing is adjusted until the scale first changes.
    /// </summary>
    private Vector3 lossyScaleDelta;

    private void Awake()
    {
        worldSize = new Vector3[4];
        rectTransform = transform as RectTransform;

        lossyScaleDelta = rectTransform.lossyScale;
    }

    private void Update()
    {
        Vector3 currentScale = rectTransform.lossyScale;
        if(currentScale.x != lossyScaleDelta.x ||
            currentScale.y != lossyScaleDelta.y ||
            currentScale.z != lossyScaleDelta.z)
        {
            lossyScaleDelta = currentScale;
            ApplyAdjustment();
        }
    }

    [ContextMenu("Manual Update")]
    void ApplyAdjustment()
    {
        if(borderRole == BorderRole.Horiztonal)
        {
            Vector3 targetSize = new Vector3(worldUnitsSize, 0, 0);
            // Converts the world-space length into local units. With a lossy x scale of 0.01, 0.1
            // world units becomes a sizeDelta.x of 10.
            targetSize = rectTransform.InverseTransformVector(targetSize);

            Vector2 targetDimensions = rectTransform.sizeDelta;
            targetDimensions.x = targetSize.x;
            rectTransform.sizeDelta = targetDimensions;
        }
        else if(borderRole == BorderRole.Vertical)
        {
            Vector3 targetSize = new Vector3(0, worldUnitsSize, 0);
            targetSize = rectTransform.InverseTransformVector(targetSize);

            Vector2 targetDimensions = rectTransform.sizeDelta;
            targetDimensions.y = targetSize.y;
            rectTransform.sizeDelta = targetDimensions;
        }
    }
}
