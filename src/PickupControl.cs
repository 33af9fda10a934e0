/*
 * Spawns, tracks and announces the pickups a level drops: coins, evidence, gems, justice coins and
 * health hearts. Awake loads one prefab per type from Resources and builds weighted type lists.
 * Spawn requests go through CreatePickup, which takes an instance from the "PooledObjects" pool,
 * then through the pickup's own Spawn onto shuffled free grid cells. Pickups register and
 * deregister themselves in activePickups, which UI highlighting and bulk clearing read. Justice
 * coins share an allocation counter with the current LevelControl, and one-time tutorial
 * conversations are gated by SaveControl flags.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

// Need to spawn 1-3 pickups. It can be a random selection of coins and crystals each time.
public class PickupControl : MonoBehaviour {
	
	// Public types
	public delegate void PickupPickedUp(CharacterStateControl characterStateControl, Pickup pickup);
	/// <summary>
	/// Random is resolved inside CreatePickup to a concrete type taken from a weighted list; every
	/// other value maps to exactly one Create method.
	/// </summary>
	public enum PickupType {
		Random,
		Coin,
		EvilGem,
		Evidence,
		JusticeCoin,
		HealthHeart,
		Coin_Med,
		Coin_Large,
		JusticeCoinAllocated
	}
	
	
	// Singleton functions
	private static PickupControl pInstance;
	/// <summary>
	/// Lazy singleton: the cached reference is returned if present, otherwise the scene is searched
	/// once with FindObjectOfType, and the result may still be null.
	/// </summary>
	public static PickupControl instance {
		get {
			if (pInstance) {
				return pInstance;
			}
			pInstance = FindObjectOfType<PickupControl>();
			return pInstance; 
		}
	}
	/// <summary>
	/// Enabling claims the singleton slot, so the most recently enabled instance wins.
	/// </summary>
	void OnEnable () {
		pInstance = this;
	}
	/// <summary>
	/// Clearing on disable makes the next access of instance search the scene again.
	/// </summary>
	void OnDisable () {
		pInstance = null;
	}
	
	
	// Inspector
	[Tooltip("Tweak weights to adjust the ratio of pickups dropped when an enemy is killed.")]
	public int CoinWeight = 5;
	/// <summary>
	/// Medium and large coin weights default to 0, so they add no entries to the random list unless
	/// set in the inspector.
	/// </summary>
	public int CoinMedWeight;
	public int CoinLargeWeight;
	[Tooltip("Tweak weights to adjust the ratio of pickups dropped when an enemy is killed.")]
	public int EvidenceWeight = 5;
	[Tooltip("Tweak weights to adjust the ratio of pickups dropped when an enemy is killed.")]
	public int GemWeight = 5;
	[Header("Use this to setup spawning for specific characters, otherwise it'll just use default types")]
	public PickupDropPerCharacter[] pickupDropProbabilities;
	/// <summary>
	/// Each Spawn method returns at once while this is set; the Create methods do not check it.
	/// </summary>
	public bool lockPickupSpawning = false;
	[Space(10)]
	public string coinResource = "Prefabs/Pickups/PickupCoin";
	public string coinMedResource = "Prefabs/Pickups/PickupCoinMed";
	public string coinLargeResource = "Prefabs/Pickups/PickupCoinLarge";
	public string evilGemResource = "Prefabs/Pickups/PickupEvilGem";
	public string evidenceResource = "Prefabs/Pickups/PickupEvidence";
	public string justiceCoinResource = "Prefabs/Pickups/PickupJusticeCoin";
	public string healthHeartResource = "Prefabs/Pickups/PickupHealthHeart";
	
	/// <summary>
	/// Compared with a uniform roll, so 0.5 means about half of eligible kills drop anything.
	/// </summary>
	[Range(0f, 1f)]
	public float chanceSpawnPickups = 0.5f;
	/// <summary>
	/// Both bounds are inclusive because the integer Random.Range call adds one to the max, so 1
	/// and 3 give 1, 2 or 3 pickups.
	/// </summary>
	public int pickupsSpawnMin = 1;
	public int pickupsSpawnMax = 3;
	
	// Properties
	private Transform coinArchetype;
	private Transform coinMedArchetype;
	private Transform coinLargeArchetype;
	private Transform evilGemArchetype;
	private Transform evidenceArchetype;
	private Transform justiceCoinArchetype;
	private Transform healthHeartArchetype;
	
	/// <summary>
	/// Weighted sequence stepped through by randomPickupIndex instead of rolled, so drop ratios
	/// follow the weights in order.
	/// </summary>
	private PickupType[] randomPickupOrder;
	private int randomPickupIndex;
	
	[Space(10)]
	[Header("Gem Crate stuff")]
	public List<GemSpawn> defaultShardBucket;
	/// <summary>
	/// Per-colour shard counts consumed by SpawnSingleGemFromInitCommand.
	/// </summary>
	public List<GemSpawn> currentShardBucket;
	
	public List<Pickup> activePickups { get; private set; }
	/// <summary>
	/// Allocation of the current level minus coins already spawned, clamped at zero; with
	/// allocation 3 and 5 spawned it returns 0, and with no level control the allocation counts as
	/// 0.
	/// </summary>
	public int numJusticeCoinsLeft {
		get {
			int allocated = 0;
			LevelControl levelControl = MasterControl.instance.currLevelControl;
			if (levelControl != null) {
				allocated = levelControl.justiceCoinAllocation;
			}
			int left = allocated - numJusticeCoinsSpawned;
			if (left < 0) {
				left = 0;
			}
			return left;
		}
	}
	/// <summary>
	/// This class only increments this, inside CreateJusticeCoin with allocation.
	/// </summary>
	private int numJusticeCoinsSpawned = 0;
	/// <summary>
	/// Multicast callback raised by GotPickup; null when nothing has subscribed.
	/// </summary>
	public PickupPickedUp pickupEvents;
	
	/// <summary>
	/// Prefab archetypes must be loaded before any Create method runs, since each one spawns from
	/// these transforms.
	/// </summary>
	void Awake () {
		coinArchetype = (Resources.Load(coinResource) as GameObject).transform;
		coinMedArchetype = (Resources.Load(coinMedResource) as GameObject).transform;
		coinLargeArchetype = (Resources.Load(coinLargeResource) as GameObject).transform;
		evilGemArchetype = (Resources.Load(evilGemResource) as GameObject).transform;
		evidenceArchetype = (Resources.Load(evidenceResource) as GameObject).transform;
		justiceCoinArchetype = (Resources.Load(justiceCoinResource) as GameObject).transform;
		healthHeartArchetype = (Resources.Load(healthHeartResource) as GameObject).transform;
		
		activePickups = new List<Pickup>();
		
		// With weights Coin 5, Evidence 5, Gem 5 and the others 0 this becomes 15 entries: five
		// Coin, then five Evidence, then five EvilGem.
		randomPickupOrder = BuildRandomListForPickups(CoinWeight, EvidenceWeight, GemWeight, CoinMedWeight, CoinLargeWeight).ToArray();

		// Each per-character entry gets its own weighted list, which that entry's GetNextRandom
		// presumably reads.
		if (pickupDropProbabilities != null) {
			for (int i = 0; i < pickupDropProbabilities.Length; i++) {
				PickupDropPerCharacter thisCharactersDropData = pickupDropProbabilities[i];
				thisCharactersDropData.pickupProbs = BuildRandomListForPickups(thisCharactersDropData.CoinWeight, thisCharactersDropData.EvidenceWeight, thisCharactersDropData.GemWeight, thisCharactersDropData.CoinMedWeight, thisCharactersDropData.CoinLargeWeight);         
			}
		}
	}

	/// <summary>
	/// Builds a list with each type repeated as many times as its weight, grouped by type in a
	/// fixed order and not shuffled; zero or negative weights add nothing.
	/// </summary>
	private List<PickupType> BuildRandomListForPickups (int coins, int evidence, int gems, int coinMedium, int coinLarge) {
		List<PickupType> list = new List<PickupType>();
		for (int i = 0; i < coins; i++) {
			list.Add(PickupType.Coin);
		}
		for (int i = 0; i < evidence; i++) {
			list.Add(PickupType.Evidence);
		}
		for (int i = 0; i < gems; i++) {
			list.Add(PickupType.EvilGem);
		}
		for (int i = 0; i < coinMedium; i++) {
			list.Add(PickupType.Coin_Med);
		}
		for (int i = 0; i < coinLarge; i++) {
			list.Add(PickupType.Coin_Large);
		}

		return list;
	}


	/// <summary>
	/// Kill-drop entry point: rolls whether anything drops, picks a count, then hands off to
	/// SpawnPickupsAroundPosition with type Random.
	/// </summary>
	public void SpawnPickupsEnemyKilled (FieldElement characterFieldElement) {
		if (lockPickupSpawning) {
			return;
		}

		// Elements without a character never drop; the roll happens only after that check passes.
		if (characterFieldElement.GetCharacter() && UnityEngine.Random.Range(0f, 1f) <= chanceSpawnPickups) {
			int gridDistance = 1;
			int numPickupsToSpawn = UnityEngine.Random.Range(pickupsSpawnMin, pickupsSpawnMax + 1);


			// A matching per-character entry replaces both the count range and the grid radius,
			// and is passed on so CreatePickup uses its list.
			PickupDropPerCharacter perCharacterDropRate = this.GetPickupDropPerCharacter(characterFieldElement.GetCharacter().characterStateControl.characterType);
			if (perCharacterDropRate != null) {
				numPickupsToSpawn = UnityEngine.Random.Range(perCharacterDropRate.pickupsSpawnMin, perCharacterDropRate.pickupsSpawnMax + 1);
				gridDistance = perCharacterDropRate.gridDistanceAllowed;
			}

			// A 0.25 s starting delay, with FX and not stolen.
			SpawnPickupsAroundPosition(PickupType.Random, characterFieldElement, numPickupsToSpawn, gridDistance, 0.25f, true, false, perCharacterDropRate);
		}
	}


	/// <summary>
	/// Spends one unit from every bucket entry of this colour that still has stock and spawns one
	/// Chip per entry at grid distance 0. The amount is decremented even when lockPickupSpawning
	/// makes the inner spawn return.
	/// </summary>
	public void SpawnSingleGemFromInitCommand (Gem.GemColour gemColor, FieldElement fieldElement) {

		for (int i =0; i < currentShardBucket.Count; i++) {

			if (currentShardBucket[i].colour == gemColor && currentShardBucket[i].amount > 0) {
				currentShardBucket[i].amount--;
				SpawnGemsAroundPosition(Gem.GemSize.Chip, gemColor, fieldElement, 1, 0, 0f);
			}
		}

	}


	/// <summary>
	/// Places a single pickup on the given element with no delay, lifting it by half its height so
	/// it sits on the locator.
	/// </summary>
	public void SpawnPickup (PickupType type, FieldElement fieldElement) {
		if (lockPickupSpawning) {
			return;
		}

		Pickup pickup = CreatePickup(type);
		if (pickup != null) {
			pickup.Spawn(fieldElement, fieldElement.GetLocator().position + new Vector3(0f, pickup.PickupHeight() / 2f, 0f), 0f, true);
			CheckAndAddSpawnItemMessages(type);    
		}
	}

	

	/// <summary>
	/// Scatters up to numPickups pickups onto distinct shuffled cells near the centre, each
	/// starting at the centre position. A cell is consumed only when a pickup is actually created,
	/// so excluded or exhausted types yield fewer pickups, and the loop ends early once cells run
	/// out.
	/// </summary>
	public void SpawnPickupsAroundPosition (PickupType type, FieldElement fieldElementAtCenter, int numPickups, int gridDistance = 1, float delay = 0f, bool doFX = true, bool isStolen = false, PickupDropPerCharacter perCharacterDropRate = null) {
		if (lockPickupSpawning) {
			return;
		}

		List<FieldElement> availableFieldElements = GameField.instance.GetCustomGridAsListForPickups(fieldElementAtCenter, gridDistance);
		if (availableFieldElements.Count > 0) {
			// Shuffling then always taking index 0 gives random, non-repeating cell choice.
			Utilities.ShuffleList(availableFieldElements);

			for (int i = 0; i < numPickups; i++) {

				// Types this character must never drop, checked by CreatePickup when resolving
				// Random.
				List<PickupType> neverSpawns = null;
				if (fieldElementAtCenter.GetCharacter() != null) {
					neverSpawns = fieldElementAtCenter.GetCharacter().characterStateControl.neverSpawnsPickups;
				}

				Pickup pickup = CreatePickup(type, neverSpawns, isStolen, perCharacterDropRate);
				if (pickup != null) {
					pickup.isStolen = isStolen;
					// The target cell comes from the shuffled list, while the start point is the
					// centre locator raised by half the pickup height.
					pickup.Spawn(availableFieldElements[0], fieldElementAtCenter.GetLocator().position + new Vector3(0f, pickup.PickupHeight() / 2f, 0f), delay, doFX);
					delay += UnityEngine.Random.value * 0.1f; // add a little bit of delay for each pickup, so they don't all arrive at the same time
					CheckAndAddSpawnItemMessages(type);

					availableFieldElements.RemoveAt(0);
					if (availableFieldElements.Count <= 0) {
						break;
					}
				}
			}
		}
	}
	
	

	/// <summary>
	/// Crate pickups bypass grid placement and spawn-message checks and are handed straight to the
	/// receiving character's crate animation.
	/// </summary>
	public void SpawnPickupFromCrate (PickupType type, FieldElement fieldElement, CharacterStateControl receivingCharacter) {
		if (lockPickupSpawning) {
			return;
		}

		Pickup pickup = CreatePickup(type);
		if (pickup != null) {
			pickup.SpawnForCratePickup(fieldElement, receivingCharacter);
		}
	}
	

	
	/// <summary>
	/// Shows a one-time conversation the first time a health heart or justice coin is spawned, then
	/// saves the flag.
	/// </summary>
	private void CheckAndAddSpawnItemMessages (PickupType type) {
		if (type == PickupType.HealthHeart) {
			SaveControl saveControl = SaveControl.instance;
			if (!saveControl.HasDoneHealthSpawnConvo()) {
				LevelControl levelControl = MasterControl.instance.currLevelControl;
				if (levelControl != null) {
					levelControl.ShowMidTurnConversation("Comic/Ch1/0.00.C", 1f);
					// The flag is set only after the conversation is shown, so with no level
					// control the check repeats on a later spawn.
					saveControl.SetHasDoneHealthSpawnConvo(true);
					saveControl.Save();
				}
			}
		} else if (type == PickupType.JusticeCoin || type == PickupType.JusticeCoinAllocated) {
			SaveControl saveControl = SaveControl.instance;
			if (!saveControl.HasDoneJusticeSpawnConvo()) {
				LevelControl levelControl = MasterControl.instance.currLevelControl;
				if (levelControl != null) {
					levelControl.ShowMidTurnConversation("Comic/Ch1/0.00.B", 1f);
					saveControl.SetHasDoneJusticeSpawnConvo(true);
					saveControl.Save();
				}
			}
		}
	}
	
	
	
	/// <summary>
	/// Gem spawning with one colour and size repeated numPickups times, using the same
	/// shuffled-cell and staggered-delay scheme as SpawnPickupsAroundPosition.
	/// </summary>
	public void SpawnGemsAroundPosition (Gem.GemSize gemSize, Gem.GemColour gemColor, FieldElement fieldElementAtCenter, int numPickups, int gridDistance = 1, float delay = 0f) {
		if (lockPickupSpawning) {
			return;
		}

		List<FieldElement> availableFieldElements = GameField.instance.GetCustomGridAsListForPickups(fieldElementAtCenter, gridDistance);
		if (availableFieldElements.Count > 0) {
			Utilities.ShuffleList(availableFieldElements);
			for (int i = 0; i < numPickups; i++) {
				Pickup pickup = CreateEvilGem(gemSize, gemColor);
				if (pickup != null) {
					pickup.Spawn(availableFieldElements[0], fieldElementAtCenter.GetLocator().position + new Vector3(0f, pickup.PickupHeight() / 2f, 0f), delay, true);
					delay += UnityEngine.Random.value * 0.1f; // add a little bit of delay for each pickup, so they don't all arrive at the same time
					availableFieldElements.RemoveAt(0);
					if (availableFieldElements.Count <= 0) {
						break;
					}
				}
			}
		}
	}
	

	/// <summary>
	/// Spawns one gem per entry in colours, in list order, stopping early if free cells run out; an
	/// empty colour list spawns nothing.
	/// </summary>
	public void SpawnGemsAroundPosition (Gem.GemSize gemSize, List<Gem.GemColour> colours, FieldElement fieldElementAtCenter, int gridDistance = 1, float delay = 0f, bool isStolen = false) {
		if (lockPickupSpawning) {
			return;
		}

		List<FieldElement> availableFieldElements = GameField.instance.GetCustomGridAsListForPickups(fieldElementAtCenter, gridDistance);
		Utilities.ShuffleList(availableFieldElements);
		if (availableFieldElements.Count > 0) {
			for (int i = 0; i < colours.Count; i++) {
				Pickup pickup = CreateEvilGem(gemSize, colours[i]);
				if (pickup != null) {
					pickup.isStolen = isStolen;
					pickup.Spawn(availableFieldElements[0], fieldElementAtCenter.GetLocator().position + new Vector3(0f, pickup.PickupHeight() / 2f, 0f), delay, true);
					delay += UnityEngine.Random.value * 0.1f; // add a little bit of delay for each pickup, so they don't all arrive at the same time
					availableFieldElements.RemoveAt(0);
					if (availableFieldElements.Count <= 0) {
						break;
					}
				}
			}
		}
	}

	/// <summary>
	/// Resolves a type to a pooled pickup instance, or null when nothing should spawn. A Random
	/// request that lands on an excluded type returns null instead of trying again.
	/// </summary>
	public Pickup CreatePickup (PickupType pickupType, List<PickupType> excludedPickups = null, bool isStolen = false, PickupDropPerCharacter perCharacterDropRate = null) {

		// An empty default list means all default weights were zero, so Random has nothing to
		// pick.
		if (pickupType == PickupType.Random && randomPickupOrder.Length == 0) {
			return null;
		}

		switch (pickupType) {
			case PickupType.Coin:
				return CreateCoin();
			case PickupType.Coin_Med:
				return CreateCoinMed();
			case PickupType.Coin_Large:
				return CreateCoinLarge();
			case PickupType.EvilGem:
				Debug.LogWarning("Use SpawnGemsAroundPosition to create gems...");
				Gem.GemColour[] gems = new Gem.GemColour[] { Gem.GemColour.Clear, Gem.GemColour.White, Gem.GemColour.Red, Gem.GemColour.Orange, Gem.GemColour.Yellow, Gem.GemColour.Green, Gem.GemColour.Blue, Gem.GemColour.Purple, Gem.GemColour.Grey, Gem.GemColour.Black };
				Gem.GemColour gemType = gems[UnityEngine.Random.Range(0, gems.Length - 1)];
				return CreateEvilGem(Gem.GemSize.Chip, gemType);
			case PickupType.Evidence:
				return CreateEvidence();
			case PickupType.JusticeCoin:
				return CreateJusticeCoin(false);
			case PickupType.JusticeCoinAllocated:
				return CreateJusticeCoin(true);
			case PickupType.HealthHeart:
				return CreateHealthHeart();
			case PickupType.Random:
				// The index advances before it is read, so successive Random calls step through
				// the weighted sequence.
				randomPickupIndex = Utilities.IntRepeat(randomPickupIndex + 1, randomPickupOrder.Length);

				PickupType randomType = randomPickupOrder[randomPickupIndex];
				// A per-character entry overrides the default sequence; the default index has
				// still advanced.
				if (perCharacterDropRate != null) {
					randomType = perCharacterDropRate.GetNextRandom();
				}

				if (excludedPickups != null && excludedPickups.Contains(randomType)) {
					return null;
				}
				// Recursing with the concrete type creates the pickup; the stolen flag and
				// per-character entry are not passed on.
				return CreatePickup(randomType, excludedPickups);
		}
		
		// Every PickupType value has a case, so this is reached only for values outside the enum.
		Debug.LogError("Unhandled pickup type!");
		return null;
	}
	

	/// <summary>
	/// Instances come from a shared pool, and scale is reset to one before returning.
	/// </summary>
	public PickupCoin CreateCoin () {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(coinArchetype);
		newPickup.localScale = Vector3.one;
		return newPickup.GetComponent<PickupCoin>();    
	}

	
	/// <summary>
	/// Medium and large coins use the same PickupCoin component and differ only by prefab.
	/// </summary>
	public PickupCoin CreateCoinMed() {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(coinMedArchetype);
		newPickup.localScale = Vector3.one;
		return newPickup.GetComponent<PickupCoin>();
	}
	
	public PickupCoin CreateCoinLarge () {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(coinLargeArchetype);
		newPickup.localScale = Vector3.one;
		return newPickup.GetComponent<PickupCoin>();  
	}
	

	/// <summary>
	/// A new GemInfo is assigned on every call, so a reused pooled gem never keeps the colour or
	/// size of its last use.
	/// </summary>
	public PickupEvilGem CreateEvilGem (Gem.GemSize gemSize = Gem.GemSize.Unknown, Gem.GemColour gemColour = Gem.GemColour.Unknown) {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(evilGemArchetype);
		newPickup.localScale = Vector3.one;
		PickupEvilGem gem = newPickup.GetComponent<PickupEvilGem>();
		gem.gemInfo = new GemInfo();
		gem.gemInfo.gemColour = gemColour;
		gem.gemInfo.gemSize = gemSize;		
		return gem;
	}
	
	public PickupEvidence CreateEvidence () {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(evidenceArchetype);
		newPickup.localScale = Vector3.one;
		return newPickup.GetComponent<PickupEvidence>();    
	}
	

	/// <summary>
	/// With useAllocation the coin counts against the level's justice allocation and returns null
	/// once that is used up; without it a coin is always created and not counted.
	/// </summary>
	public PickupJusticeCoin CreateJusticeCoin (bool useAllocation = false) {
		if (useAllocation) {
			int numLeft = numJusticeCoinsLeft;
			if (numLeft > 0) {
				// The coin that empties the allocation is announced once per save, via a
				// conversation shown before the counter increments.
				if (numLeft == 1) {
					SaveControl saveControl = SaveControl.instance;
					if (!saveControl.HasDoneLastJusticeForLevelConvo()) {
						LevelControl levelControl = MasterControl.instance.currLevelControl;
						if (levelControl != null) {
							levelControl.ShowMidTurnConversation("Comic/Ch1/0.00.E", 1f);
						}
						// This flag is saved even when there was no level control to show the
						// conversation.
						saveControl.SetHasDoneLastJusticeForLevelConvo(true);
						saveControl.Save();
					}
				}
				numJusticeCoinsSpawned++;
				Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(justiceCoinArchetype);
				newPickup.localScale = Vector3.one;
				return newPickup.GetComponent<PickupJusticeCoin>(); 
			}
			// else, don't make the pickup because none of the Justice coins are available
			return null;
		}
		
		// An unallocated justice coin leaves numJusticeCoinsSpawned unchanged.
		Transform newAllocatedPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(justiceCoinArchetype);
		newAllocatedPickup.localScale = Vector3.one;
		return newAllocatedPickup.GetComponent<PickupJusticeCoin>(); 
	}
	
	public PickupHealthHeart CreateHealthHeart () {
		Transform newPickup = PathologicalGames.PoolManager.Pools["PooledObjects"].Spawn(healthHeartArchetype);
		newPickup.localScale = Vector3.one;
		return newPickup.GetComponent<PickupHealthHeart>();    
	}
	
	
	/// <summary>
	/// Chooses the singular string only when quant is exactly 1, so 0 and negative counts get the
	/// plural.
	/// </summary>
	public static string GetPrettyNameForPickup (PickupType pickupType, int quant) {
		if (pickupType == PickupType.Coin) {
			if (quant == 1) {
				return I2.Loc.ScriptLocalization.Pickup.Coin;
			}
			return I2.Loc.ScriptLocalization.Pickup.Coins;
		}
		if (pickupType == PickupType.Evidence) {
			if (quant == 1) {
				return I2.Loc.ScriptLocalization.Pickup.DataShard;
			}
			return I2.Loc.ScriptLocalization.Pickup.DataShards;
		}
		if (pickupType == PickupType.EvilGem) {
			if (quant == 1) {
				return I2.Loc.ScriptLocalization.Pickup.Gem;
			}
			return I2.Loc.ScriptLocalization.Pickup.Gems;
		}
		if (pickupType == PickupType.JusticeCoin || pickupType == PickupType.JusticeCoinAllocated) {
			if (quant == 1) {
				return I2.Loc.ScriptLocalization.Pickup.JusticeCoin;
			}
			return I2.Loc.ScriptLocalization.Pickup.JusticeCoins;
		}
		if (pickupType == PickupType.HealthHeart) {
			if (quant == 1) {
				return I2.Loc.ScriptLocalization.Pickup.HealthBooster;
			}
			return I2.Loc.ScriptLocalization.Pickup.HealthBoosters;
		}
		// Types without a name here, including Coin_Med, Coin_Large and Random, get an empty
		// string.
		return "";
	}


	/*
	 * 
	 * Pickup registration
	 * 
	 * */
	public void RegisterActivePickup (Pickup pickup) {
		// Duplicate registrations are ignored, so each pickup appears at most once.
		if (!activePickups.Contains(pickup)) {
			activePickups.Add(pickup);
		}
	}
	
	
	/*
	 * 
	 * Pickup deregistration
	 * 
	 * */
	public void DeregisterPickup (Pickup pickup) {
		// Removing a pickup that is not registered does nothing.
		if (activePickups.Contains(pickup)) {
			activePickups.Remove(pickup);
		}
	}
	
	
	
	/// <summary>
	/// Forwards a collected pickup to every subscriber of pickupEvents, in subscription order.
	/// </summary>
	public void GotPickup (CharacterStateControl characterStateControl, Pickup pickup) {
		if (pickupEvents != null) {
			pickupEvents(characterStateControl, pickup);
		}
	}


	
	/// <summary>
	/// Clears any current objective marker, then marks every active pickup of this type.
	/// </summary>
	public void ShowMissionObjectiveOverPickupType (PickupType type) {
		UIInfo.instance.DeactivatePrimaryObjectiveUI();
		for (int i = 0; i < activePickups.Count; i++) {
			if (activePickups[i].pickupType == type) {
				// The delay is staggered by the index in activePickups, not by match count, so a
				// match at index 3 appears after 1.8 s.
				UIInfo.instance.ShowPrimaryObjectiveUI(activePickups[i].transform, 1.5f + i * 0.1f, Vector3.up * 0.5f, "");
			}
		}
	}
	

	/// <summary>
	/// Backward iteration keeps the remaining indices valid if DestroyMe removes entries from
	/// activePickups.
	/// </summary>
	public void ClearAllPickupsImmediately () {
		// remove from back to front so we can use the DestroyMe rather than have to rewrite
		for (int i = activePickups.Count - 1; i > -1; i--) {
			activePickups[i].DestroyMe();
		}
	}

	/// <summary>
	/// Returns the first entry whose characterType matches, or null when none does.
	/// </summary>
	private PickupDropPerCharacter GetPickupDropPerCharacter (CharacterType whichCharacter) {
		for (int i = 0; i < pickupDropProbabilities.Length; i++) {
			if (whichCharacter == pickupDropProbabilities[i].characterType) {
				return pickupDropProbabilities[i];
			}
		}
		return null;
	}
}
