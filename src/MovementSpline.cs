/*
 * Builds a smoothed path through world positions and moves along it by distance, one segment at a
 * time. BuildPath fills two lists with the same number of points: a travel curve with corners
 * pulled inward, and a weight curve with corners pushed outward. It then evens out nearly straight
 * runs and estimates each segment's length. GetPositionOnPath advances a per-segment parameter by
 * distance over that length and samples both lists with Catmull-Rom interpolation. BuildPath must
 * run before sampling, and calling it again restarts from the first segment.
 */
using System.Collections.Generic;
using UnityEngine;

public class MovementSpline
{
	/// <summary>
	/// Control points of the travel curve; entry 0 is the start position passed to BuildPath.
	/// </summary>
	private List<Vector3> points;

	/// <summary>
	/// Estimated arc length per segment, plus a trailing 0 so the last point reads as a segment of
	/// no length, which GetPositionOnPath treats as the end.
	/// </summary>
	private List<float> lengths;

	/// <summary>
	/// Parameter within the current segment, from 0 at points[index] to 1 at points[index + 1].
	/// </summary>
	private float time;

	/// <summary>
	/// Same count as points, but each corner is offset outward by up to 1 instead of inward.
	/// </summary>
	private List<Vector3> weightPoints;

	public int index { get; private set; }

	public bool atEndPoint
	{
		get
		{
			if (points == null || points.Count == 0)
			{
				return false;
			}
			// True on the last segment or beyond: with 4 points the segments are 0 to 2, so this
			// turns true at index 2.
			return index >= points.Count - 2;
		}
	}

	public MovementSpline()
	{
		points = new List<Vector3>();
		lengths = new List<float>();
		weightPoints = new List<Vector3>();
	}

	public void BuildPath(List<FieldElement> movementPath, Vector3 startPosition)
	{
		List<Vector3> list = new List<Vector3>();
		for (int i = 0; i < movementPath.Count; i++)
		{
			list.Add(movementPath[i].GetLocator().position);
		}
		BuildPath(list, startPosition);
	}

	public void BuildPath(List<Vector3> pathPositionVectors, Vector3 startPosition)
	{
		points.Clear();
		points.Add(startPosition);
		weightPoints.Clear();
		weightPoints.Add(startPosition);
		for (int i = 0; i < pathPositionVectors.Count; i++)
		{
			// Only interior input positions are treated as corners; the first input position is
			// kept as given even though startPosition precedes it.
			if (i > 0 && i < pathPositionVectors.Count - 1)
			{
				// Both vectors point backward along the path, so on a straight line they are equal
				// and cornerInward comes out as the zero vector.
				Vector3 incoming = (pathPositionVectors[i - 1] - pathPositionVectors[i]).normalized;
				Vector3 outgoing = (pathPositionVectors[i] - pathPositionVectors[i + 1]).normalized;
				Vector3 cornerInward = (incoming - outgoing).normalized;
				// The dot product is 1 on a straight line and -1 on a full reversal. It is then
				// remapped so straightness runs from 1 (straight) to 0 (reversal).
				float straightness = Vector3.Dot(outgoing, incoming);
				straightness = (straightness + 1f) / 2f;
				Vector3 cornerPoint = pathPositionVectors[i];
				// Pulls the point toward the inside of the corner by up to 0.3. A 90° turn gives
				// straightness 0.5 and an offset of 0.15; a straight line gives 0.
				cornerPoint += cornerInward * ((1f - straightness) * 0.3f);
				points.Add(cornerPoint);
				Vector3 cornerOutward = (outgoing - incoming).normalized;
				Vector3 weightPoint = pathPositionVectors[i];
				// Mirrors the travel offset at up to 1 unit: a 90° turn moves this point 0.5
				// outward while the travel point moves 0.15 inward.
				weightPoint += cornerOutward * ((1f - straightness) * 1f);
				weightPoints.Add(weightPoint);
			}
			else
			{
				points.Add(pathPositionVectors[i]);
				weightPoints.Add(pathPositionVectors[i]);
			}
		}
		// Straightening runs after the corner offsets, so corners inside a nearly straight run are
		// moved back onto that run's line.
		OptimisePath(points);
		OptimisePath(weightPoints);
		lengths.Clear();
		// Each segment's length is the sum of ten chords sampled at t = 0.1 through 1.0 from
		// points[j]; a straight segment 2 units long sums to about 2.
		for (int j = 0; j < points.Count - 1; j++)
		{
			float step = 0.1f;
			float t = step;
			Vector3 previousSample = points[j];
			float segmentLength = 0f;
			for (int k = 0; k < 10; k++)
			{
				Vector3 sample = SampleIndex(j, t, points);
				t += step;
				segmentLength += (previousSample - sample).magnitude;
				previousSample = sample;
			}
			lengths.Add(segmentLength);
		}
		// Gives lengths one entry per point, so reaching the last point reads as complete.
		lengths.Add(0f);
		index = 0;
		time = 0f;
	}

