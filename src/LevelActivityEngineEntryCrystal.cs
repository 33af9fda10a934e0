/*
 * Drives two timed events keyed to MasterControl's round count. In round roundAppears it activates
 * crystalTrigger and plays the cystalSpawnID dialogue. In round roundDisappears it fires the
 * custom trigger, deactivates the crystal, places sevenStateControl on a tile and plays the
 * sevenSpawnID dialogue. CheckMidLevelActivation records the due event in activateState, and
 * StartActivity runs it once, guarded by crystalSpawnHandled and sevenSpawnHandled.
 */
using System;
using System.Collections;

using UnityEngine;

public class LevelActivityEngineEntryCrystal : LevelActivity
{
	public string cystalSpawnID = "4.05.D";
	public string sevenSpawnID = "4.05.E";
	public TriggerStandard crystalTrigger;
	public int roundAppears = 6;
	public int roundDisappears = 7;
	public PlayerStateControl sevenStateControl;

	private bool crystalSpawnHandled;
	private bool sevenSpawnHandled;

	/// <summary>
	/// Stays Undefined until a check succeeds, then keeps its last value; nothing resets it.
	/// </summary>
	ActivateState activateState;

	public override bool CheckMidLevelActivation()
	{
		// The crystal check comes first, so if both round settings are equal the crystal event is
		// chosen first and the spawn on the next check.
		if (!crystalSpawnHandled && MasterControl.instance.roundCount == roundAppears)
		{
			activateState = ActivateState.ShowCrystal;
			return true;
		}

		if (!sevenSpawnHandled && MasterControl.instance.roundCount == roundDisappears)
		{
			activateState = ActivateState.SpawnSeven;
			return true;
		}

		return false;
	}

	public override IEnumerator StartActivity()
	{
		// If StartActivity runs without a successful check, activateState is still Undefined and
		// the spawn event runs directly. It is marked handled, so the round check will not repeat
		// it.
		if (activateState == ActivateState.Undefined && !sevenSpawnHandled)
		{
			sevenSpawnHandled = true;
			yield return StartCoroutine(SpawnSeven());
		}

		if (activateState == ActivateState.ShowCrystal)
		{
			if(!crystalSpawnHandled)
			{
				crystalSpawnHandled = true;
				yield return StartCoroutine(ShowCrystal());
			}
		}
		else if (activateState == ActivateState.SpawnSeven)
		{
			if(!sevenSpawnHandled)
			{
				sevenSpawnHandled = true;
				yield return StartCoroutine(SpawnSeven());
			}
		}
	}

	IEnumerator ShowCrystal()
	{
		yield return new WaitForSeconds(0.5f);

		crystalTrigger.Activate();

		yield return new WaitForSeconds(2f);

        bool dialogueComplete = false;
        Action dialogueEnd = delegate () {
            dialogueComplete = true;
        };

        DialogueController2.instance.LoadDialogue(cystalSpawnID, dialogueEnd, null, 0f, false, false, true, "");
        while (!dialogueComplete)
        {
            yield return null;
        }
    }

	IEnumerator SpawnSeven()
	{
		EnvironmentControl.instance.levelRender.customTrigger.Activate();
		yield return new WaitForSeconds(0.1f);
		crystalTrigger.Deactivate();

		// A tile tagged "Seven" is preferred, with FindFieldElementForPickup as the fallback. If
		// neither yields a tile, the character is not placed but the dialogue still plays.
		FieldElement sevenStandUpTile = GameField.instance.FindFieldElementWithTag("Seven", true);
		if (sevenStandUpTile == null)
		{
			sevenStandUpTile = GameField.instance.FindFieldElementForPickup();
		}

		if (sevenStandUpTile)
		{
			sevenStateControl.gameObject.SetActive(true);
			sevenStateControl.Init(sevenStandUpTile);
		}

		yield return new WaitForSeconds(5f);

		bool dialogueComplete = false;
		Action dialogueEnd = delegate ()
		{
			dialogueComplete = true;
		};

		DialogueController2.instance.LoadDialogue(sevenSpawnID, dialogueEnd, null, 0f, false, false, true, "");
		while (!dialogueComplete)
		{
			yield return null;
		}

		yield return new WaitForSeconds(1f);
	}

	enum ActivateState
	{
		Undefined,
		ShowCrystal,
		SpawnSeven,
	}
}
