/*
 * Reactor poles form a ring. One frame after Init, each pole gathers every reactor pole in the
 * turn list, sorts them by their "Reactor" tag and links to the next pole, wrapping at the end.
 * Each pole places electrocute effectors on the field elements tagged "Tile" plus its sorted
 * index, and these start switched off. Health cannot fall below 1 and regains 5 per turn. Any
 * health change makes every pole recheck its field, which is on only while that pole and the next
 * one are both at full health. Knocking into a pole deals 15 damage to the knocker.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;
using DarkTonic.MasterAudio;

public class ReactorPoleStateControl : DestructibleBarrierStateControl {
	bool electricsOn;
	ReactorPoleStateControl[] allReactors;
	ReactorPoleStateControl nextReactor;
	FieldElementEffectorElectrocute[] electricEffectors;
	public int regeneratesHealth = 5;

	public ReactorPole reactorPole {get; private set;}

	public override void Init (FieldElement spawnFieldElement) {
		base.Init (spawnFieldElement);
		reactorPole = characterModelRef as ReactorPole;

		// Ring setup yields one frame first, so it runs after the other Init calls made in the
		// same frame.
		StartCoroutine (SetupDependentsNextFrame ());
	}

	public IEnumerator SetupDependentsNextFrame() {
		yield return null;

		List<ReactorPoleStateControl> workingList = new List<ReactorPoleStateControl>();
		for (int i = 0; i < MasterControl.instance.characterTurnList.Count; i++) {
			if (MasterControl.instance.characterTurnList[i] is ReactorPoleStateControl) {
				workingList.Add(MasterControl.instance.characterTurnList[i] as ReactorPoleStateControl);
			}
		}
		workingList.Sort(SortPolesByTag);

		// Wraps to the start. With three poles, index 2 links to 0; a lone pole links to itself.
		int index = workingList.IndexOf(this);
		int nextIndex = index + 1;
		if (nextIndex >= workingList.Count) {
			nextIndex = 0;
		}
		allReactors = workingList.ToArray();
		nextReactor = allReactors[nextIndex];
		// The line is drawn and then turned off again by ElectricFieldOff below. That call must
		// come after electricEffectors is filled, because it walks that array.
		reactorPole.ActivateLine(nextReactor);
		electricsOn = true;

		// The sorted position picks the tile group: the pole at index 0 drives elements tagged
		// "Tile0".
		string myTagString = "Tile" + index;
		List<FieldElement> electricFieldElements = GameField.instance.GetAllFieldElementsWithTag(myTagString);
		electricEffectors = new FieldElementEffectorElectrocute[electricFieldElements.Count];
		for (int i = 0; i < electricEffectors.Length; i++) {
			FieldElementEffectorElectrocute effect = Object.Instantiate (Resources.Load<FieldElementEffectorElectrocute>("Prefabs/FieldElementEffectors/EffectorElectrocute"));
			effect.Activate ();
			effect.transform.position = electricFieldElements[i].GetLocator().position;
			effect.Init (electricFieldElements[i]);
			electricFieldElements[i].RegisterFieldElementEffector(effect);
			electricEffectors[i] = effect;
		}
		ElectricFieldOff();

	}


	protected override IEnumerator EvaluateTurnPhaseCoroutine () {
		currTurnPhase = TurnPhase.EvaluateTurn;
		state = State.EvaluateTurn;
		// Heals 5 when below max. It never attacks, and the turn ends at once.
		if (currHealth < maxHealth) {
			ModifyHealth (5);
			ShowHealthUIInfo (5, "");
		}

		turnEnded = true;
		yield break;
	}

	public override void SetHealth (int newValue) {
		// Clamped so a pole is never killed through SetHealth. For example, SetHealth(-3) becomes
		// 1.
		if (newValue <= 0) {
			newValue = 1;
		}

		base.SetHealth (newValue);
		// Every pole is rechecked, because this pole's health decides both its own link and the
		// link of the pole that points to it.
		CheckAllReactorsShouldBeElectric ();

		if (currHealth >= maxHealth) {
			reactorPole.ShowCrystalOn ();
		}
		else {
			reactorPole.ShowCrystalOff ();
		}

	}

	/// <summary>
	/// Tags are compared with string.Compare. A pole with no "Reactor" tag gets "" and sorts first.
	/// </summary>
	int SortPolesByTag(ReactorPoleStateControl a, ReactorPoleStateControl b) {
		string tagB = GetReactorTag (b);
		string tagA = GetReactorTag (a);
		return string.Compare (tagA, tagB);
	}

	string GetReactorTag(ReactorPoleStateControl forPole) {
		for (int i = 0; i < forPole.characterFieldElement.tags.Count; i++) {
			if (forPole.characterFieldElement.tags[i].IndexOf ("Reactor") != -1) {
				return forPole.characterFieldElement.tags[i];
			}
		}
		return "";
	}

	void CheckAllReactorsShouldBeElectric() {
		for (int i = 0; i < allReactors.Length; i++) {
			allReactors[i].CheckShouldBeElectric ();	
		}
	}

	void CheckShouldBeElectric() {
		// The field is on only when both ends of this pole's link are at max health; the flag
		// stops repeated on/off calls.
		if (currHealth >= maxHealth && nextReactor.currHealth >= maxHealth) {
			if (!electricsOn) {
				ElectricFieldOn ();
			}
		}
		else {
			if (electricsOn) {
				ElectricFieldOff ();
			}
		}
	}

	public void ElectricFieldOff() {
		electricsOn = false;
		reactorPole.DeactivateLine();
		foreach (FieldElementEffectorElectrocute e in electricEffectors) {
			e.Deactivate ();
		}

	}

	public void ElectricFieldOn() {
		electricsOn = true;
		reactorPole.ActivateLine(nextReactor);
		foreach (FieldElementEffectorElectrocute e in electricEffectors) {
			e.Activate ();
		}
	}

	public override bool SpecialCaseHandlingForKnockedBy (CharacterStateControl hitByCharacter) {
		reactorPole.damageFX.Activate ();
		// The knocker takes a fixed 15 damage, and returning true marks the knock as handled
		// specially.
		StartCoroutine (hitByCharacter.ReceiveDamage(this, reactorPole.transform.position, 15));
		return true;
	}
}
