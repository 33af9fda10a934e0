/*
 * Base behaviour for a character's weapon. It holds stats set in the inspector and a list of
 * crafted gems, and most of its queries add up one value per filled gem slot. Init must run first:
 * it stores the owning character, sizes the gem list to numItemSlots, spawns and parents the
 * render object, and adds the gem hit-point bonus before the character recomputes its attack
 * score. After that the character drives the weapon through the turn and attack hooks.
 * CharacterAttackInit starts the render effect, and subclasses deliver the hit, often through the
 * ApplyWeaponDamage coroutine, which waits weaponImpactDelay before passing damage to the target.
 */
using System.Collections.Generic;

using System.Collections;

using UnityEngine;

using I2.Loc;

public abstract class Weapon : MonoBehaviour {

   public string animatorAttackStateName = "Attack";

   /// <summary>
   /// Seconds between the start of an attack and the moment damage is applied. ApplyWeaponDamage
   /// waits this long, and subclasses pass it to their projectiles.
   /// </summary>
   public float weaponImpactDelay = 0.3f;

   public float weaponRange = 1f;



   [Header("character limit: 22. !! Do not change, used in SaveControl")]

   public string weaponName;



   [Space(12)]

   public bool isSellable;

   /// <summary>
   /// Localization key that GetLocalizedName resolves through ScriptLocalization.
   /// </summary>
   public string weaponLocalizedNameKey;

   public Sprite weaponSprite;

   /// <summary>
   /// Resources path of the render prefab. When it is null or empty, CreateRenderObject spawns
   /// nothing and weaponRender stays null.
   /// </summary>
   public string weaponRenderResource;

   public int cost;

   public int maxDamage;

   public WeaponClass weaponClass;

   public int numDefensiveGemSlots;

   public int numOffensiveGemSlots;

   public int numItemSlots;

   /// <summary>
   /// After InitGemSlots this list has one entry per item slot, and an empty slot is a null entry,
   /// so the gem loops below test each entry before using it.
   /// </summary>
   public List<CraftedGem> craftedItems;

   /// <summary>
   /// Holds a localization key rather than display text; GetWeaponDescription resolves it.
   /// </summary>
   [SerializeField]

   protected string weaponDescription;

   /// <summary>
   /// GetWeaponAttackStrength adds the gem base-damage bonuses to this value.
   /// </summary>
   public int baseAttackStength;

   public CharacterStat requiredStatType;

   public int requiredStatValue;



   /// <summary>
   /// Parent transform for the render object. CreateRenderObject takes it from the character model,
   /// and SetupCustomAttachmentPoint can replace it.
   /// </summary>
   [HideInInspector]

   public Transform weaponAttachment;



   /// <summary>
   /// Stays null when there is no render resource or the model has no attachment point, which is
   /// why most callers test it before use.
   /// </summary>
   public WeaponRender weaponRender { get; protected set; }



   /// <summary>
   /// Remembers whether the power display is on, so PowerDisplayOn and PowerDisplayOff forward to
   /// the render only when the state actually changes.
   /// </summary>
   private bool powerDisplayOn;



   public CharacterStateControl characterControl { get; protected set; }



   public abstract string GetWeaponType();



   // used to grant bonuses once game starts

   public virtual void Init(CharacterStateControl characterControl) {

      // Must be stored before CreateRenderObject runs, because that method reads the character's
      // model to find the attachment point.
      this.characterControl = characterControl;

      // The slot list has to be sized before GetHitPointBonus iterates it below.
      InitGemSlots();

      CreateRenderObject();



      // Only a player character has a selection control, so only players route path updates to
      // PlayerPathUpdated.
      if (characterControl is PlayerStateControl) {

         (characterControl as PlayerStateControl).selectionControlRef.SelectionUpdatedEvent += PlayerPathUpdated;

      }



      // add base bonus hit points before attack score. 

      int bonusHitPnts = GetHitPointBonus();

      characterControl.ModifyHealthBonus(bonusHitPnts); // cannot be negative



      characterControl.UpdateCharacterAttackScore();

   }



