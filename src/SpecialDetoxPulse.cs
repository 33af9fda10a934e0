/*
 * Implements a field-wide power that cures poison on the caster's side and hits or purges toxic
 * enemies. IsReady lets it fire only when at least one effect would apply: a poisoned active
 * player, or an active mutant, Zombot_Tox or JackalElite whose handling flag is on.
 * CharacterPowerActivated pays, plays the optional pulse and sorts every character in the turn
 * list into one of four groups. It then works through the groups in order, with a short stagger
 * per character.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class SpecialDetoxPulse : SpecialPower
{
	/// <summary>
	/// Fixed damage per mutant, not scaled by any stat.
	/// </summary>
	public int mutantDamage = 10;
	/// <summary>
	/// Each of these flags both gates its group in CharacterPowerActivated and switches off the
	/// matching readiness check in IsReady.
	/// </summary>
	public bool doMutantDamage = true;
	
	public bool decontaminateToxicBots = true;
	public bool decontaminateEliteJackals = true;
	
	public TriggerStandard pulseTrigger;

	public override string GetPowerName()
	{
		return I2.Loc.ScriptLocalization.Power_Name.DetoxPulse;
	}
	
	public override string GetDescription()
	{
		return I2.Loc.ScriptLocalization.Power_Desc.DetoxPulse;
	}
		
	public override string GetRangeString()
	{
		return I2.Loc.ScriptLocalization.Power.UnlimitedRange;
	}
	
	public override bool IsReady()
	{
		if (base.IsReady()) {
			if(IsFriendlyPoisoned() || AreMutantsOnField() || AreToxicBotsOnField() || AreEliteJackalsOnField()) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Checks only active player controllers, and only for Poison, the one effect the pulse
	/// removes.
	/// </summary>
	private bool IsFriendlyPoisoned() {
		List<PlayerStateControl> playerStateList = MasterControl.instance.GetActivePlayerControllers();
		
		for (int i=0; i < playerStateList.Count; i++) {
			if(playerStateList[i].persistentStateControl.HasEffect(PersistentStateControl.PersistentEffectType.Poison)) {
				return true;
			}
		}
		
		return false;
	}
	
	/// <summary>
	/// Returns false outright when mutant damage is off, so in that case mutants alone never make
	/// the power ready.
	/// </summary>
	private bool AreMutantsOnField() {
		if(doMutantDamage) {
			List<EnemyStateControl> enemyStateList = MasterControl.instance.GetActiveEnemyControllers();
			
			for (int i=0; i < enemyStateList.Count; i++) {
				if(enemyStateList[i].characterRace == CharacterRace.OUTSIDER) {
					return true;
				}
			}
		}
		return false;
	}
	
	private bool AreToxicBotsOnField() {
		if(decontaminateToxicBots) {
			List<EnemyStateControl> enemyStateList = MasterControl.instance.GetActiveEnemyControllers();
			
			for (int i=0; i < enemyStateList.Count; i++) {
				if(enemyStateList[i].characterType == CharacterType.Zombot_Tox) {
					return true;
				}
			}
		}
		
		return false;
	}
	
	private bool AreEliteJackalsOnField() {
		if(decontaminateEliteJackals) {
			List<EnemyStateControl> enemyStateList = MasterControl.instance.GetActiveEnemyControllers();
			
			for (int i=0; i < enemyStateList.Count; i++) {
				if(enemyStateList[i].characterType == CharacterType.JackalElite) {
					return true;
				}
			}
		}
		
		return false;
	}

	public override IEnumerator CharacterPowerActivated()
	{
		// deduct power points
		PayCost();
		
		yield return new WaitForSeconds(1.0f);
		
		// The sound, pulse FX and their 0.75 s wait all depend on pulseTrigger being set; without
		// it the groups are processed right after the 1 s delay.
		if (pulseTrigger) {
			DarkTonic.MasterAudio.MasterAudio.PlaySoundAndForget(sfxAttackInit);

			pulseTrigger.transform.position = characterStateController.characterModelRef.transform.position;
			pulseTrigger.Activate();
			
			yield return new WaitForSeconds(0.75f);
		}

		List<CharacterStateControl> targets = new List<CharacterStateControl>();
		List<CharacterStateControl> mutants = new List<CharacterStateControl>();
		
		List<EnemyZombotToxControl> toxicBots = new List<EnemyZombotToxControl>();
		List<JackalThugStateControl> jackalElites = new List<JackalThugStateControl>();
		
		// build our list
		foreach(CharacterStateControl c in MasterControl.instance.characterTurnList) {
			// Allies come first, so a friendly mutant is cured and never damaged. The caster
			// counts as an ally and is cured as well.
			if(c == characterStateController || !characterStateController.IsHostile(c)) {
				targets.Add(c);
			} else if(c.characterRace == CharacterRace.OUTSIDER) {
				mutants.Add(c);
			} else if(c.characterType == CharacterType.Zombot_Tox) {
				// A character typed Zombot_Tox that is not an EnemyZombotToxControl ends up in no
				// group; the same holds for JackalElite below.
				EnemyZombotToxControl zombot = c as EnemyZombotToxControl;
				if(zombot) toxicBots.Add(zombot);
			} else if(c.characterType == CharacterType.JackalElite) {
				JackalThugStateControl jackal = c as JackalThugStateControl;
				if(jackal) jackalElites.Add(jackal);
			}
		}
		
		// cure characters
		foreach(CharacterStateControl t in targets) {
			// Only Poison is removed, so fire or bleed stay; each cured character adds 0.1 s.
			t.persistentStateControl.RemoveEffect(PersistentStateControl.PersistentEffectType.Poison);
			
			TriggerStandard healFX = EnvironmentControl.instance.GetHealthFlashFX();
			healFX.transform.position = t.characterModelRef.transform.position;
			healFX.Activate();
			
			yield return new WaitForSeconds(0.1f);
		}
		
		// damage mutants
		if(doMutantDamage && mutants != null && mutants.Count > 0) {
			// Each mutant gets the flash and a damage coroutine started without waiting for it to
			// finish.
			foreach(CharacterStateControl m in mutants) {
				TriggerStandard healFX = EnvironmentControl.instance.GetHealthFlashFX();
				healFX.transform.position = m.characterModelRef.transform.position;
				healFX.Activate();
				
				StartCoroutine(m.ReceiveDamage(this, characterStateController.characterModelRef.transform.position, mutantDamage));
				
				yield return new WaitForSeconds(0.1f);
			}
		}
		
		// toxic bots
		if(decontaminateToxicBots && toxicBots != null && toxicBots.Count > 0) {
			// Bots and jackals are collected even when their flag is off, but only purged when it
			// is on; each one adds 0.3 s.
			foreach(EnemyZombotToxControl z in toxicBots) {
				z.Decontaminate();
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		// elite jackals
		if(decontaminateEliteJackals && jackalElites != null && jackalElites.Count > 0) {
			foreach(JackalThugStateControl j in jackalElites) {
				j.Decontaminate();
				yield return new WaitForSeconds(0.3f);
			}
		}
		
		targets.Clear();
		mutants.Clear();
		toxicBots.Clear();
		jackalElites.Clear();
	}
	
}