	/// <summary>
	/// Finds runs of consecutive segments whose directions stay within a dot product of 0.9 of the
	/// run's first segment, then spaces the run's interior points evenly along the line between its
	/// two ends. Example: (0,0,0), (1,0,0), (3,0,0) form one run with spacing 3 / 2 = 1.5, so the
	/// middle point moves to (1.5,0,0). Run ends stay put, and the list length never changes.
	/// </summary>
	private void OptimisePath(List<Vector3> whichPath)
	{
		for (int i = 0; i < whichPath.Count - 1; i++)
		{
			Vector3 runDirection = (whichPath[i + 1] - whichPath[i]).normalized;
			int runEnd = -1;
			for (int j = i + 1; j < whichPath.Count - 1 && !(Vector3.Dot((whichPath[j + 1] - whichPath[j]).normalized, runDirection) <= 0.9f); j++)
			{
				runEnd = j + 1;
			}
			// A run needs at least two aligned segments. Otherwise runEnd stays -1.
			if (runEnd <= i)
			{
				continue;
			}
			Vector3 run = whichPath[runEnd] - whichPath[i];
			float magnitude = run.magnitude;
			int segmentCount = runEnd - i;
			float spacing = magnitude / segmentCount;
			run.Normalize();
			for (int k = 1; k < segmentCount; k++)
			{
				whichPath[i + k] = whichPath[i] + run * (spacing * k);
			}
			// After the loop increment, the search resumes at runEnd, so the run's end point can
			// start the next run.
			i = runEnd - 1;
		}
	}

	public void DebugSpline(float drawTime = 20f)
	{
		_ = Application.isEditor;
	}

	/// <summary>
	/// Returns the travel and weight positions after moving movementDistance along the current
	/// segment. pathComplete is true when a segment finishes, in which case index moves on and time
	/// resets. It is also true when no segment is left, and then position is currentPosition.
	/// Distance past a segment's end is dropped by the clamp, not carried into the next segment.
	/// </summary>
	public void GetPositionOnPath(float movementDistance, Vector3 currentPosition, out Vector3 position, out Vector3 weightPosition, out bool pathComplete)
	{
		bool flag = false;
		float num = 0f;
		// Covers an empty path, an index past the end, or the 0 sentinel: report completion
		// without moving.
		if (index >= lengths.Count || points.Count == 0 || index >= points.Count)
		{
			flag = true;
		}
		else
		{
			num = lengths[index];
			if (num == 0f)
			{
				flag = true;
			}
		}
		if (flag)
		{
			pathComplete = true;
			position = currentPosition;
			weightPosition = Vector3.zero;
			return;
		}
		// Example: on a segment of length 2, a distance of 0.5 adds 0.25, so the segment ends on
		// the fourth call; a negative distance cannot push time below 0.
		time = Mathf.Clamp01(time + movementDistance / num);
		// A two-point path moves in a straight line and reports a zero weight position.
		if (points.Count == 2)
		{
			position = Vector3.Lerp(points[0], points[1], time);
			weightPosition = Vector3.zero;
		}
		else
		{
			position = SampleIndex(index, time, points);
			weightPosition = SampleIndex(index, time, weightPoints);
		}
		pathComplete = false;
		if (time >= 1f)
		{
			time = 0f;
			pathComplete = true;
			index++;
		}
	}

	private Vector3 PathDirection(List<Vector3> whichPoints)
	{
		Vector3 vector = SampleIndex(index, time, whichPoints);
		Vector3 to = SampleIndex(index, time + 0.05f, whichPoints);
		return (to - vector).normalized;
	}

	private Vector3 SampleLinear(int index, float time, List<Vector3> whichPoints)
	{
		Vector3 result = whichPoints[whichPoints.Count - 1];
		if (index < whichPoints.Count - 1)
		{
			result = Vector3.Lerp(whichPoints[index], whichPoints[index + 1], time);
		}
		return result;
	}

	/// <summary>
	/// Takes the four controls around segment index, repeating the first or last point where a
	/// neighbour is missing; index must be a valid point index.
	/// </summary>
	private Vector3 SampleIndex(int index, float time, List<Vector3> whichPoints)
	{
		Vector3 t = whichPoints[Mathf.Max(index - 1, 0)];
		Vector3 p = whichPoints[index];
		Vector3 p2 = whichPoints[Mathf.Min(index + 1, whichPoints.Count - 1)];
		Vector3 t2 = whichPoints[Mathf.Min(index + 2, whichPoints.Count - 1)];
		return CatmulRom(t, p, p2, t2, time);
	}

	/// <summary>
	/// Uniform Catmull-Rom cubic, evaluated per axis in Horner form in double precision: f = 0
	/// gives P0, f = 1 gives P1, and T0 and T1 shape the tangents.
	/// </summary>
	private Vector3 CatmulRom(Vector3 T0, Vector3 P0, Vector3 P1, Vector3 T1, float f)
	{
		double ax = -0.5 * T0.x + 1.5 * P0.x + -1.5 * P1.x + 0.5 * T1.x;
		double bx = T0.x + -2.5 * P0.x + 2.0 * P1.x + -0.5 * T1.x;
		double cx = -0.5 * T0.x + 0.5 * P1.x;
		double dx = P0.x;
		double ay = -0.5 * T0.y + 1.5 * P0.y + -1.5 * P1.y + 0.5 * T1.y;
		double by = T0.y + -2.5 * P0.y + 2.0 * P1.y + -0.5 * T1.y;
		double cy = -0.5 * T0.y + 0.5 * P1.y;
		double dy = P0.y;
		double az = -0.5 * T0.z + 1.5 * P0.z + -1.5 * P1.z + 0.5 * T1.z;
		double bz = T0.z + -2.5 * P0.z + 2.0 * P1.z + -0.5 * T1.z;
		double cz = -0.5 * T0.z + 0.5 * P1.z;
		double dz = P0.z;
		float x = (float)(((ax * f + bx) * f + cx) * f + dx);
		float y = (float)(((ay * f + by) * f + cy) * f + dy);
		float z = (float)(((az * f + bz) * f + cz) * f + dz);
		return new Vector3(x, y, z);
	}
}
