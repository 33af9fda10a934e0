using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sits on a menu button and names the button that gets the focus for each direction.
/// </summary>
public class ButtonNavigationHelper : MonoBehaviour
{
	public GameObject up;
	public GameObject down;
	public GameObject left;
	public GameObject right;

	/// <summary>
	/// The neighbour in that direction (TOP_CENTRE, BOTTOM_CENTRE, CENTRE_LEFT, CENTRE_RIGHT), or
	/// null. A hidden neighbour is passed over to its own neighbour in the same direction.
	/// </summary>
	public GameObject GetButton(Position direction)
	{
		GameObject next = Link(direction);
		for (int hops = 0; next != null && !next.activeInHierarchy && hops < 32; hops++)
		{
			ButtonNavigationHelper helper = next.GetComponent<ButtonNavigationHelper>();
			next = helper != null ? helper.Link(direction) : null;
		}
		return next != null && next.activeInHierarchy ? next : null;
	}

	private GameObject Link(Position direction)
	{
		switch (direction)
		{
			case Position.TOP_CENTRE: return up;
			case Position.BOTTOM_CENTRE: return down;
			case Position.CENTRE_LEFT: return left;
			case Position.CENTRE_RIGHT: return right;
			default: return null;
		}
	}

	public void Clear()
	{
		up = down = left = right = null;
	}

	/// <summary>
	/// Links each direction to the nearest active helper of the list lying that way. A candidate
	/// lies that way when the cosine between the direction and the offset to it is above minAlignment;
	/// the nearest is the one with the lowest distance along the direction plus sidewaysWeight times
	/// the distance across it. Directions with no candidate are left unlinked.
	/// </summary>
	public void ConnectToBestNeighbours(List<ButtonNavigationHelper> candidates, float minAlignment, float sidewaysWeight)
	{
		up = Best(candidates, Vector3.up, minAlignment, sidewaysWeight);
		down = Best(candidates, Vector3.down, minAlignment, sidewaysWeight);
		left = Best(candidates, Vector3.left, minAlignment, sidewaysWeight);
		right = Best(candidates, Vector3.right, minAlignment, sidewaysWeight);
	}

	private GameObject Best(List<ButtonNavigationHelper> candidates, Vector3 direction, float minAlignment, float sidewaysWeight)
	{
		GameObject best = null;
		float bestScore = float.MaxValue;
		Vector3 from = transform.position;
		foreach (ButtonNavigationHelper candidate in candidates)
		{
			if (candidate == null || candidate == this || !candidate.gameObject.activeInHierarchy)
			{
				continue;
			}
			Vector3 offset = candidate.transform.position - from;
			offset.z = 0f;
			float along = Vector3.Dot(offset, direction);
			if (offset.magnitude < 1e-5f || along / offset.magnitude <= minAlignment)
			{
				continue;
			}
			float score = along + sidewaysWeight * (offset - direction * along).magnitude;
			if (score < bestScore)
			{
				bestScore = score;
				best = candidate.gameObject;
			}
		}
		return best;
	}
}
