/*
 * Line segment in 3D with public start and end points, set by the constructor or copied from
 * another Edge; PlayerPath stores quad sides in it.
 */
using UnityEngine;
// PlayerPath Code - Used to aid in computing 
public class Edge
{
	public Vector3 edgeStart;
	public Vector3 edgeEnd;

	public Edge(Vector3 edgeStart, Vector3 edgeEnd)
	{
		this.edgeStart = edgeStart;
		this.edgeEnd = edgeEnd;
	}

	public void SetEdgePosition(Edge edge)
	{
		this.edgeStart = edge.edgeStart;
		this.edgeEnd = edge.edgeEnd;
	}

	public void SetEdgePosition(Vector3 start, Vector3 end)
	{
		this.edgeStart = start;
		this.edgeEnd = end;
	}
	
}
