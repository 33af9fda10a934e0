/*
 * Holds a vertex array and a two-slot Edge array whose slots start null; the array constructor and
 * SetVertPositions keep the caller's array itself, not a copy.
 */
using UnityEngine;
// Polygon Code - Used to aid computating 
public class Polygon
{
    public Vector3[] vertList;
    public Edge[] projectedEdges;

    public Polygon(int vertCount)
    {
        this.vertList = new Vector3[vertCount];
        this.projectedEdges = new Edge[2];
    }

    public Polygon(Vector3[] vertList)
    {
        this.vertList = vertList;
        this.projectedEdges = new Edge[2];
    }

    public void SetVertPositions(Vector3[] vertList)
    {
        this.vertList = vertList;
    }
}
