using UnityEngine;




/// <summary>
/// Passes evaluation to a single child path, or to every child when none has been chosen yet.
/// </summary>
public class MapActivityBranch : MapActivity 
{
	public bool startingBranchClosesOthers = true;
	/// <summary>
	/// Always complete, so the branch never blocks TreeIsCompleted on its own account.
	/// </summary>
	public override bool IsCompleted()
	{
		return true;
	}
		

	public override void EvaluateStatus()
	{
		// all signals are only sent to ONE child starting with completed activities. If no children are complete , then all children are evaluated
		MapActivity branchToTrigger = null;
		for (int a = 0; a < childActivities.Count; a++) 
		{
			if (childActivities [a].IsCompleted ())
			{
				branchToTrigger = childActivities [a];
				break;
			}
		}

		// A child that has been launched takes priority over a completed one, because this loop
		// overwrites the earlier choice.
		if (startingBranchClosesOthers)
		{
			for (int a = 0; a < childActivities.Count; a++) {
				if (childActivities [a].numTimesLaunched > 0)
				{
					branchToTrigger = childActivities [a];
					break;
				}
			}
		}

		// With no chosen child, every child is evaluated, so every path stays open.
		if (branchToTrigger) {
			branchToTrigger.EvaluateStatus ();
		} else {
			for (int a = 0; a < childActivities.Count; a++) {
				childActivities [a].EvaluateStatus ();
			}
		}
	}



	public override void GUIGetDisplayInfo(out string dependencyName,out Color handleColor, int childTypeIndex)
	{
		dependencyName = "Activity Branch";
		handleColor = guiHandleColor;
	}
}
