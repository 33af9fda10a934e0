/*
 * Runs a justice power as a coroutine that moves every living hostile combatant to a tile chosen
 * by GameField and then damages it, with destructible barriers and beaters left out.
 * CharacterPowerActivated pays the cost and sets the save's used flag first. It then takes the
 * targets from MasterControl's turn list and plays the activation sound, world tint and justice
 * symbol. After that it handles the targets one at a time, with short waits between them. The used
 * flag is the only state shared with the text getters: once it is set, the name and description
 * switch from the first-time texts to the regular ones. After the last target, collectibles
 * respawn, the tint resets and the UI comes back.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using I2.Loc;

/// <summary>
/// Seven's justice power: a wormhole opens under every hostile combatant (barriers and beaters
/// aside), hurls it to a far tile the game field picks (as Dismiss does) and hurts it. The first
/// use goes by its first-time name and text (SaveControl's used-wormhole flag).
/// </summary>
public class SpecialWormHole : SpecialPower
{
	/// <summary>
	/// With the defaults, Easy deals 60 to each target and every other difficulty deals 30, as
	/// chosen in GetDamage.
	/// </summary>
	public int damageIfNormal = 30;
	public int damageIfEasy = 60;
	public TriggerPool wormholeFXPool;
	public float delayAfterJusticeSymbol = 2f;
	public Color worldTintColor;
	public float worldTintTime = 0.5f;
	public float worldTintResetTime = 0.5f;

	bool firstUse
	{
		get
		{
			// The value stays true until CharacterPowerActivated sets the flag, so the first-time
			// texts show only before the first activation.
			return !SaveControl.instance.GetHasUsedWormhole();
		}
	}

	public override string GetPowerName()
	{
		return firstUse ? ScriptLocalization.Power_Name.Wormhole_FirstTime : ScriptLocalization.Power_Name.Wormhole;
	}

	public override string GetDescription()
	{
		return firstUse ? ScriptLocalization.Power_Desc.Wormhole_FirstTime : ScriptLocalization.Power_Desc.Wormhole;
	}

	public override string GetRangeString()
	{
		return ScriptLocalization.Power.UnlimitedRange;
	}

	public override string GetDamageString()
	{
		// The "#" in the localized pattern takes the current damage, for example "30" on Normal.
		return ScriptLocalization.Power_Damage.HPMultiple.Replace("#", GetDamage().ToString());
	}

	int GetDamage()
	{
		return SaveControl.instance.GetDifficulty() == SaveControl.Difficulty.Easy ? damageIfEasy : damageIfNormal;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// The cost and the used flag are both applied before the target check, so an activation
		// that finds no targets is still paid for and still counts as used.
		PayCost();
		SaveControl.instance.SetHasUsedWormhole(true);

		// Targets are fixed here, before any wait, and the loop below checks each one again before
		// acting on it.
		List<CharacterStateControl> targets = new List<CharacterStateControl>();
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++)
		{
			CharacterStateControl test = MasterControl.instance.characterTurnList[i];
			if (!(test is DestructibleBarrierStateControl) && !(test is DestructibleBeaterStateControl) && test.IsAlive() && characterStateController.IsHostile(test))
			{
				targets.Add(test);
			}
		}
		if (targets.Count == 0)
		{
			// The method leaves before HideUI, so the UI was never hidden and needs no ShowUI.
			yield break;
		}

		MasterAudio.PlaySoundAndForget("Justice Power Activation");
		yield return new WaitForSeconds(0.4f);
		HideUI(true);
		FlashFXControl.instance.FadeToColor(worldTintColor, worldTintTime, FlashFXControl.ColorBehaviour.Multiply, FlashFXControl.RenderBehaviour.LightmappedGeo, false);
		yield return new WaitForSeconds(0.4f);
		UIMaster.instance.ShowJusticeSymbol();
		// With the defaults, the first target is reached about 0.4 + 0.4 + 2 = 2.8 seconds after
		// activation.
		yield return new WaitForSeconds(delayAfterJusticeSymbol);
		characterStateController.characterModelRef.ShowSpecialPowerFX(true, true);

		int damage = GetDamage();
		for (int i = 0; i < targets.Count; i++)
		{
			CharacterStateControl target = targets[i];
			// Earlier hits and moves may have changed the board during the waits.
			if (!target.IsAlive() || !characterStateController.IsHostile(target))
			{
				continue;
			}
			// An immune target only gets the Immune swipe and a 0.75 s pause; it is neither moved
			// nor damaged.
			if (target.immuneToJusticePowers || target.immuneToPowers)
			{
				UIPowerInfoSwipe.instance.ActivateOnCharacter(target.characterModelRef, ScriptLocalization.Combat.Immune, false);
				yield return new WaitForSeconds(0.75f);
				continue;
			}
			PlayWormholeFX(target.characterModelRef.transform.position);
			MasterAudio.PlaySoundAndForget("Teleport");
			yield return new WaitForSeconds(0.25f);
			// The destination can be missing; the target then stays where it is but still takes
			// the damage below.
			FieldElement destination = GameField.instance.FindFieldElementForDismiss(target.characterFieldElement);
			if (destination)
			{
				// The old tile is emptied before the target is assigned to the new one, so the
				// move never leaves it on two tiles.
				target.characterFieldElement.RemoveObject();
				Collectible collectible = destination.GetCollectible();
				if (collectible)
				{
					// A collectible on the landing tile is picked up by the arrival.
					collectible.PickedUp();
				}
				target.SetCharacterFieldElement(destination);
				// The exit effect plays only after the placement coroutine finishes, so it appears
				// where the model has landed.
				yield return StartCoroutine(destination.PlaceObject(target.characterModelRef));
				PlayWormholeFX(destination.GetLocator().position);
			}
			// Damage runs as its own coroutine and is not awaited; the 0.5 s wait after it spaces
			// out the hits. The caster's position is given as the source.
			StartCoroutine(target.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, damage, "", false, true, true, true));
			yield return new WaitForSeconds(0.5f);
		}

		// Collectibles respawn once, after all moves, because landings may have picked some up.
		CollectibleControl.instance.RespawnCollectibles();
		yield return new WaitForSeconds(1f);
		FlashFXControl.instance.ResetColor(worldTintResetTime);
		yield return new WaitForSeconds(1f);
		ShowUI();
	}

	void PlayWormholeFX(Vector3 position)
	{
		// With no pool or no free trigger, no effect plays and nothing else changes.
		if (wormholeFXPool)
		{
			TriggerStandard fx = wormholeFXPool.GetTrigger();
			if (fx)
			{
				fx.transform.position = position;
				fx.Activate();
			}
		}
	}
}
