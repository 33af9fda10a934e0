/*
 * Shows the HUD panel for the current player character: portrait, current and max health, one pip
 * per allowed action, a cycling status-effect icon and an attack-score group. Activate accepts
 * only a spawned PlayerStateControl. It restarts two coroutines that poll the player while the
 * panel is active and holds a player, and it hands the character to attackGroup. Deactivate shuts
 * down the attack group before the base transition and drops the player reference, which ends both
 * loops. CharacterAttackReset can play the attack group's loss animation even while the panel is
 * inactive.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class UIActiveCharacter : UITransitionTween
{
	/// <summary>
	/// Reset to 0 each time UpdateStatusIcon starts.
	/// </summary>
	public int currentStatusIndex { get; private set; }

	public ExpandedPlayerInfo playerInfoExpandedTransition;
	public Image portraitImage;
	public Image backgroundAttackGroup;
	public Text healthCurrent;
	public Text healthTotal;
	public Color healthTotalColorNormal = Color.white;
	public Color healthTotalColorCharged = Color.green;
	public Color actionImageColorOn = Color.white;
	public Color actionImageColorOff = Color.grey;
	/// <summary>
	/// Pips at an index at or past numActionsAllowedPerTurn are hidden, and the rest are tinted on
	/// or off by the actions remaining.
	/// </summary>
	public Image[] actionsImages;
	public Image statusImage;
	public Sprite statusOkSprite;

	public UIActiveCharacterAttackGroup attackGroup;

	private PlayerStateControl activePlayer;
	private UIButtonSimpleAnim button;


	internal override void Init(UITransition parent)
	{
		// The attack-group backdrop starts hidden, and only CharacterAttackReset turns it on.
		backgroundAttackGroup.enabled = false;
		attackGroup.Init();
		base.Init(parent);
	}

	public void Activate(CharacterStateControl activeCharacter)
	{
		// Non-player or unspawned characters are ignored, and the panel keeps its previous state.
		if (activeCharacter is PlayerStateControl && activeCharacter.isSpawned)
		{
			// Stops the loops of any earlier activation so only one pair of polling coroutines
			// runs.
			this.StopAllCoroutines();
			base.Activate();
			this.activePlayer = activeCharacter as PlayerStateControl;
			// Fills the widgets at once rather than waiting for the first 0.1 s poll.
			this.SetValues();
			backgroundAttackGroup.enabled = false;
			attackGroup.Activate(activeCharacter);
			StartCoroutine(UpdateActivePlayer());
			StartCoroutine(UpdateStatusIcon());
		}
	}

	internal override void Deactivate()
	{
		attackGroup.Deactivate();
		base.Deactivate();
		if (this.activePlayer)
		{
			this.activePlayer = null;
		}
	}

	private IEnumerator UpdateActivePlayer()
	{
		// Both loops end on their own once Deactivate clears activePlayer or the transition
		// becomes inactive.
		while (isActive && activePlayer)
		{
			this.SetValues();
			yield return new WaitForSeconds(0.1f);
		}
	}

	private IEnumerator UpdateStatusIcon()
	{
		currentStatusIndex = 0;

		// Counts down only while effects exist, so the first effect sprite appears about 2
		// unscaled seconds after effects start, then every 2 seconds.
		float changeIndexTimer = 2f;
		while (isActive && activePlayer)
		{
			if (activePlayer.persistentStateControl.GetNumEffectIconsToShow() == 0)
			{
				statusImage.sprite = statusOkSprite;
			}
			else
			{
				// Unscaled time keeps the icon cycling while game time is paused or slowed.
				changeIndexTimer -= Time.unscaledDeltaTime;
				if (changeIndexTimer <= 0f)
				{
					changeIndexTimer = 2f;

					statusImage.sprite = activePlayer.persistentStateControl.GetNextEffectSpriteForUI();
				}

			}

			yield return null;
		}
	}

	private void SetValues()
	{
		if (this.activePlayer)
		{
			// Example: allowed 3, remaining 1, four images: pip 0 on colour, pips 1 and 2 off
			// colour, pip 3 hidden.
			int actionsRemaining = this.activePlayer.numActionsRemainThisTurn;
			int actionsAllowed = this.activePlayer.numActionsAllowedPerTurn;
			for (int i = 0; i < this.actionsImages.Length; i++)
			{
				if (i >= actionsAllowed)
				{
					this.actionsImages[i].enabled = false;
				}
				else
				{
					this.actionsImages[i].enabled = true;
					if (i < actionsRemaining)
					{
						this.actionsImages[i].color = this.actionImageColorOn;
					}
					else
					{
						this.actionsImages[i].color = this.actionImageColorOff;
					}
				}
			}
			this.portraitImage.sprite = this.activePlayer.uiPortrait;
			this.healthCurrent.text = this.activePlayer.currHealth.ToString();
			this.healthTotal.text = this.activePlayer.currMaxHealth.ToString();

			// Any bonus max health marks the total as charged.
			if (this.activePlayer.currBonusMaxHealth > 0)
			{
				this.healthTotal.color = this.healthTotalColorCharged;
			}
			else
			{
				this.healthTotal.color = this.healthTotalColorNormal;
			}

			this.attackGroup.UpdateAttackScore();
		}
	}

	public void CharacterAttackReset(CharacterStateControl characterStateControl, int fromValue, int toValue, int minAttack)
	{
		// Acts only when player info is not manually activated, the character is a player and the
		// score really changed; equal from and to values do nothing.
		if (!MasterControl.instance.currLevelControl.manualActivatePlayerInfo && characterStateControl is PlayerStateControl && fromValue != toValue)
		{
			// The backdrop shows only while the panel itself is inactive, so the score stays
			// readable on its own.
			if (isActive == false)
				backgroundAttackGroup.enabled = true;
			else
				backgroundAttackGroup.enabled = false;

			// Uses the passed character's portrait, which need not be activePlayer.
			portraitImage.sprite = characterStateControl.uiPortrait;
			this.attackGroup.ResetAttackScoreBad(fromValue, toValue, minAttack);
		}
	}


}
