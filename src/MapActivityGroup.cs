/*
 * Groups a set of map activities that must all finish before this node counts as complete and its
 * own children are evaluated. Links of child type 0 go to the inherited childActivities, and any
 * other type index goes to groupActivities. While the group is incomplete, evaluating it evaluates
 * each member and starts a per-frame poll. Once every member's tree reports complete, the poll
 * asks the chapter sequence to evaluate the map again, which brings the group back through its
 * completed branch.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class MapActivityGroup : MapActivity
{
	/// <summary>
	/// Members whose whole trees must complete; the editor link callbacks below add to and remove
	/// from this list.
	/// </summary>
	public List<MapActivity> groupActivities;
	#region implemented abstract members of MapActivity
	public override void EvaluateStatus ()
	{
		if (!IsCompleted ())
		{
			for (int i = 0; i < groupActivities.Count; ++i)
			{
				groupActivities[i].EvaluateStatus();
			}
			StartCoroutine(CheckCompletion());
		}
		else
		{
			for (int i = 0; i < childActivities.Count; ++i)
			{
				childActivities[i].EvaluateStatus();
			}
		}

	}

	IEnumerator CheckCompletion()
	{
		while (!IsCompleted ())
		{
			yield return null;
		}
		// Waits one more frame after completion is seen before the map is evaluated again.
		yield return null;
		MapMasterControl.instance.chapterSequence.EvaluateMap();
	}

	/// <summary>
	/// An empty member list makes the loop fall through to true, so such a group counts as complete
	/// at once.
	/// </summary>
	public override bool IsCompleted ()
	{
		for (int i = 0; i < groupActivities.Count; ++i)
		{
			if (!groupActivities[i].TreeIsCompleted())
			{
				return false;
			}
		}
		return true;
	}

	public override int numberOfChildrenTypes {
		get {
			return 2;
		}
	}
	
	public override List<MapActivity> GUIGetDependenciesFromTypeIndex (int childTypeIndex)
	{
		if (childTypeIndex == 0)
		{
			return childActivities;
		}
		return groupActivities;
	}
	
	public override void GUIGetDisplayInfo (out string dependencyName, out UnityEngine.Color handleColor, int childTypeIndex)
	{
		if (childTypeIndex == 0)
		{
			base.GUIGetDisplayInfo (out dependencyName, out handleColor, childTypeIndex);
		}
		else
		{
			dependencyName = "Activity Group";
			handleColor = new Color(1f, .5f, 0);
		}
	}
	
	public override void GUILinkCreated (MapActivity targetActivity, int childTypeIndex)
	{
		if (childTypeIndex == 0)
		{
			base.GUILinkCreated (targetActivity, childTypeIndex);
		}
		else
		{
			groupActivities.Add (targetActivity);
		}
	}

	public override void GUIRemoveDependency (MapActivity childActivity, int childTypeIndex)
	{
		if (childTypeIndex == 0)
		{
			base.GUIRemoveDependency (childActivity, childTypeIndex);
		}
		else
		{
			if (groupActivities.Contains (childActivity))
			{
				groupActivities.Remove (childActivity);
			}
		}
	}
	
	public override void SetCompleteUpToThisActivity (MapActivity mapActivity)
	{
		if (mapActivity == this)
		{
			return;
		}
		DebugSetComplete ();
		for (int i = 0; i < groupActivities.Count; ++i)
		{
			// Passing null means no member stops at the target; in this class null never equals
			// this, so a nested group completes its whole tree.
			groupActivities[i].SetCompleteUpToThisActivity (null);
		}
		for (int i = 0; i < childActivities.Count; ++i)
		{
			childActivities[i].SetCompleteUpToThisActivity (mapActivity);
		}
	}
	#endregion

}
