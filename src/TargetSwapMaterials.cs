/*
 * Swaps the renderer's materials for another set while active, and puts back the set captured in
 * Awake on Deactivate.
 */
using UnityEngine;

public class TargetSwapMaterials : Target
{
    public Material[] swapMaterials;
    Material[] originalMaterials;

    Renderer m_renderer;

    void Awake()
    {
        m_renderer = GetComponent<Renderer>();
        originalMaterials = m_renderer.materials;
    }

    public override void Activate()
    {
        m_renderer.materials = swapMaterials;
    }

    public override void Deactivate()
    {
        m_renderer.materials = originalMaterials;
    }



}
