/*
 * Draws a smooth rope through a chain of transforms with a LineRenderer, using Catmull-Rom
 * interpolation. Awake builds the control path with the first and last transforms repeated at its
 * ends, so the curve reaches both. Each LateUpdate copies the current positions and sets
 * numberOfSegements+1 points.
 */
using UnityEngine;

public class RopeRenderer : MonoBehaviour
{
    public int numberOfSegements = 10;
    public Transform[] ropeTransforms;

    Transform[] path;
    Vector3[] pathPositions;
    LineRenderer lineRender;

    void Awake()
    {
        // There must be at least two rope transforms: with only one, maxIndex in PointOnPath is 0
        // and the index becomes -1.
        path = new Transform[ropeTransforms.Length + 2];

        for(int index = 1; index < path.Length - 1; index++)
        {
            path[index] = ropeTransforms[index-1];
        }

        path[0] = ropeTransforms[0];
        path[path.Length - 1] = ropeTransforms[ropeTransforms.Length - 1];

        pathPositions = new Vector3[path.Length];
        lineRender = GetComponent<LineRenderer>();
        lineRender.positionCount = numberOfSegements + 1;
    }

    void LateUpdate()
    {
        for (int index = 0; index < path.Length; index++)
        {
            pathPositions[index] = path[index].position;
        }

        for (int segementIndex = 0; segementIndex < numberOfSegements; segementIndex++)
        {
            lineRender.SetPosition(segementIndex, PointOnPath((float)segementIndex / (float)numberOfSegements));
        }
        // The last point is set straight to the final transform, because the sampled parameter
        // stops one step short of 1.
        lineRender.SetPosition(numberOfSegements, pathPositions[pathPositions.Length - 1]);
    }

    Vector3 PointOnPath(float time)
    {
        int maxIndex = pathPositions.Length - 3;
        // For example, with 4 rope transforms the path has 6 entries and maxIndex is 3; t=0.5
        // gives i=1 and u=0.5, halfway between path[2] and path[3]. The Min clamp keeps i+3 in
        // range when t is 1.
        int i = Mathf.Min(Mathf.FloorToInt(time * maxIndex), maxIndex - 1);
        float u = time * (float)maxIndex - i; // u = t - floor(t)

        Vector3 a = pathPositions[i];
        Vector3 b = pathPositions[i + 1];
        Vector3 c = pathPositions[i + 2];
        Vector3 d = pathPositions[i + 3];

        return 0.5f * ((-a + 3f * b - 3f * c + d) * (u * u * u)
                      + (2f * a - 5f * b + 4f * c - d) * (u * u)
                      + (-a + c) * u
                      + 2f * b);
    }

}
