using UnityEngine;

/// <summary>
/// Points laid out in a level: the route a cutscene walks, in order, or, read as a closed outline
/// seen from above, an area (camera framing, platforms).
/// </summary>
public class WayPointPath : MonoBehaviour
{
	public Transform[] waypoints;

	// The nearest point on the line through the waypoints in order.
	public Vector3 ClosestPointOnWaypoint(Vector3 position)
	{
		if (waypoints.Length == 0) {
			return position;
		}
		Vector3 closest = waypoints[0].position;
		float closestSqr = (position - closest).sqrMagnitude;
		for (int i = 1; i < waypoints.Length; i++) {
			Vector3 a = waypoints[i - 1].position;
			Vector3 segment = waypoints[i].position - a;
			float t = segment.sqrMagnitude > 0f ? Mathf.Clamp01(Vector3.Dot(position - a, segment) / segment.sqrMagnitude) : 0f;
			Vector3 point = a + segment * t;
			float sqr = (position - point).sqrMagnitude;
			if (sqr < closestSqr) {
				closestSqr = sqr;
				closest = point;
			}
		}
		return closest;
	}

	// Whether the point lies inside the outline on the ground plane (x, z); height is ignored.
	public bool PointInShape(Vector3 point)
	{
		bool inside = false;
		for (int i = 0, j = waypoints.Length - 1; i < waypoints.Length; j = i++) {
			Vector3 a = waypoints[i].position;
			Vector3 b = waypoints[j].position;
			if ((a.z > point.z) != (b.z > point.z) && point.x < (b.x - a.x) * (point.z - a.z) / (b.z - a.z) + a.x) {
				inside = !inside;
			}
		}
		return inside;
	}
}
