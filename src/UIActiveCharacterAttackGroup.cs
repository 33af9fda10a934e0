/*
 * Drives the attack-score readout: a two-digit text, its colour, an outline flash and effects for
 * a gain, for reaching weapon max damage and for a scripted loss. Activate subscribes
 * UpdateAttackScoreWithFX to the character's attackScoreChanged event, and Deactivate removes it,
 * so Deactivate must run before binding a different character. attackScoreDelta remembers the last
 * shown score so a rise can be detected. While ResetAttackScoreBad's animation runs, both update
 * methods are ignored until the coroutine ends and recolours the text.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class UIActiveCharacterAttackGroup : MonoBehaviour
{
	public Color attackScoreTextColorBase = Color.white;
	public Color attackScoreTextColorBuffed = Color.green;
	public Color lostAttackScoreColor = Color.red;

	public Text attackScoreText;
	public TriggerStandard attackScoreIncreasedFX;
	public TriggerStandard damageMaxTrigger;
	public FadeOutline fadeOutline;
	public Color outlineColorGainedAttack = Color.blue;
	public Color outlineColorLostAttack = Color.black;

	/// <summary>
	/// Captured in Init before the transform is zeroed; the loss animation pins the group to this
	/// world position each frame.
	/// </summary>
	private Vector3 worldPosition;
	/// <summary>
	/// Last shown score; gain effects play only when a new score is strictly higher.
	/// </summary>
	private int attackScoreDelta;

	private CharacterStateControl activeCharacter;

	[SerializeField]
	private TriggerStandard attackScoreCallout;

	/// <summary>
	/// True while the loss animation runs; blocks normal score updates.
	/// </summary>
	private bool showResetFX = false;

	public void Init()
	{
		this.worldPosition = base.transform.position;
		// The local origin becomes the resting spot the loss animation slides back to.
		base.transform.localPosition = Vector3.zero;
		this.fadeOutline.Awake();
		this.fadeOutline.SetColor(Color.clear);
		this.showResetFX = false;
		this.attackScoreCallout.gameObject.SetActive(false);
		this.damageMaxTrigger.gameObject.SetActive(false);
	}

	public void Activate(CharacterStateControl character)
	{
		// Stops any loss animation and restores scale, position and colours before binding the new
		// character.
		this.ClearAttackResetFX();
		this.activeCharacter = character;
		// Seeding with the current score makes the first change event compare against it.
		this.attackScoreDelta = this.activeCharacter.attackScore;
		this.UpdateAttackScore();
		// Each call adds one subscription; Deactivate removes one.
		this.activeCharacter.attackScoreChanged += new Action(this.UpdateAttackScoreWithFX);
	}

	private void ClearAttackResetFX()
	{
		base.StopAllCoroutines();
		this.attackScoreIncreasedFX.transform.localScale = Vector3.one;
		base.transform.localPosition = Vector3.zero;
		this.showResetFX = false;
		this.attackScoreText.color = this.attackScoreTextColorBase;
		this.fadeOutline.SetColor(Color.clear);
	}

	public void Deactivate()
	{
		if (this.damageMaxTrigger.isActivated)
		{
			this.damageMaxTrigger.Deactivate();
		}
		if (this.activeCharacter)
		{
			// A new Action over the same instance method compares equal to the one added, so this
			// removes it.
			this.activeCharacter.attackScoreChanged -= new Action(this.UpdateAttackScoreWithFX);
		}
		if (this.showResetFX)
		{
			this.ClearAttackResetFX();
		}
	}

	public void UpdateAttackScore()
	{
		if (this.activeCharacter && !this.showResetFX)
		{
			this.attackScoreText.text = this.FormatAttackScore(this.activeCharacter.attackScore);
			this.attackScoreDelta = this.activeCharacter.attackScore;
			this.UpdateCharacterScoreBuff();
		}
	}

	public void UpdateAttackScoreWithFX()
	{
		if (this.activeCharacter && !this.showResetFX)
		{
			// Example: shown 5, new 7 plays the gain effect and a blue-by-default outline flash;
			// new 4 only updates the text.
			if (this.activeCharacter.attackScore > this.attackScoreDelta)
			{
				this.attackScoreIncreasedFX.Activate();
				this.fadeOutline.Activate(this.outlineColorGainedAttack, 0.2f, 0.5f);
			}
			this.attackScoreText.text = this.FormatAttackScore(this.activeCharacter.attackScore);
			this.attackScoreDelta = this.activeCharacter.attackScore;
			this.UpdateCharacterScoreBuff();
			this.ShowMaxDamageIfNeeded();
		}
	}

	private void ShowMaxDamageIfNeeded()
	{
		if (this.activeCharacter && this.activeCharacter.weapon)
		{
			// Reaching weapon.maxDamage starts the trigger once and hides it after 4 seconds, or
			// sooner if the score drops below.
			if (this.activeCharacter.attackScore >= this.activeCharacter.weapon.maxDamage)
			{
				if (!this.damageMaxTrigger.isActivated)
				{
					this.damageMaxTrigger.gameObject.SetActive(true);
					this.damageMaxTrigger.Activate();
					StartCoroutine(DeactivateMaxDamageInSeconds(4f));
				}
			}
			else if (this.damageMaxTrigger.isActivated)
			{
				this.damageMaxTrigger.Deactivate();
			}
		}
	}

	IEnumerator DeactivateMaxDamageInSeconds(float delay)
    {
		yield return new WaitForSeconds(delay);

		// Checked again because the score may already have dropped and deactivated it.
		if (this.damageMaxTrigger.isActivated)
			this.damageMaxTrigger.Deactivate();
	}

	private string FormatAttackScore(int attackScore)
	{
		// Example: 7 gives "07", 42 gives "42", 150 gives "99".
		if (attackScore < 10)
		{
			return "0" + attackScore;
		}
		if (attackScore < 100)
		{
			return attackScore.ToString();
		}
		return "99";
	}

	public void ResetAttackScoreBad(int fromAttack, int toAttack, int minAttack)
	{
		// Set before the coroutine starts so change events arriving during the animation cannot
		// overwrite its text.
		this.showResetFX = true;
		base.StartCoroutine(this.ResetAttackScoreRoutinue(fromAttack, toAttack, minAttack));
	}

	/// <summary>
	/// Runs three phases. First it counts the text from fromAttack to toAttack over 0.5 s while
	/// shrinking the effect from 3x to 1x. Next it fades the text from the loss colour to its final
	/// colour over 1 s. Last it slides localPosition back to zero over 0.5 s.
	/// </summary>
	private IEnumerator ResetAttackScoreRoutinue(int fromAttack, int toAttack, int minAttack)
	{
		float lerp = 0f;
		float lerpSpeed = 2f;
		Vector3 startScale = Vector3.one * 3f;
		Vector3 endScale = Vector3.one;
		this.attackScoreText.color = this.lostAttackScoreColor;
		this.fadeOutline.SetColor(this.outlineColorLostAttack);
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * lerpSpeed);
			// Example: from 12 to 4 at lerp 0.5 shows "08".
			this.attackScoreText.text = FormatAttackScore(Mathf.RoundToInt(Mathf.Lerp(fromAttack, toAttack, lerp)));
			attackScoreIncreasedFX.transform.localScale = Vector3.Lerp(startScale, endScale, lerp);
			// Re-pinned every frame so the group holds still in world space while its parent
			// moves.
			transform.position = worldPosition;
			yield return null;
		}
		// Example: toAttack 5 with minAttack 3 ends in the buffed colour; 3 ends in the base
		// colour.
		Color baseTextColor = (toAttack > minAttack) ? attackScoreTextColorBuffed : attackScoreTextColorBase;
		lerp = 0f;
		lerpSpeed = 1f;
		fadeOutline.Activate(outlineColorLostAttack, 0.5f, 0f);
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * lerpSpeed);
			attackScoreText.color = Color.Lerp(lostAttackScoreColor, baseTextColor, lerp);
			transform.position = worldPosition;
			yield return null;
		}
		lerp = 0f;
		lerpSpeed = 2f;
		Vector3 localPosition = transform.localPosition;
		while (lerp < 1f)
		{
			lerp = Mathf.Clamp01(lerp + Time.deltaTime * lerpSpeed);
			transform.localPosition = Vector3.Lerp(localPosition, Vector3.zero, lerp);
			yield return null;
		}
		// Cleared before recolouring so later score updates resume.
		this.showResetFX = false;
		this.UpdateCharacterScoreBuff();
		yield break;
	}

	private void UpdateCharacterScoreBuff()
	{
		if (!this.activeCharacter)
		{
			this.attackScoreText.color = this.attackScoreTextColorBase;
		}
		int num = 0;
		// The buffed check alone picks the colour; the out value is not used.
		if (this.activeCharacter.AttackScoreBuffed(out num))
		{
			this.attackScoreText.color = this.attackScoreTextColorBuffed;
		}
		else
		{
			this.attackScoreText.color = this.attackScoreTextColorBase;
		}
	}

	public void ShowAttackScoreCallout(bool doPulse)
	{
		// Enables the callout object before activating, since Init leaves it inactive.
		if (doPulse)
		{
			this.attackScoreCallout.gameObject.SetActive(true);
			this.attackScoreCallout.Activate();
		}
		else
		{
			this.attackScoreCallout.Deactivate();
		}
	}
}
