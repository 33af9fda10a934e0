/*
 * Writes a color passed to SetColor into a named property of one of the renderer's materials,
 * chosen by index.
 */
using UnityEngine;

public class TargetSetColor : Target
{
    public string colorPropertyName;
    public int materialIndex;

    Renderer m_Renderer;

    void Awake()
    {
        m_Renderer = GetComponent<Renderer>();
    }

    public override void SetColor(Color color)
    {
        m_Renderer.materials[materialIndex].SetColor(colorPropertyName, color);
    }
}
