/*
 * Cycles one colour property of a material through a gradient, looping every timeSeconds. Awake
 * finds the material on this object's mesh or skinned mesh renderer when none is assigned, records
 * the starting colour, and disables the component when no material or property is found. Update
 * either replaces the colour or multiplies the starting colour by the gradient.
 */
using UnityEngine;

public class FadingMaterial : MonoBehaviour
{
    public float timeSeconds = 1f;
    public Gradient fadeGradient;
    public Material material;
    public bool instanceMaterial = false;
    public string materialProperty = "_Color";
    public bool randomiseStartTime;
    private float lerp;
    public int materialIndex = 0;
    public enum ColorProperty { ReplaceOriginal, MultiplyOriginal}
    public ColorProperty colorProperty;
    private Color baseColor;


	void Awake () 
    {
        if (!material)
        {
            var renderer = GetComponent<MeshRenderer>();
            if (renderer)
            {
                // When instanceMaterial is false this takes the renderer's own material copy; when
                // true it takes the shared material, so the changes reach every renderer using it.
                if (!instanceMaterial)
                {
                    material = renderer.materials[materialIndex];
                }
                else
                {
                    material = renderer.sharedMaterials[materialIndex];
                }
            }
            else
            {
                var skinnedRend = GetComponent<SkinnedMeshRenderer>();

                if (skinnedRend)
                {
                    if (!instanceMaterial)
                    {
                        material = skinnedRend.materials[materialIndex];
                    }
                    else
                    {
                        material = skinnedRend.sharedMaterials[materialIndex];
                    }
                }
            }
        }

        if (!material)
        {
            enabled = false;
        }
        else if (!material.HasProperty(materialProperty))
        {
            enabled = false;
        }
        else
        {
            // Kept so MultiplyOriginal can scale it and OnDisable can put it back.
            baseColor = material.GetColor(materialProperty);
        }

        if (randomiseStartTime)
        {
            // A random start phase keeps several copies from pulsing in step.
            lerp = Random.value;
        }
	}
	
	// Update is called once per frame
	void Update () 
    {
        float speed = 1f / timeSeconds;

        // Repeat wraps the phase back into 0 to 1, so with timeSeconds 2 the gradient runs through
        // once every 2 seconds.
        lerp = Mathf.Repeat(lerp + Time.deltaTime * speed, 1f);

        if (colorProperty == ColorProperty.ReplaceOriginal)
        {
            material.SetColor(materialProperty, fadeGradient.Evaluate(lerp));
        }
        else
        {
            material.SetColor(materialProperty, baseColor * fadeGradient.Evaluate(lerp));
        }

	}

    void OnDisable()
    {
        // The check keeps a component switched off in Awake, which may have no material, from
        // writing a colour here.
        if (enabled)
        {
            material.SetColor(materialProperty, baseColor);
        }
    }
}
