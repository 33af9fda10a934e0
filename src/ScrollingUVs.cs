/*
 * Scrolls a texture offset on one material of this renderer. Start disables the component if there
 * is no Renderer or materialIndex is out of range. If the material lacks the named property,
 * errorFree is cleared and LateUpdate does nothing. Otherwise the offset moves by uvAnimationRate
 * per second, optionally scaled by an AnimationCurve, and is kept near the range -1 to 1.
 */
using UnityEngine;

public class ScrollingUVs : MonoBehaviour
{
    /// <summary>
    /// This rate is read every LateUpdate, so changes at runtime take effect at once;
    /// TriggerRetractingBridge sets its y.
    /// </summary>
    public Vector2 uvAnimationRate = new Vector2(1.0f, 0.0f);
    public string textureName = "_Distort";
    public int materialIndex;

    Vector2 uvOffset = Vector2.zero;
    public Vector2 initialOffset = Vector2.zero;
    bool errorFree = true;
    public bool useAnimCurveSpeed;
    public AnimationCurve animCurveSpeed;
    float animCurveSpeedTime;

    Renderer r;

    void Start()
    {
        r = GetComponent<Renderer>();

        if (!r || r.materials.Length <= materialIndex)
        {
            this.enabled = false;
            return;
        }

        uvOffset = initialOffset;
        if (r.materials[materialIndex].HasProperty(textureName))
        {
            r.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
        else
        {
            errorFree = false;
            Debug.LogWarning(transform.name + " : problem with ScrollingUV. Trying to set Material property " + textureName + ", but it doesn't exist");
        }
    }

    void LateUpdate()
    {
        if (!errorFree)
            return;

        float animSpeed = 1;
        if(useAnimCurveSpeed)
        {
            // The curve time builds up from the first frame and is never reset, so after the
            // curve's last key its wrap mode sets the speed.
            animCurveSpeedTime += Time.deltaTime;
            animSpeed = animCurveSpeed.Evaluate(animCurveSpeedTime);
        }

        uvOffset += (uvAnimationRate * (Time.deltaTime * animSpeed));

        // The offset moves back by 1 once it passes either bound; for example, 1.02 becomes 0.02
        // and -1.05 becomes -0.05. Only one step is taken per frame.
        if (uvOffset.x < -1 || uvOffset.x > 1)
        {
            if (uvOffset.x < -1)
            {
                uvOffset.x += 1;
            }
            else
            {
                uvOffset.x -= 1;
            }
        }

        if (uvOffset.y < -1 || uvOffset.y > 1)
        {
            if (uvOffset.y < -1)
            {
                uvOffset.y += 1;
            }
            else
            {
                uvOffset.y -= 1;
            }
        }

        // The offset still advances while the renderer is disabled; only the write to the material
        // is skipped.
        if (r.enabled)
        {
            r.materials[materialIndex].SetTextureOffset(textureName, uvOffset);
        }
    }
}