   /// <summary>
   /// Spawns the render prefab from Resources, gives it a reference to this weapon and snaps it to
   /// the model's attachment point. It returns early, leaving weaponRender null, when there is no
   /// resource path or no attachment point.
   /// </summary>
   protected virtual void CreateRenderObject() {

      if (string.IsNullOrEmpty(weaponRenderResource)) {

         return;

      }

      if (!characterControl.characterModelRef.weaponAttachmentPoint) {

         Debug.LogWarning("Attempting to create weapon render without viable attachment point on character for: " + gameObject.name);

         return;

      }

      GameObject newObj = null;

      newObj = Instantiate(Resources.Load(weaponRenderResource)) as GameObject;

      weaponRender = newObj.GetComponent<WeaponRender>();

      weaponRender.Init(this);

      weaponAttachment = characterControl.characterModelRef.weaponAttachmentPoint;

      ResetWeaponRenderPosition();

   }



   // using custom transform for attack per character.

   public void SetupCustomAttachmentPoint(Transform attachment) {

      weaponAttachment = attachment;

      ResetWeaponRenderPosition();

   }

   /// <summary>
   /// Parents the render to weaponAttachment at zero offset, identity rotation and unit scale, so
   /// any offsets on the prefab are replaced. Nothing happens when there is no render.
   /// </summary>
   void ResetWeaponRenderPosition() {

      if (weaponRender) {

         weaponRender.transform.parent = weaponAttachment;

         weaponRender.transform.localPosition = Vector3.zero;

         weaponRender.transform.localRotation = Quaternion.identity;

         weaponRender.transform.localScale = Vector3.one;

      }

   }



   /// <summary>
   /// Runs after the owner has been revived. It expects weaponRender to be set, re-enables it and
   /// snaps it back to the attachment point.
   /// </summary>
   public void ResetFromPlayerKilled() {

      weaponRender.gameObject.SetActive(true);

      weaponRender.ReviveFromPlayerKilled();

      ResetWeaponRenderPosition();

   }



   public virtual void CharacterSpawnComplete() {

   }



   /// <summary>
   /// Each gem that grants an action point and is not yet marked evaluated gives one bonus point,
   /// then gets marked so it does not fire again while the flag stays set. A single-use gem is also
   /// flagged for destruction.
   /// </summary>
   public virtual void CharacterTurnBegins() {

      // check for extra action point gem: 

      for (int jj = 0; jj < craftedItems.Count; jj++) {

         if (craftedItems[jj] != null && craftedItems[jj].ProvidesExtraActionPoint() && craftedItems[jj].hasBeenEvaluated == false) {

            craftedItems[jj].hasBeenEvaluated = true;



            if (craftedItems[jj].singleUseOnly) {

               craftedItems[jj].shouldDestroy = true;

            }

            characterControl.GiveBonusActionPoint();

            // one use only. Gem will disappear on complete turn.

         }

      }

   }



   public virtual void CharacterMovementInit() {

   }



   public virtual void CharacterMovementCompleted() {

   }



   public virtual void CharacterTurnEnds() {

   }



   /// <summary>
   /// A call while the display is already on does nothing.
   /// </summary>
   public virtual void PowerDisplayOn() {

      if (!powerDisplayOn) {

         if (weaponRender) {

            weaponRender.PowerDisplayOn();

         }



         powerDisplayOn = true;

      }

   }



   public virtual void PowerDisplayOff() {

      if (powerDisplayOn) {

         if (weaponRender) {

            weaponRender.PowerDisplayOff();

         }



         powerDisplayOn = false;

      }

   }



   /// <summary>
   /// Does nothing here. Init subscribes it to selection changes, for player characters only.
   /// </summary>
   protected virtual void PlayerPathUpdated(List<FieldElement> newSelection) {



   }



