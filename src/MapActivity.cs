/*
 * Base for nodes in a tree of map activities. Each node's completion, lock flag and launch count
 * live in SaveControl, keyed by the node. Each subclass decides in EvaluateStatus how evaluation
 * flows to its childActivities. The GUILink methods let the editor graph edit children, with
 * childTypeIndex serving subclasses that expose several child lists, and the debug helpers mark
 * single nodes or whole subtrees complete.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using Newtonsoft.Json;

public abstract class MapActivity : MonoBehaviour
{
	public Color guiHandleColor = Color.white;
	public ConvoUnlock[] mapConvosAddedOnComplete;
	public string[] bulletinsAddedOnComplete;
	public List<MapActivity> childActivities;
	public bool priorityMission;
	public Vector2 positionInGUI;
	public bool debugStartFromHere; // (this is only set in editor, and is used to reset the state machine for testing individual MapActivities.


	[System.Serializable]
	public class ConvoUnlock
	{
		public UIPartyConversation.ConversationCharacterType character;
		public string convoAssetName;
		public bool persistent;
	}



	public abstract bool IsCompleted ();
	public abstract void EvaluateStatus ();

	/// <summary>
	/// How many child lists the editor graph offers for this node; leaf subclasses return 0.
	/// </summary>
	public virtual int numberOfChildrenTypes { get { return 1; } }

	public virtual bool isLocked
	{
		get
		{
			return SaveControl.instance.GetMapActivityLocked(this);
		}
		set
		{
			SaveControl.instance.SetMapActivityLocked(this,true);
		}
	}

	public int numTimesLaunched
	{
		get 
		{
			return SaveControl.instance.GetMapActivityTimesLaunched(this);
		}
		set
		{
			SaveControl.instance.SetMapActivityTimesLaunched(this, value);
		}
	}

	/// <summary>
	/// The base launch only bumps the persisted count, so overrides that call it keep the count
	/// current.
	/// </summary>
	public virtual void LaunchActivity()
	{
		numTimesLaunched ++;
	}

	/// <summary>
	/// True only if this node and every descendant, checked recursively, report IsCompleted; the
	/// first incomplete node ends the search, and a node without children returns its own status.
	/// </summary>
	public bool TreeIsCompleted()
	{
		bool val = true;
		if (!IsCompleted())
			return false;
		else
		{
			for (int a = 0; a < childActivities.Count; a++) 
			{
				if (!childActivities [a].TreeIsCompleted ())
				{
					return false;
				}
			}
		}

		return val;
	}

	public void AddConversationsToUIPartyConversation()
	{
		for (int a = 0; a < mapConvosAddedOnComplete.Length; a++) 
		{
			UIPartyConversation.instance.AddConversation(mapConvosAddedOnComplete[a].character, mapConvosAddedOnComplete[a].convoAssetName, mapConvosAddedOnComplete[a].persistent);
		}
	}

	/// <summary>
	/// Each name is the Resources path of a bulletin kept as JSON, the form SaveControl saves them in; the map's
	/// bulletin template shows it and marks it read.
	/// </summary>
	public void AddBulletinsToUIBulletinTemplate()
	{
		UIBulletinTemplate template = FindObjectOfType<UIBulletinTemplate>();
		for (int a = 0; a < bulletinsAddedOnComplete.Length; a++)
		{
			TextAsset bulletin = Resources.Load<TextAsset>(bulletinsAddedOnComplete[a]);
			template.Populate(JsonConvert.DeserializeObject<Bulletin>(bulletin.text));
		}
	}


	#region GUILink Functions
	/// <summary>
	/// The base node has one child list, so these methods ignore childTypeIndex; adding does not
	/// check for duplicates, and removal drops only the first match.
	/// </summary>
	public virtual void GUILinkCreated(MapActivity targetActivity, int childTypeIndex)
	{
		childActivities.Add (targetActivity);
	}

   public virtual List<MapActivity> GUIGetDependenciesFromTypeIndex(int childTypeIndex)
	{
		return childActivities;
	}

	public virtual void GUIRemoveDependency(MapActivity childActivity,int childTypeIndex)
	{
		if (childActivities.Contains (childActivity))
		{
			childActivities.Remove(childActivity);
		}
	}


	public virtual void GUIGetDisplayInfo(out string dependencyName,out Color handleColor, int childTypeIndex)
	{
		dependencyName = "Child Activity";
		handleColor = guiHandleColor;
	}
	#endregion


	#region Debug Helper Functions
	public virtual void DebugSetAllAsComplete()
	{
		SaveControl.instance.SetMapActivityComplete(this,true,true);
		for (int a = 0; a < childActivities.Count; a++) 
		{
			childActivities [a].DebugSetAllAsComplete ();
		}
	}

	public virtual void DebugSetComplete()
	{
		SaveControl.instance.SetMapActivityComplete(this,true,true);
	}

	public virtual void DebugSetIncomplete()
	{
		SaveControl.instance.SetMapActivityComplete(this,false,true);
	}


	/// <summary>
	/// Marks this node and its descendants complete, depth-first, stopping at mapActivity, whose
	/// subtree keeps its state. Example: for A with child B and grandchild C, targeting C makes A
	/// and B complete and leaves C as it was.
	/// </summary>
	public virtual void SetCompleteUpToThisActivity(MapActivity mapActivity)
	{
		if (mapActivity == this)
		{
			return; // do not set this mapActivity to complete or its children
		}

		DebugSetComplete();
		for (int a = 0; a < childActivities.Count; a++) {
			childActivities [a].SetCompleteUpToThisActivity (mapActivity);
		}
	}
	#endregion
}
