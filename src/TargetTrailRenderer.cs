/*
 * Spawns a fresh copy of a template trail on each activation and fades its material color in; on
 * deactivation it fades the copy to transparent and destroys it. Awake reads the visible color
 * from the template's first material, derives a fully transparent version, and hides the template.
 * With autoDestroy the copy deactivates itself after autoDestroyTime, so no explicit deactivate is
 * needed.
 */
using UnityEngine;
using System.Collections;

public class TargetTrailRenderer : Target
{

    public TrailRenderer trailRenderer;
    public string materialPropertyName = "_TintColor";

    public float timeFadesOn = 1f;
    public float timeFadesOff = 1f;

    public bool autoDestroy;
    public float autoDestroyTime = 1f;

    TrailRenderer instantiatedTrail;

    float lerp;
    float speed;

    Color color0;
    Color colorOn;
    Color colorOff;

    void Awake()
    {
        colorOn = trailRenderer.materials[0].GetColor(materialPropertyName);
        colorOff = Utilities.ColorWithSetAlpha(colorOn, 0f);

        trailRenderer.gameObject.SetActive(false);

    }

    public override void Activate()
    {
        // A previous copy is destroyed at once rather than faded, so only one trail exists per
        // target.
        if (instantiatedTrail != null)
        {
            Destroy(instantiatedTrail.gameObject);
            instantiatedTrail = null;
        }

        instantiatedTrail = Instantiate(trailRenderer, transform.position, transform.rotation);
        instantiatedTrail.gameObject.SetActive(true);

        Vector3 localScale = instantiatedTrail.transform.localScale;
        // Assigning parent keeps the world scale, so the scale read before parenting is restored
        // as the local scale.
        instantiatedTrail.transform.parent = transform;
        instantiatedTrail.transform.localScale = localScale;

        StopAllCoroutines();
        StartCoroutine(FadeTrail(colorOn, false));

        if (autoDestroy)
        {
            StartCoroutine(DeactivateDelay());
        }

    }

    IEnumerator DeactivateDelay()
    {
        yield return new WaitForSeconds(autoDestroyTime);
        Deactivate();
    }

    IEnumerator FadeTrail(Color targetColor, bool destroyOnComplete)
    {
        // The fade starts from whatever color the copy has now, so an interrupted fade continues
        // from its current color.
        color0 = instantiatedTrail.materials[0].GetColor(materialPropertyName);
        instantiatedTrail.materials[0].SetColor(materialPropertyName, color0);

        instantiatedTrail.enabled = true;

        if (destroyOnComplete)
        {
            speed = 1f / timeFadesOff;
        }
        else
        {
            speed = 1f / timeFadesOn;
        }

        lerp = 0f;

        while (lerp < 1f)
        {
            lerp = Mathf.Clamp01(lerp + Time.deltaTime * speed);

            instantiatedTrail.materials[0].SetColor(materialPropertyName, Color.Lerp(color0, targetColor, lerp));

            yield return null;
        }

        if (destroyOnComplete)
        {
            Destroy(instantiatedTrail.gameObject);
        }

        isComplete = true;
    }

    public override void Deactivate()
    {
        // A destroyed copy compares equal to null, so deactivating after the fade-out has
        // destroyed it does nothing.
        if (instantiatedTrail == null || instantiatedTrail.enabled == false)
        {
            return;
        }

        StopAllCoroutines();
        StartCoroutine(FadeTrail(colorOff, true));
    }

    internal override bool requiresExplicitDeactivate
    {
        get
        {
            return !autoDestroy;
        }
    }

}
