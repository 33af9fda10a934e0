/*
 * An auto activity that gives one character a default set of perks, paid for with their talent
 * tokens, then marks itself complete, saves and re-evaluates the map. The work runs in a
 * coroutine. Allocation happens only when the character has tokens and no purchased perks;
 * otherwise the activity just completes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;


public class MapActivityAllocatePerks : MapActivity 
{

	#region Data Structures

	[System.Serializable]
	public class PerkInfo
	{
		public Perk.PerkType perkType;
		public int perkLevel;
	}

	#endregion

	public PlayerType player;
	/// <summary>
	/// Set at the start of the routine; while it is true, LaunchActivity starts nothing and does
	/// not count a launch.
	/// </summary>
	bool coroutineInProgress;


	/// <summary>
	/// Perks are bought in list order, and buying stops at the first perk the remaining tokens
	/// cannot pay for; perks the PerkControl cannot find are skipped.
	/// </summary>
	[Space(15)]
	public List<PerkInfo> defaultPerks;




	public override void EvaluateStatus()
	{
		if (!IsCompleted()) 
		{
			MapMasterControl.instance.chapterSequence.RegisterAutoActivity(this);
		}
		else
		{
			for (int a = 0; a < childActivities.Count; a++) 
			{
				childActivities [a].EvaluateStatus ();
			}
		}
	}


	IEnumerator LaunchActivityRoutine()
	{
		coroutineInProgress = true;

		string perksString = SaveControl.instance.GetPlayerPurchasedPerks(player).Trim();


		// Run this only if player has no talents assigned and has more than zero tokens
		if (SaveControl.instance.GetTokenCount(player) > 0 && string.IsNullOrEmpty(perksString))
		{

			Debug.Log("allocating default perks to : " + player);

			// get correct perkControl
			PerkControl perkControl = null;
			if (player == PlayerType.Rose)
				perkControl = UITransitionPerks.instance.rosePerks;
			else if (player == PlayerType.Wolf)
				perkControl = UITransitionPerks.instance.wolfPerks;
			else if (player == PlayerType.Doc)
				perkControl = UITransitionPerks.instance.docPerks;
			else if (player == PlayerType.Seven)
				perkControl = UITransitionPerks.instance.sevenPerks;

			if (perkControl!= null)
			{
				StringBuilder defaultPerksBuilder = new StringBuilder ();
				// Running token balance, reduced by each bought perk's cost. Example: 5 tokens
				// with costs 2, 2 and 3 buy the first two perks and stop with 1 token left, which
				// is saved.
				int tokens = SaveControl.instance.GetTokenCount(player);

				for (int a = 0; a < defaultPerks.Count; a++) 
				{
					yield return new WaitForEndOfFrame ();

					CharacterInfo persistentInfo = SaveControl.instance.LoadPlayerStats(player);
					// get our perk...
					Perk perk  = perkControl.GetPerk(defaultPerks[a].perkType,defaultPerks[a].perkLevel);
					if (perk != null)
					{
						int cost = perk.GetPurchaseCost(persistentInfo);

						// if we don't have sufficient tokens , don't add it, and stop. otherwise apply the perk...
						if (tokens < cost)
							break;
						else
							tokens -= cost;

						// The saved perk list is each bought perk's name followed by '*', so two
						// perks A and B give "A*B*".
						string perkIdentifier = Perk.GetPerkName(perk.perkType,perk.perkLevel,false);
						defaultPerksBuilder.Append(perkIdentifier);
						defaultPerksBuilder.Append('*');

						// apply the effect
						perk.ApplyPerkEffects(player,false);
						Debug.Log("applied perk " + perk.PerkName);
					}

				}

				// Balance and perk list are written only after the loop, then the PerkControl is
				// re-initialised.
				SaveControl.instance.SetTokenCount(player,tokens,false);
				SaveControl.instance.SetPlayerPurchasedPerks(player,defaultPerksBuilder.ToString (),false);
				perkControl.Init();

				coroutineInProgress = false;
			}
			else
			{
				Debug.LogError("Couldn't find PerkControl for " + player);
			}
		}
		else
		{
			Debug.LogWarning("Went to allocate default perks to " + player + ", but couldn't. Had zero talent tokens, or already has assigned talents?");
		}


		// set complete
		SaveControl.instance.SetMapActivityComplete(this, true,true);
		SaveControl.instance.Save();

		MapMasterControl.instance.chapterSequence.EvaluateMap();

		yield return null;
	}

	public override void LaunchActivity()
	{
		if (!coroutineInProgress)
		{
			base.LaunchActivity ();
			StartCoroutine (LaunchActivityRoutine ());
		}
	}

	public override bool IsCompleted()
	{
		return SaveControl.instance.GetMapActivityComplete(this);
	}

}
