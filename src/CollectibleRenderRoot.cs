/*
 * MonoBehaviour with empty Start and Update, so it adds no behaviour.
 */
using UnityEngine;

public class CollectibleRenderRoot : MonoBehaviour
{
    private void Start()
    {
            
    }

    private void Update()
    {
            
    }
}
