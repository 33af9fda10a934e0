/*
 * Shows a tutorial path tile whose texture matches the collectible on a field element. If there is
 * a collectible, the tile renderer is shown and its _MainTex is set from one of five textures by
 * type; if not, the tile is hidden. In both cases the base activation then runs with the given
 * delay.
 */
using UnityEngine;

public class TutorialPath : TriggerStandard
{
    public Texture2D texHealth;
    public Texture2D texRanged;
    public Texture2D texMelee;
    public Texture2D texWill;
    public Texture2D texNitrium;

    public Renderer tileRenderer;

    public void Activate(FieldElement sourceFieldElement, float delay = 0)
    {
        Collectible collectible = sourceFieldElement.GetCollectible();

        if (collectible)
        {
            tileRenderer.gameObject.SetActive(true);
            // A type outside these five cases keeps whatever texture the material already had.
            switch (collectible.type)
            {
                case CollectibleType.Health:
                    // Renderer.material gives this renderer its own material instance, so other
                    // renderers that share the asset keep their texture.
                    tileRenderer.material.SetTexture("_MainTex", texHealth);
                    break;
                case CollectibleType.Melee:
                    tileRenderer.material.SetTexture("_MainTex", texMelee);
                    break;
                case CollectibleType.Ranged:
                    tileRenderer.material.SetTexture("_MainTex", texRanged);
                    break;
                case CollectibleType.Will:
                    tileRenderer.material.SetTexture("_MainTex", texWill);
                    break;
                case CollectibleType.Nitrium:
                    tileRenderer.material.SetTexture("_MainTex", texNitrium);
                    break;
            }
        }
        else
        {
            tileRenderer.gameObject.SetActive(false);
        }

        base.Activate(delay);
    }
}
