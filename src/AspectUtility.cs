/*
 * On views narrower than 16:9, scales the content root uniformly so its world width matches the
 * camera's visible width at the content's depth.
 */
using UnityEngine;

public class AspectUtility : MonoBehaviour
{
    public Camera RefCamera;
    public RectTransform contentRoot;

    private void Awake()
    {
        var bottomLeft = RefCamera.ViewportToWorldPoint(new Vector3(0, 0, contentRoot.transform.position.z));
        var topRight = RefCamera.ViewportToWorldPoint(new Vector3(1, 1, contentRoot.transform.position.z));
        float width = (topRight.x - bottomLeft.x);

        Vector3[] worldSize = new Vector3[4];
        contentRoot.GetWorldCorners(worldSize);
        float contentRootwidth = (worldSize[2].x - worldSize[1].x);
        float height = topRight.y - bottomLeft.y;

        if (width / height < 16.0f / 9.0f)
        {
            // Example: a 4:3 view 10 units wide and content 13.33 units wide give a scale of 0.75.
            contentRoot.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f) * (width / contentRootwidth);
        }
    }
}
