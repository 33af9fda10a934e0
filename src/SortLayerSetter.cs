/*
 * On Awake, gives every Renderer on this object and on its active children the same sorting layer
 * name and sorting order taken from the two inspector fields, so later changes to those fields
 * have no effect until the next Awake.
 */
using UnityEngine;

public class SortLayerSetter : MonoBehaviour
{
    public string SortLayerName;
    public int SortLayerOrder;

    void Awake ()
    {
        Renderer[] Renderers = GetComponentsInChildren<Renderer>();
        int RendererCount = Renderers.Length;

        for (int i = 0; i < RendererCount; i++)
        {
            Renderers[i].GetComponent<Renderer>().sortingLayerName = SortLayerName;
            Renderers[i].GetComponent<Renderer>().sortingOrder = SortLayerOrder;
        }
    }
}
