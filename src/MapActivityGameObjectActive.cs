using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

public class MapActivityGameObjectActive : MapActivity 
{
	public GameObject targetGameObject;
	public bool setToActive = true;
	public bool useFirstTimeVars;
	public string sfxOnFirstTime = "";
  	public float delayOnFirstTime;
	[Space(10)]
	[Header("Deactivate another MapActivityGameObjectActive?")]
	public MapActivityGameObjectActive deactivatesOther;
	/// <summary>
	/// Set by an earlier activity's deactivatesOther; once set, this node leaves its target alone.
	/// </summary>
	public bool deactivatedByOtherActivity;

	public override int numberOfChildrenTypes { get { return 0; } }




	public override void EvaluateStatus()
	{

		// Only the first evaluation uses the delay and the sound effect. After that the state is
		// applied immediately.
		if (useFirstTimeVars && !IsCompleted())
		{
			StartCoroutine(ActivateFirstTime());
		}
		else
		{
			if (!deactivatedByOtherActivity)
			{
				targetGameObject.SetActive(setToActive);
			}
			if (deactivatesOther != null)
			{
				// The other node only skips its change if it is evaluated after this one.
				deactivatesOther.deactivatedByOtherActivity = true; // by design, you should always reference a later activity game object active. 
														// if deactivatesOther is null, then it's ignored. 
														// should have deactivated by other activity, not be first time, and then it will ignore.
			}
		}


		// Saved as complete straight away, even while the delayed first-time activation is still
		// pending.
		SaveControl.instance.SetMapActivityComplete(this, true,true);
	}

	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

	public override void DebugSetComplete()
	{
		EvaluateStatus();
		base.DebugSetComplete();
	}

	IEnumerator ActivateFirstTime()
	{
		// If another activity has already deactivated this one, the delay, the sound and the chain
		// to deactivatesOther are all skipped.
		if (!deactivatedByOtherActivity)
		{
			yield return new WaitForSeconds(delayOnFirstTime);
			targetGameObject.SetActive(setToActive);
			if (!string.IsNullOrEmpty(sfxOnFirstTime))
			{
				MasterAudio.PlaySoundAndForget(sfxOnFirstTime);
			}
			if (deactivatesOther != null)
			{
				deactivatesOther.deactivatedByOtherActivity = true; // by design, you should always reference a later activity game object active. 
																	// if deactivatesOther is null, then it's ignored. 
																	// should have deactivated by other activity, not be first time, and then it will ignore.
			}
		}
	}
}
