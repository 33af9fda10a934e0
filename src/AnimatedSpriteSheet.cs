/*
 * Animates a sprite sheet by scaling the shared material's main texture to one cell of a
 * columns-by-rows grid. A coroutine then steps the texture offset cell by cell until it is
 * stopped.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AnimatedSpriteSheet : MonoBehaviour
{

    public int columns = 2;
    public int rows = 2;

    public float framesPerSecond = 10f;

    public Renderer r;
    private int index;

    void Start()
    {
        r = GetComponent<Renderer>();

        Vector2 size = new Vector2(1 / (float)columns, 1 / (float)rows);

        r.sharedMaterial.SetTextureScale("_MainTex", size);
    }

    public void StartAnimating()
    {
        StartCoroutine("UpdateTiling");
    }

    public void StopAnimating()
    {
        StopCoroutine("UpdateTiling");
    }

    private IEnumerator UpdateTiling()
    {
        while (true)
        {
            index++;

            if (index >= rows * columns)
                index = 0;

             // The x term is the fractional part of index/columns, which is column/columns. For
             // example, with 2x2 and index 3 this gives (1.5 - 1, 1/2) = (0.5, 0.5).
             Vector2 offset = new Vector2((float)index / columns - index / columns, (float)(index / columns) / rows);

            r.sharedMaterial.SetTextureOffset("_MainTex", offset);

            yield return new WaitForSeconds(1f / framesPerSecond);
        }
    }
}
