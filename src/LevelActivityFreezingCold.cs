/*
 * Deals cold damage each time the activity runs. It targets organic characters that are not near a
 * heat source. Init subscribes PlayerMovementCompleted to the active players' movement events, so
 * a player who ends a move near warmth gets a WARM! popup. StartActivity builds a list of enemies,
 * unless playersOnly is set, followed by players. Each vulnerable character then either takes
 * damage through DoColdDamage, one at a time, or, if it is a player near warmth, is reported to
 * the level control. numTimesDoneDamage and hasPlayedConversation persist across runs, so the cold
 * conversation plays once, after a set number of damage events.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class LevelActivityFreezingCold : LevelActivity
{
	public int damage;
	public bool playersOnly;
	public string onColdConversation;
	private bool hasPlayedConversation;
	/// <summary>
	/// Compared with numTimesDoneDamage after it is incremented: the default -1 lets the
	/// conversation play on the first damage event, while 3 would wait for the third.
	/// </summary>
	public int playConvoOnDamageNum = -1;
	private int numTimesDoneDamage;

	public override void Init()
	{
		// Only players active at Init time are subscribed; players that become active later never
		// get the WARM! popup.
		List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
		for (int i = 0; i < players.Count; i++)
		{
			players[i].movementCompletedEvents += PlayerMovementCompleted;
		}
	}

	public override IEnumerator StartActivity()
	{
		List<EnemyStateControl> enemies = MasterControl.instance.GetActiveEnemyControllers();
		List<PlayerStateControl> players = MasterControl.instance.GetActivePlayerControllers();
		
		List<CharacterStateControl> allCharacters = new List<CharacterStateControl>();
		if (!playersOnly)
		{
			for (int i = 0; i < enemies.Count; i++)
			{
				allCharacters.Add(enemies[i]);
			}
		}
		for (int i = 0; i < players.Count; i++)
		{
			allCharacters.Add(players[i]);
		}
		
		// Enemies are processed before players, and each damage sequence is awaited before moving
		// to the next character.
		for (int i = 0; i < allCharacters.Count; i++)
		{
			if (IsVulnerableCold(allCharacters[i]))
			{
				if (!IsNearWarmth(allCharacters[i]))
				{
					yield return StartCoroutine(DoColdDamage(allCharacters[i]));
				}
				else if (allCharacters[i] is PlayerStateControl)
				{
					MasterControl.instance.currLevelControl.AvoidedCold(allCharacters[i] as PlayerStateControl);
				}
			}
		}

		yield return null;
	}

	public void PlayerMovementCompleted(CharacterStateControl c)
	{
		if (IsNearWarmth(c) && IsVulnerableCold(c))
		{
			DoWarmVFX(c);
		}
	}

	/// <summary>
	/// Returns true on the first match, in this order: the character's own fire effect, its own
	/// active burning-soul power if it is a player, then for each cell within one step a burning
	/// cell, a neighbour on fire, a flaming barrel, or a player neighbour with burning soul active.
	/// </summary>
	private bool IsNearWarmth(CharacterStateControl c)
	{
		if (c.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire))
		{
			return true;
		}
		if (c is PlayerStateControl && c.specialPowerControl != null && c.specialPowerControl.IsBurningSoulActive())
		{
			return true;
		}
		List<FieldElement> neighbors = GameField.instance.GetCustomGridAsList(c.characterFieldElement, 1);
		if (neighbors != null && neighbors.Count > 0)
		{
			for (int i = 0; i < neighbors.Count; i++)
			{
				if (neighbors[i].IsOnFire())
				{
					return true;
				}
				CharacterStateControl neighborState = neighbors[i].GetCharacterStateControl();
				if (neighborState != null)
				{
					if (neighborState.persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Fire))
					{
						return true;
					}
					if (neighborState.characterType == CharacterType.FlamingBarrel)
					{
						return true;
					}
					if (neighborState is PlayerStateControl && neighborState.specialPowerControl != null && neighborState.specialPowerControl.IsBurningSoulActive())
					{
						return true;
					}
				}
				// This tests the character's own cell, not the neighbour, yet it sits inside the
				// neighbour loop, so a warm tag only counts when the neighbour list is non-empty.
				if (c.characterFieldElement.tags != null && c.characterFieldElement.tags.Contains("warm"))
				{
					return true;
				}
			}
		}

		return false;
	}

	/// <summary>
	/// An active iron shirt power makes any character immune; otherwise only the ORGANIC race is
	/// affected.
	/// </summary>
	private bool IsVulnerableCold(CharacterStateControl c)
	{
		if (c.specialPowers != null)
		{
			for (int i = 0; i < c.specialPowers.Length; i++)
			{
				if (c.specialPowers[i] != null)
				{
					if (c.specialPowers[i] is SpecialIronShirt && c.specialPowers[i].IsActive())
					{
						return false;
					}
				}
			}
		}
		return c.characterRace == CharacterRace.ORGANIC;
	}

	IEnumerator DoColdDamage(CharacterStateControl c)
	{
		// The counter is shared across all characters and all runs, and it increases before the
		// conversation check.
		numTimesDoneDamage++;
		DoColdVFX(c);
		yield return StartCoroutine(c.ReceiveDamage(this, c.characterModelRef.preferredAttackTransform.transform.position, damage));
		yield return new WaitForSeconds(0.5f);

		// hasPlayedConversation is set even when there is no dialogue controller, and the
		// two-second pause still runs, so the conversation is never attempted again.
		if (!hasPlayedConversation && !string.IsNullOrEmpty(onColdConversation) && numTimesDoneDamage >= playConvoOnDamageNum)
		{
			hasPlayedConversation = true;

			if (DialogueController2.instance && !string.IsNullOrEmpty(onColdConversation))
			{
				bool dialogueComplete = false;

				System.Action dialoguenEnd = () =>
				{
					dialogueComplete = true;
				};

				DialogueController2.instance.LoadDialogue(onColdConversation, dialoguenEnd);
				while (!dialogueComplete)
				{
					yield return null;
				}
			}

			yield return new WaitForSeconds(2);
		}

		yield return null;
	}

	private void DoColdVFX(CharacterStateControl c)
	{
		UIPowerInfoSwipe.instance.ActivateOnCharacter(c.characterModelRef, "FREEZING!");
		// The freezing effect is optional; when none is available only the popup text appears.
		TriggerStandard freezingVerticalFX = EnvironmentControl.instance.GetFreezingColdFX();
		if (freezingVerticalFX)
		{
			freezingVerticalFX.transform.position = c.characterFieldElement.GetLocator().position;
			freezingVerticalFX.Activate();
		}
	}
	private void DoWarmVFX(CharacterStateControl c)
	{
		UIPowerInfoSwipe.instance.ActivateOnCharacter(c.characterModelRef, "WARM!");
	}
}
