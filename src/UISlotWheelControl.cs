/*
 * Runs a four-wheel slot machine used by two attack powers. It shows the matching face, spins all
 * wheels until the player taps, then stops them on a random or steered outcome. It then reads each
 * wheel's symbol, grades the set like a poker hand and turns that grade into damage.
 * SpinWheelRoutine must run as a coroutine and drives SpinUntilTapped, CreateResult,
 * CalcTotalAttackDamage and GetResultString in that order. CreateResult writes resultType and
 * spinResultTileType, the damage and text steps read them, and totalAttackDamage stays set after
 * the routine ends.
 */
using I2.Loc;
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class UISlotWheelControl : MonoBehaviour {

	static UISlotWheelControl pInstance;
	/// <summary>
	/// Lazily cached scene instance; the truthiness test also treats a destroyed Unity object as
	/// empty, so a destroyed cache triggers a fresh scene search.
	/// </summary>
	public static UISlotWheelControl instance{
		get{
			if(pInstance){
				return pInstance;
			}else{
				pInstance = FindObjectOfType<UISlotWheelControl>();
				return pInstance;
			}
		}
	}

	/// <summary>
	/// Clearing the cache on disable makes the next instance access search the scene again instead
	/// of returning a disabled object.
	/// </summary>
	void OnDisable(){
		pInstance = null;
	}

	public UISlotWheel[] slotWheels;

	public TriggerStandard instructionsTrigger;

	public Text resultText;
	public Text baseDamageText;

	public TriggerStandard resultTrigger;
	
	/// <summary>
	/// Minutes that must pass since the last steered spin before another may be rolled; 1440
	/// minutes is one day.
	/// </summary>
	public int fudgeRollEveryMinutes = 1440;
	/// <summary>
	/// Chance of steering once that wait has passed. The roll compares Random.Range(0,100), which
	/// returns 0 to 99, with this value times 100, so 0.5 passes on 51 of the 100 possible rolls.
	/// </summary>
	[Range(0,1)]
	public float fudgeSuccessProb = 0.5f;

	/// <summary>
	/// Per-type symbol counts from the last CreateResult, indexed Health, Will, Melee, Ranged,
	/// Justice.
	/// </summary>
	public int[] results;
	/// <summary>
	/// Every type that formed a pair, three or four of a kind in the last spin; two pairs add two
	/// entries.
	/// </summary>
	public List<SpecialPower.SpecialType> resultsTypes;

	public SpecialPower.SpecialType spinResultTileType { get; private set;}
	public Result resultType { get; private set;}

	public int totalAttackDamage;

	/// <summary>
	/// Hand grades from best to worst; Jackpot is four Justice symbols, any other four of a kind is
	/// FourOfAKind.
	/// </summary>
	public enum Result{
		Jackpot,
		FourOfAKind,
		ThreeOfAKind,
		TwoPair,
		OnePair,
		Nothing
	};

	/// <summary>
	/// Selects the damage formula in CalcTotalAttackDamage and the face and damage text shown by
	/// SpinWheelRoutine.
	/// </summary>
	public enum PowerContext
	{
		LUCKY_SHOT,
		MAGIC_BULLET
	}
	
	public GameObject luckyShotFace;
	public GameObject magicBulletFace;

	/// <summary>
	/// Symbols read back from the wheels; reset to four Justice before each spin and filled only
	/// once every wheel reports complete.
	/// </summary>
	SpecialPower.SpecialType[] spinResult = new SpecialPower.SpecialType[4] {SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice };

	public bool debugSetup = false;
	public Result debugThisResult = Result.Nothing;

	void Awake(){
		// spinResult is fixed at four entries and the lock-in loop indexes slotWheels by it, so
		// fewer than four wheels would run past the array.
		if(slotWheels.Length != 4) Debug.LogError("EXPECTING 4 SLOT WHEELS IN UISLOTWHEELCONTROL! THIS WILL BREAK THINGS!");
		for(int i = 0; i < slotWheels.Length; ++i) {
			slotWheels [i].Init ();
		}
		transform.localPosition = Vector3.zero;
	}

	public UITransition slotMachineTransition;

	public PowerContext context;

	/// <summary>
	/// Returns damage for a graded spin and reports its parts through the out values. Lucky Shot
	/// scales the shooter's attack against the victim and rounds up, so a base of 10 with OnePair
	/// gives 10 × 1.25 = 12.5, returned as 13. Magic Bullet ignores both characters and uses flat
	/// damage; any other context falls back to 1.
	/// </summary>
	public int CalcTotalAttackDamage(CharacterStateControl shooter, CharacterStateControl victim, Result result, out int baseDamage, out float scaleFactor)
	{
		baseDamage = 0;
		scaleFactor = 1.0f;

		if (context == PowerContext.LUCKY_SHOT)
		{
			baseDamage = shooter.CalculateFinalAttackValue(victim);
			// Nothing still earns a 5% bonus, and Jackpot pays the same 5× as FourOfAKind.
			if (result == Result.Nothing)
				scaleFactor = 1.05f;
			else if (result == Result.OnePair)
				scaleFactor = 1.25f;
			else if (result == Result.TwoPair)
				scaleFactor = 1.75f;
			else if (result == Result.ThreeOfAKind)
				scaleFactor = 2.5f;
			else if (result == Result.FourOfAKind || result == Result.Jackpot)
				scaleFactor = 5f;

			return Mathf.CeilToInt((float)baseDamage * scaleFactor);
		}
		else if(context == PowerContext.MAGIC_BULLET)
		{
			baseDamage = 0;
			scaleFactor = 1.0f;

			// These checks run in order and later ones overwrite earlier ones, so FourOfAKind
			// first gets 30 at the combined check and then 50; Nothing keeps 0.
			if (result == Result.OnePair)
				baseDamage = 10;
			
			if (result == Result.TwoPair)
				baseDamage = 10;
			
			if (result == Result.ThreeOfAKind || result == UISlotWheelControl.Result.FourOfAKind)
				baseDamage = 30;
			
			if (result == Result.FourOfAKind)
				baseDamage = 50;
			
			if (result == Result.Jackpot)
				baseDamage = 50;

			return baseDamage;
		}
		else
		{
			Debug.LogWarning("UISlotWheelControl unhandled context");
			baseDamage = 1;
			scaleFactor = 1.0f;
			return baseDamage;
		}
	}

	/// <summary>
	/// Starts the wheels one after another and keeps them spinning until a click or submit press.
	/// The waits are sequential, so the wheels start at 0, 0.1, 0.3 and 0.6 seconds.
	/// </summary>
	IEnumerator SpinUntilTapped()
	{
		bool tapped = false;
		float spinSpeed = 1700;
		for (int i = 0; i < slotWheels.Length; ++i)
		{
			yield return new WaitForSeconds(i * 0.1f);
			StartCoroutine(slotWheels[i].ScaleUp());
            slotWheels[i].AutoSpin(spinSpeed);
		}
		
		instructionsTrigger.Activate();
		// Input is polled once per frame only after the instructions appear, so a press made
		// during the staggered start does not end the spin.
		while(!tapped)
		{
			if (Input.GetMouseButtonDown(0) || RCInput.GetButtonDown_Submit ())
			{
				tapped = true;
			}
			yield return null;
		}
		instructionsTrigger.Deactivate();
		for (int i = 0; i < slotWheels.Length; ++i)
		{
			slotWheels[i].StopAutoSpinning();
		}
	}

	/// <summary>
	/// Blocks its caller until the slot machine has closed again; shooter and victim are used only
	/// for the Lucky Shot damage base.
	/// </summary>
	public IEnumerator SpinWheelRoutine(CharacterStateControl shooter, CharacterStateControl victim, PowerContext powerContext)
	{
		this.context = powerContext;

		if (powerContext == PowerContext.LUCKY_SHOT)
		{
			luckyShotFace.SetActive(true);
			magicBulletFace.SetActive(false);
		}
		else
		{
			luckyShotFace.SetActive(false);
			magicBulletFace.SetActive(true);	
		}

		MasterAudio.PlaySoundAndForget("LuckyShotSpinBegin", 1.0f);
		MasterAudio.PlaySoundAndForget("LuckyShotClick", 1.0f);
		slotMachineTransition.Activate();

		spinResult = new SpecialPower.SpecialType[4] {SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice, SpecialPower.SpecialType.Justice };

		yield return StartCoroutine(SpinUntilTapped());

		// A save with no record of a steered spin always gets one: it requests one random type on
		// wheels 0–1 and a different type on wheels 2–3, a two-pair layout. Afterwards a spin is
		// steered only when fudgeRollEveryMinutes have passed and the probability roll succeeds.
		if(!SaveControl.instance.ContainsKey("DATETIME_LAST_FUDGED_LUCKYSHOT")){
			// Indices span every SpecialType name; the loop below redraws until the second index
			// differs from the first.
			int fudgedResult1 = UnityEngine.Random.Range(0,Enum.GetNames(typeof(SpecialPower.SpecialType)).Length);
			int fudgedResult2 = fudgedResult1;
			while(fudgedResult2 == fudgedResult1){
				fudgedResult2 = UnityEngine.Random.Range(0,Enum.GetNames(typeof(SpecialPower.SpecialType)).Length);
			}

			for (int i = 0; i < slotWheels.Length; ++i){
				if(i <= 1)
					slotWheels[i].SpinMe(i, fudgedResult1);
				else
					slotWheels[i].SpinMe(i, fudgedResult2);
			}
			
			// Records this steered spin in the save data; later spins read its age through
			// GetMinutesSinceLastFudgedLuckyShot.
			SaveControl.instance.FudgedLuckyShot();
			

		}else if(SaveControl.instance.GetMinutesSinceLastFudgedLuckyShot() >= fudgeRollEveryMinutes && 
				 UnityEngine.Random.Range(0,100) <= (fudgeSuccessProb * 100)){
			int fudgedResult1 = UnityEngine.Random.Range(0,Enum.GetNames(typeof(SpecialPower.SpecialType)).Length);
			int fudgedResult2 = fudgedResult1;
			while(fudgedResult2 == fudgedResult1){
				fudgedResult2 = UnityEngine.Random.Range(0,Enum.GetNames(typeof(SpecialPower.SpecialType)).Length);
			}

			// Wheels 0–2 share the first type and wheel 3 gets the other, a three-of-a-kind
			// layout.
			for (int i = 0; i < slotWheels.Length; ++i){
				if(i <= 2)
					slotWheels[i].SpinMe(i, fudgedResult1);
				else
					slotWheels[i].SpinMe(i, fudgedResult2);
			}
			
			SaveControl.instance.FudgedLuckyShot();
			
		}else{
			// Unsteered spins pass -1 instead of a type index.
			for (int i = 0; i < slotWheels.Length; ++i)
				slotWheels[i].SpinMe(i, -1);
		}

		// Polls every frame until all wheels report isComplete; it always yields at least once,
		// even if they are already done.
		bool complete = false;
		while (!complete)
		{
			complete = true;

			for (int i = 0; i < slotWheels.Length; ++i)
			{
				if (!slotWheels[i].isComplete)
				{
					complete = false;
					break;
				}
			}

			yield return null;
		}			


		// LOCK IN RESULTS
		for (int i = 0; i < spinResult.Length; ++i)
		{
			spinResult[i] = slotWheels[i].spinResult;
		}

		// CreateResult must run before the damage and text steps, which read resultType and
		// spinResultTileType.
		CreateResult();

		int baseDamage;
		float damageScale;
		totalAttackDamage = CalcTotalAttackDamage(shooter, victim, resultType, out baseDamage, out damageScale);


		yield return new WaitForSeconds(0.5f);

        resultText.text = GetResultString();
		
		if(context == UISlotWheelControl.PowerContext.LUCKY_SHOT){
			// In the localized template # becomes the base damage, @ the scale factor and % the
			// total; the Magic Bullet template uses only # for the total.
			string damageStr = ScriptLocalization.SlotMachine.LuckyShotDamage;
			damageStr = damageStr.Replace("#", baseDamage.ToString());
			damageStr = damageStr.Replace("@", damageScale.ToString());
			damageStr = damageStr.Replace("%", totalAttackDamage.ToString());
			baseDamageText.text = damageStr;
		}else if(context == UISlotWheelControl.PowerContext.MAGIC_BULLET){
			string damageStr = ScriptLocalization.SlotMachine.MagicBulletDamage;
			damageStr = damageStr.Replace("#", totalAttackDamage.ToString());
			baseDamageText.text = damageStr;
		}else{
			string damageStr = ScriptLocalization.SlotMachine.MagicBulletDamage;
			damageStr = damageStr.Replace("#", totalAttackDamage.ToString());
			baseDamageText.text = damageStr;
		}
		resultTrigger.Activate();

        float delay = 3.5f;
		// The result stays up for 3.5 seconds of scaled time or until a click or submit press,
		// whichever comes first.
		while (delay > 0 && (!Input.GetMouseButtonDown(0) && !RCInput.GetButtonDown_Submit ()))
		{
			delay -= Time.deltaTime;
			yield return null;
		}

		for (int i = 0; i < slotWheels.Length; ++i)
		{
			// Wheels hide with a 0.1-second stagger per index (0, 0.1, 0.2, 0.3); these coroutines
			// are not awaited.
			StartCoroutine(slotWheels[i].HideWheel(i * 0.1f, 0.3f));
		}

        resultTrigger.Deactivate();
		
        slotMachineTransition.Deactivate();
        // The caller resumes 0.5 seconds after the close begins.
        yield return new WaitForSeconds(0.5f);
    }

    /// <summary>
    /// Grades the four symbols like a poker hand. Symbols are counted per type, then the counts are
    /// scanned in index order: a 4 or 3 ends the scan, and each 2 adds a pair. For example, Health,
    /// Health, Justice, Justice counts [2,0,0,0,2], giving TwoPair with spinResultTileType Justice,
    /// the last pair found. Casting the index back relies on Health, Will, Melee, Ranged, Justice
    /// being 0 to 4.
    /// </summary>
    void CreateResult()
    {
		string resultSound = "";
		int[] checkResults = new int[5];

		spinResultTileType = SpecialPower.SpecialType.Justice;
		resultType = Result.Nothing;

		resultsTypes = new List<SpecialPower.SpecialType>();
		for (int i = 0; i < spinResult.Length; ++i)
		{
			switch(spinResult[i])
			{
				case SpecialPower.SpecialType.Health:
					++checkResults[0];
					break;
				case SpecialPower.SpecialType.Will:
					++checkResults[1];
					break;
				case SpecialPower.SpecialType.Melee:
					++checkResults[2];
					break;
				case SpecialPower.SpecialType.Ranged:
					++checkResults[3];
					break;
				case SpecialPower.SpecialType.Justice:
					++checkResults[4];
					break;
			}
		}

		results = checkResults;

		int numOfPairs = 0;
		for (int i = 0; i < checkResults.Length; ++i)
		{
			// With four symbols a three-count leaves one other symbol, so stopping the scan at 3
			// or 4 cannot miss a pair.
			if (checkResults[i] == 4)
			{
				resultType = Result.FourOfAKind;
				resultSound = "LuckyShotBigWin";
				spinResultTileType = (SpecialPower.SpecialType)i;

				resultsTypes.Add((SpecialPower.SpecialType)i);

				if (spinResultTileType == SpecialPower.SpecialType.Justice)
					resultType = Result.Jackpot;

				break;
			}
			else if (checkResults[i] == 3)
			{
				resultType = Result.ThreeOfAKind;
				resultSound = "LuckyShotBigWin";
				spinResultTileType = (SpecialPower.SpecialType)i;

				resultsTypes.Add((SpecialPower.SpecialType)i);

				break;
			}
			else if (checkResults[i] == 2)
			{
				++numOfPairs;
				spinResultTileType = (SpecialPower.SpecialType)i;
				resultSound = "LuckyShotLittleWin";

				resultsTypes.Add((SpecialPower.SpecialType)i);
			}
		}

		// Four different symbols leave numOfPairs at 0 and the grade at Nothing, with the no-win
		// cue.
		if (resultType == Result.Nothing)
		{
			if (numOfPairs == 0)
				resultSound = "LuckyShotNoWin";

			if (numOfPairs == 2)
				resultType = Result.TwoPair;
			else if (numOfPairs == 1)
				resultType = Result.OnePair;
		}

		// The spin loop sound stops before the win or no-win cue plays.
		MasterAudio.StopAllOfSound("LuckyShotSpinBegin");
		if (!string.IsNullOrEmpty(resultSound))
			MasterAudio.PlaySoundAndForget(resultSound, 1.0f);
	}

    /// <summary>
    /// Picks the localized title for the grade and type; any combination without a title here,
    /// including Nothing, falls through to LuckOut.
    /// </summary>
    string GetResultString()
    {
		switch(resultType){
			case Result.Jackpot:
				return ScriptLocalization.SlotMachine.Jackpot;
			case Result.FourOfAKind:
				if(spinResultTileType == SpecialPower.SpecialType.Health)
					return ScriptLocalization.SlotMachine.BeatingHeart;
						
				if(spinResultTileType == SpecialPower.SpecialType.Melee)
					return ScriptLocalization.SlotMachine.GripOfFate;
				
				if(spinResultTileType == SpecialPower.SpecialType.Ranged)
					return ScriptLocalization.SlotMachine.EyesOfTheAbyss;
			
				if(spinResultTileType == SpecialPower.SpecialType.Will)
					return ScriptLocalization.SlotMachine.SoulMirror;
				
				break;
			case Result.ThreeOfAKind:
				if(spinResultTileType == SpecialPower.SpecialType.Health)
					return ScriptLocalization.SlotMachine.HeartQuake;
						
				if(spinResultTileType == SpecialPower.SpecialType.Melee)
					return ScriptLocalization.SlotMachine.GripOfShadow;
				
				if(spinResultTileType == SpecialPower.SpecialType.Ranged)
					return ScriptLocalization.SlotMachine.TriLobedEye;
			
				if(spinResultTileType == SpecialPower.SpecialType.Will)
					return ScriptLocalization.SlotMachine.SoulJunction;
				
				if(spinResultTileType == SpecialPower.SpecialType.Justice)
					return ScriptLocalization.SlotMachine.PathOfJustice;

				break;
			case Result.TwoPair:
				// The one-entry array means the random pick always returns PairedFate.
				string[] twoPairResult = new string[]{ScriptLocalization.SlotMachine.PairedFate};
				return twoPairResult[UnityEngine.Random.Range(0, twoPairResult.Length)];
			case Result.OnePair:
				if(spinResultTileType == SpecialPower.SpecialType.Health)
					return ScriptLocalization.SlotMachine.RadiantHeart;
						
				if(spinResultTileType == SpecialPower.SpecialType.Melee)
					return ScriptLocalization.SlotMachine.GripOfIron;
				
				if(spinResultTileType == SpecialPower.SpecialType.Ranged)
					return ScriptLocalization.SlotMachine.EyesOfVictory;
			
				if(spinResultTileType == SpecialPower.SpecialType.Will)
					return ScriptLocalization.SlotMachine.SoulShield;
				
				if(spinResultTileType == SpecialPower.SpecialType.Justice)
					return ScriptLocalization.SlotMachine.ManifestJustice;

				break;
		}

		return ScriptLocalization.SlotMachine.LuckOut;
    }

}
