/*
 * On Awake, swaps this object's renderer materials for the mobile or desktop array, chosen by
 * PlatformUtility.isMobileRender.
 */
using UnityEngine;

public class MaterialsPerPlatform : PlatformUtility
{
    public Material[] mobileMaterials;
    public Material[] desktopMaterials;

    void Awake()
    {
        var renderer = GetComponent<Renderer>();
        if (renderer)
        {
            if (isMobileRender)
            {
                // Assigning sharedMaterials replaces the whole array, so the array's length sets
                // how many material slots the renderer keeps.
                renderer.sharedMaterials = mobileMaterials;
            }
            else
            {
                renderer.sharedMaterials = desktopMaterials;
            }
        }
    }
}