   /// <summary>
   /// In the base class the attack only activates the render effect on the target. damage and
   /// damageUIPrefix are not used here; subclasses deliver the hit.
   /// </summary>
   public virtual void CharacterAttackInit(CharacterStateControl targetCharacter, int damage, string damageUIPrefix = "") {

      if (weaponRender) {

         weaponRender.WeaponActivate(targetCharacter);

      }

   }



   /// <summary>
   /// Waits weaponImpactDelay, then starts the target's ReceiveDamage coroutine with this weapon as
   /// the source and the attacker's model position as the origin of the hit.
   /// </summary>
   protected virtual IEnumerator ApplyWeaponDamage(CharacterStateControl targetCharacter, int damage, string damageUIPrefix) {

      yield return new WaitForSeconds(weaponImpactDelay);

      StartCoroutine(targetCharacter.ReceiveDamage(this, characterControl.characterModelRef.transform.position, damage, damageUIPrefix));

   }



   // used by UI weapon popup

   public virtual string GetWeaponDescription() {

      return ScriptLocalization.Get(weaponDescription);

   }



   public virtual string GetWeaponRangeText() {

      return "1";

   }



   public virtual string GetWeaponStatus() {

      return "OK";

   }



   /// <summary>
   /// Adds up the critical-chance bonus of each filled slot and clamps the total to 0..1. For
   /// example, bonuses of 0.6 and 0.7 give 1, and no gems give 0.
   /// </summary>
   public virtual float GetWeaponCriticalChance() {

      float extraBonus = 0f;

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii]) {

            extraBonus += craftedItems[ii].GetCriticalChanceBonus();

         }

      }

      return Mathf.Clamp01(extraBonus);

   }



   /// <summary>
   /// The rating is just the slot count: 2 offensive slots plus 1 defensive slot give 3.
   /// </summary>
   public virtual int GetWeaponRating() {

      return numOffensiveGemSlots + numDefensiveGemSlots;

   }



   /// <summary>
   /// For example, a base strength of 10 with gem bonuses of 3 and 2 gives 15.
   /// </summary>
   public virtual int GetWeaponAttackStrength() {

      int bonus = 0;

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii]) {

            bonus += craftedItems[ii].GetBaseDamageBonus();

         }

      }

      return baseAttackStength + bonus;

   }



   /// <summary>
   /// Returns true if any filled slot grants an action point. Unlike CharacterTurnBegins, it
   /// ignores hasBeenEvaluated and changes no state.
   /// </summary>
   public virtual bool ProvidesExtraActionPoint() {

      for (int jj = 0; jj < craftedItems.Count; jj++) {

         if (craftedItems[jj] != null && craftedItems[jj].ProvidesExtraActionPoint()) {

            Debug.LogWarning(">>>> bonus action point from a gem <<<<");

            return true;

         }

      }

      return false;

   }



   /// <summary>
   /// For each effect type, every filled slot rolls once against its own chance. The effect is
   /// applied if any roll succeeds, using the longest duration among the successful rolls. Poison
   /// is never applied to OUTSIDER targets.
   /// </summary>
   public virtual void AddWeaponStatusEffects(CharacterStateControl targetCharacter) {

      // Two maps keyed by effect type: whether the effect will be applied, and which duration to
      // use.
      Dictionary<PersistentStateControl.PersistentEffectType, bool> addEffectToCharacter = new Dictionary<PersistentStateControl.PersistentEffectType, bool>();

      Dictionary<PersistentStateControl.PersistentEffectType, int> useDuration = new Dictionary<PersistentStateControl.PersistentEffectType, int>();

      foreach(PersistentStateControl.PersistentEffectType effect in System.Enum.GetValues(typeof(PersistentStateControl.PersistentEffectType))) {

         // list definition here rather than in Persistent because of enums

         if (effect == PersistentStateControl.PersistentEffectType.Poison && targetCharacter.characterRace == CharacterRace.OUTSIDER) {

            continue;   //  !! Tush was immune to poison in Special Mode

         }

         for(int ii = 0; ii < craftedItems.Count; ii++) {

            CraftedGem craftedItem = craftedItems[ii];

            if(craftedItem != null) {

               float chanceToApply;

               int useDurationCandidate;

               craftedItem.GetStatusEffect(

                                 effect, 

                                 out chanceToApply, 

                                 out useDurationCandidate);



               if (Random.Range(0f, 1f) <= chanceToApply) {

                  // The first successful roll for an effect sets its duration, and later successes
                  // can only raise it. For example, successes with 2 and 4 give 4.
                  if (!addEffectToCharacter.ContainsKey(effect) || !addEffectToCharacter[effect]) {

                     addEffectToCharacter[effect] = true;

                     useDuration[effect] = useDurationCandidate;

                  } else {

                     if (useDuration[effect] < useDurationCandidate) {

                        useDuration[effect] = useDurationCandidate;

                     }

                  }

               }

            }

         }

      }



      foreach (PersistentStateControl.PersistentEffectType effect in System.Enum.GetValues(typeof(PersistentStateControl.PersistentEffectType))) {

         if (addEffectToCharacter.ContainsKey(effect) && addEffectToCharacter[effect]) {

            int duration = useDuration[effect];

            // A duration of zero or below selects the AddEffectToCharacter overload that takes no
            // duration.
            if (duration <= 0) {

               targetCharacter.persistentStateControl.AddEffectToCharacter(effect, true);

            } else {

               targetCharacter.persistentStateControl.AddEffectToCharacter(effect, duration, true);

            }

         }

      }

   }



   /// <summary>
   /// immune comes out true if any gem grants immunity. The resistance increments from all gems are
   /// added with no cap.
   /// </summary>
   public virtual void GetResistEffectBonus(PersistentStateControl.PersistentEffectType effect, out bool immune, out float resistanceBonus) {

      float bonus = 0f;

      bool isImmune = false;

      for(int ii = 0; ii < craftedItems.Count; ii++) {

         if(craftedItems[ii] != null) {

            float resistanceIncrement = 0f;

            bool craftedItemGivesImmunity = false;

            craftedItems[ii].GetResistEffectBonus(effect, out craftedItemGivesImmunity, out resistanceIncrement);

            if (craftedItemGivesImmunity) {

               isImmune = true;

            }

            bonus += resistanceIncrement;

         }

      }

      immune = isImmune;

      resistanceBonus = bonus;

   }



   /// <summary>
   /// Adds up bonusHitPoints over the filled slots; Init applies the total to the character.
   /// </summary>
   public virtual int GetHitPointBonus() {

      int bonus = 0;

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii] != null) {

            bonus += craftedItems[ii].bonusHitPoints;

         }

      }

      return bonus;

   }



   /// <summary>
   /// Adds up the leech value of each gem for the given damage, then floors the total and returns
   /// it as a float. For example, 2.4 and 1.3 give 3.
   /// </summary>
   public virtual float GetLeechBonus(float damageDealt) {

      float bonus = 0f;

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii] != null) {

            bonus += craftedItems[ii].GetLeechBonus(damageDealt);

         }

      }

      return Mathf.FloorToInt(bonus);

   }



   /// <summary>
   /// Works out how much of an incoming hit this weapon's gems cancel, based on the attacker's
   /// race. The attacker comes from a Weapon or a Projectile source; any other source, or one with
   /// no character, gives 0. The summed adjustment is capped at 0.5, scaled by damage and floored:
   /// 0.3 and 0.4 give 0.5, so a 25-damage hit gives 12.
   /// </summary>
   public virtual int GetReceivedDamageAdjustment(MonoBehaviour damageSource, int damage) {

      CharacterStateControl sourceCharacter = null;

      if(damageSource is Weapon) {

         sourceCharacter = (damageSource as Weapon).characterControl;

      } else if(damageSource is Projectile) {

         sourceCharacter = (damageSource as Projectile).sourceCharacter;

      }

      if(sourceCharacter == null) {

         return 0;   // ghost, can't determine damage saving from gems if all world + no CC?

      }

      float adjustment = 0f;

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii] != null) {

            adjustment += craftedItems[ii].GetDamageAdjustment(sourceCharacter.characterRace);

         }

      }

      adjustment = Mathf.Min(0.5f, adjustment);

      return Mathf.FloorToInt(adjustment * (damage));

   }



   /// <summary>
   /// Makes craftedItems exactly numItemSlots long. With no list it builds one filled with nulls;
   /// otherwise it pads with nulls or drops entries from the end, so 4 gems with 2 slots keeps the
   /// first 2.
   /// </summary>
   protected virtual void InitGemSlots() {

      if (craftedItems == null) {

         craftedItems = new List<CraftedGem>(numItemSlots);

         for (int slotID = 0; slotID < numItemSlots; slotID++) {

            craftedItems.Add(null);

         }

      } else {

         // extend / reduce for the number of slots:

         for (int slotID = craftedItems.Count; slotID < numItemSlots; slotID++) {

            craftedItems.Add(null);

         }

         while (craftedItems.Count > numItemSlots) {

            craftedItems.RemoveAt(craftedItems.Count - 1);

         }

      }

   }



   /// <summary>
   /// Returns false when craftedItems is null.
   /// </summary>
   public bool HasSingleUseGem() {

      if (craftedItems != null) {

         for (int ii = 0; ii < craftedItems.Count; ii++) {

            if (craftedItems[ii] != null && craftedItems[ii].singleUseOnly) {

               return true;

            }

         }

      }

      return false;

   }



   /// <summary>
   /// Returns the first filled slot whose gem can resurrect and is neither flagged for destruction
   /// nor already evaluated, or null if there is none.
   /// </summary>
   public CraftedGem GetRevivalGem() {

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii] != null && craftedItems[ii].ProvidesRessurection() && !craftedItems[ii].shouldDestroy && ! craftedItems[ii].hasBeenEvaluated) {

            return craftedItems[ii];

         }

      }

      return null;

   }



   // used by BRANCHING

   public void LoadFromWeaponInfo(WeaponInfo info) {

      // Replaces the gem list with new instances loaded from Resources by ID. Empty IDs, unknown
      // paths and prefabs without a CraftedGem are skipped, and nothing more is added once
      // numItemSlots gems are held. The list holds only filled gems, so it can be shorter than
      // numItemSlots until InitGemSlots pads it.
      if (info == null) {

         Debug.LogWarning("Tried to init a weapon with no info passed through.");

         return;

      }

      weaponName = info.weaponName;

      craftedItems = new List<CraftedGem>();

      foreach (string gemID in info.itemIDs) {

         if (!string.IsNullOrEmpty(gemID) && craftedItems.Count < numItemSlots) {

            string path = CraftedGem.GetPathFromID(gemID);

            if(!string.IsNullOrEmpty(path)) {

               GameObject gemInstance = Instantiate(Resources.Load(path)) as GameObject;

               if (gemInstance) {

                  CraftedGem craftedGem = gemInstance.GetComponent<CraftedGem>();

                  if (craftedGem) {

                     craftedItems.Add(craftedGem);

                  }

               }

            }

         }

      }

   }



   /// <summary>
   /// Destroys the game objects of the current gems, then takes a copy of the given array as the
   /// new list. The array's length is not checked against numItemSlots.
   /// </summary>
   public void DebugSwapAndDestroyExistingGems(CraftedGem[] newGems) {

      for (int ii = 0; ii < craftedItems.Count; ii++) {

         if (craftedItems[ii] != null) {

            Destroy(craftedItems[ii].gameObject);

         }

      }

      craftedItems = new List<CraftedGem>(newGems);

   }



   public string GetLocalizedName() {

      return ScriptLocalization.Get(weaponLocalizedNameKey);

   }



   public bool GetPowerDisplayOn() {

      return powerDisplayOn;

   }



}
