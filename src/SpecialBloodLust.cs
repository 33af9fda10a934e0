/*
 * Grants one extra action after a kill while active, at most once per action. Activation
 * subscribes bloodLustActionBegins to the player's waitingForInputEvents, which resets the
 * per-action kill flag. The first kill in an action adds an action and subscribes
 * bloodLustNotifyAP. That handler fires at the next input wait, shows the free-action label and
 * unsubscribes itself. The normal version ends there, while the endless version stays on until the
 * turn ends. Deactivate removes the aura and the reset handler.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

public class SpecialBloodLust : SpecialPower
{
	public bool endless = false;
	public TriggerStandard auraFX;
	public TriggerStandard auraRemovedFX;
	public TriggerStandard auraActivateFX;
	public TriggerStandard auraActionFX;

	/// <summary>
	/// True once a kill in the current action has already granted its bonus; later kills in that
	/// action grant nothing.
	/// </summary>
	bool alreadyKilledThisAP;

	//Player related.
	private PlayerStateControl player;


	/// <summary>
	/// player is set only when the owner is a PlayerStateControl; the handlers below use it
	/// directly.
	/// </summary>
	public override void Init(CharacterStateControl characterStateController)
	{
		base.Init(characterStateController);

		if(characterStateController is PlayerStateControl)
		{
			player = characterStateController as PlayerStateControl;
		}
	}

	public override string GetPowerName()
	{

		if(endless)
		{
			return ScriptLocalization.Power_Name.BloodFrenzy;
		}

		return ScriptLocalization.Power_Name.BloodLust;
	}

	public override string GetDescription()
	{
		if(endless)
		{
			return ScriptLocalization.Power_Desc.BloodFrenzy;
		}

		return ScriptLocalization.Power_Desc.BloodLust;
	}

	public override string GetDurationString()
	{
		if(endless)
		{
			return ScriptLocalization.Power_Duration.OneTurn;
		}

		return ScriptLocalization.Power.NextKillDuration;
	}

	public void bloodLustActionBegins(CharacterStateControl c)
	{
		alreadyKilledThisAP = false;
	}

	public void bloodLustNotifyAP(CharacterStateControl c)
	{
		if(auraActionFX)
		{
			auraActionFX.transform.position = characterStateController.characterModelRef.transform.position;

			auraActionFX.Activate();
		}

		UIPowerInfoSwipe.instance.ActivateOnCharacter(characterStateController.characterModelRef, ScriptLocalization.Combat.FreeAction, false);

		player.waitingForInputEvents -= new CharacterEvent(bloodLustNotifyAP);

		if(!endless)
		{
			Deactivate();
		}
	}

	public override IEnumerator CharacterPowerActivated()
	{
		PayCost();

		if(auraActivateFX)
		{
			auraActivateFX.transform.position = characterStateController.characterModelRef.transform.position;
			auraActivateFX.transform.rotation = Quaternion.identity;
			
			auraActivateFX.Activate();
		}

		if(auraFX)
		{
			// The local scale is saved and restored around reparenting, so the aura keeps its own
			// size under the model.
			Vector3 scale = auraFX.transform.localScale;

			auraFX.transform.SetParent(characterStateController.characterModelRef.transform);
			auraFX.transform.localPosition = Vector3.zero;
			auraFX.transform.localRotation = Quaternion.identity;
			auraFX.transform.localScale = scale;

			auraFX.Activate();
		}

		player.waitingForInputEvents += new CharacterEvent(bloodLustActionBegins);

		isActive = true;

		yield return null;
	}

	public override IEnumerator CharacterTurnBegins()
	{
		alreadyKilledThisAP = false;

		yield break;
	}

	public override IEnumerator CharacterKilled(CharacterStateControl killedCharacter)
	{
		if(isActive)
		{
			if(!alreadyKilledThisAP)
			{
				// Example: two kills in one action give one extra action, while kills in two
				// separate actions give one each.
				player.numActionsRemainThisTurn++;

				player.waitingForInputEvents += new CharacterEvent(bloodLustNotifyAP);
			}

			alreadyKilledThisAP = true;
		}

		yield return null;
	}

	public override IEnumerator CharacterTurnEnds()
	{
		if(endless && isActive)
		{
			Deactivate();
		}

		yield break;
	}

	public override void CharacterModelKilled()
	{
		base.CharacterModelKilled();

		Deactivate();
	}

	public void Deactivate()
	{
		isActive = false;

		if(auraFX)
		{
			auraFX.Deactivate();
		}

		if(auraRemovedFX)
		{
			auraRemovedFX.transform.position = characterStateController.characterModelRef.transform.position;
			auraRemovedFX.Activate();
		}

		// Only the reset handler is removed here; bloodLustNotifyAP removes itself when it runs.
		player.waitingForInputEvents -= new CharacterEvent(bloodLustActionBegins);
	}
}
