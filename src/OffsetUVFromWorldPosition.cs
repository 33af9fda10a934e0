/*
 * Each frame, shifts a texture offset on one of this renderer's material copies by the object's
 * world height times a scale.
 */
using UnityEngine;
using System.Collections;

public class OffsetUVFromWorldPosition : MonoBehaviour 
{
    public float worldPositionScale = 0.1f;
    private Renderer m_renderer;
    public int materialIndex = 0;
    public string propertyName;
    private Vector2 baseOffset;

	void Awake () 
    {
        m_renderer = GetComponent<Renderer>();
        // The authored offset is read once, and every frame adds the height to it rather than to
        // the value from the last frame.
        baseOffset = m_renderer.materials[materialIndex].GetTextureOffset(propertyName);

        StartCoroutine(UpdateTexture());
	}
	

    private IEnumerator UpdateTexture()
    {
        while (gameObject.activeInHierarchy)
        {
            Vector2 offset = baseOffset;

            float height = transform.position.y;

            // At height 5 with scale 0.1, the vertical offset is the base plus 0.5.
            offset.y += height * worldPositionScale;
            m_renderer.materials[materialIndex].SetTextureOffset(propertyName, offset);



            yield return null;
        }
    }
}
