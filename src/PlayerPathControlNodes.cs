using PathologicalGames;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PlayerPathControlNodes : MonoBehaviour
{
	/// <summary>
	/// Found lazily and cached; OnDisable clears the cache so the next access searches again.
	/// </summary>
	public static PlayerPathControlNodes instance
	{
		get {
			if (pInstance == null)
				pInstance = FindObjectOfType<PlayerPathControlNodes>();

			return (pInstance);
		}
	}
	private static PlayerPathControlNodes pInstance;

	public TriggerPool nodePool;
	public TriggerPool linkPool;
	public TriggerPool numberPool;

	private List<TriggerStandard> linkList;
	private List<FieldElement> fieldElementList;
	private List<int> attackStrengthList;

	private PlayerStateControl playerStateControl;

	public Color colorDefault;
	public Color colorMelee;
	public Color colorRanged;
	public Color colorHealth;
	public Color colorSpecial;
	public Color colorNitrium;
	private bool overChargeInEffectDelta = false;
	private bool harvesterInEffectDelta = false;

	private float globalFXSpeed = 1f;
	/// <summary>
	/// Wraps from 0 to 1 once per second at globalFXSpeed 1.
	/// </summary>
	public float globalFXTimer { get; private set; }

	private void OnDisable()
	{
		pInstance = null;
	}

	private void Start()
	{
		// Selection handlers are attached only for the length of a player's turn.
		MasterControl.instance.turnStartedEvents += CharacterTurnBegins;
		MasterControl.instance.turnCompletedEvents += CharacterTurnEnds;
		fieldElementList = new List<FieldElement>();
		linkList = new List<TriggerStandard>();
		attackStrengthList = new List<int>();
		StartCoroutine(UpdateFXTimer());
	}

	private IEnumerator UpdateFXTimer()
	{
		while (true)
		{
			globalFXTimer = Mathf.Repeat(globalFXTimer + Time.deltaTime * globalFXSpeed, 1f);
			yield return null;
		}
	}

	private void CharacterTurnBegins(CharacterStateControl characterStateControl)
	{
		if (characterStateControl is PlayerStateControl)
		{
			playerStateControl = characterStateControl as PlayerStateControl;
			// playerStateControl keeps the last player whose turn began or ended; SelectionUpdated
			// reads it.
			playerStateControl.selectionControlRef.SelectionStartedEvent += SelectionStarted;
			playerStateControl.selectionControlRef.SelectionUpdatedEvent += SelectionUpdated;
			playerStateControl.selectionControlRef.SelectionEndedEvent += SelectionComplete;
		}
	}

	private void CharacterTurnEnds(CharacterStateControl characterStateControl)
	{
		if (characterStateControl is PlayerStateControl)
		{
			playerStateControl = characterStateControl as PlayerStateControl;
			playerStateControl.selectionControlRef.SelectionStartedEvent -= SelectionStarted;
			playerStateControl.selectionControlRef.SelectionUpdatedEvent -= SelectionUpdated;
			playerStateControl.selectionControlRef.SelectionEndedEvent -= SelectionComplete;
		}
	}

	private void SelectionStarted()
	{
		ClearCurrentPath();
	}

	/// <summary>
	/// Nodes and numbers on tiles still in the selection are kept and reused, so only dropped tiles
	/// lose them; the list is then rebuilt.
	/// </summary>
	private void SelectionUpdated(List<FieldElement> fieldElements)
	{
		// Remove all previous path nodes that weren't used this time
		for (int i = 0; i < fieldElementList.Count; i++)
		{
			// If it is zero, someone pressed earlier nodes in the squence
			if (fieldElements.Contains(fieldElementList[i]) == false)
			{
				// If node exists...
				if (fieldElementList[i].pathNode != null)
				{
					fieldElementList[i].pathNode.Deactivate();
					fieldElementList[i].pathNode = null;
				}

				// If number exists...
				if (fieldElementList[i].pathNumber != null)
				{
					fieldElementList[i].pathNumber.Deactivate();
					fieldElementList[i].pathNumber = null;
				}
			}
		}
		fieldElementList.Clear();

		// Get the attack strength list
		bool overChargeInEffect;
		// attackStrengthList is filled in step with fieldElements; index 0 is the first tile and
		// gets no number.
		playerStateControl.CreateAttackBonusStrengthList(ref attackStrengthList, fieldElements, out overChargeInEffect);

		// The overcharge and harvester popups fire only on the update where the effect switches
		// on; the delta flags hold the previous update's state.
		if (overChargeInEffect == true && overChargeInEffectDelta == false)
		{
			// Needs a non-empty selection.
			UIOverchargeSwipe.instance.ActivateOnFieldElement(fieldElements[fieldElements.Count - 1]);
		}

		// If save control says the ability is enabled AND they have the upgrade then if they swipe more than the minimun num of tiles
		bool harvesterInEffect = false;
		// Harvest needs the save flag, an upgrade level above 0, more tiles than
		// autoPickupTilesRequired and at least one active pickup.
		if (SaveControl.instance.GetPlayerHarvestEnabled(playerStateControl.playerType) && playerStateControl.harvestorLevel > 0 && fieldElements.Count > playerStateControl.autoPickupTilesRequired)
		{
			if (PickupControl.instance.activePickups.Count > 0)
			{
				harvesterInEffect = true;
			}
		}

		if (harvesterInEffect == true && harvesterInEffectDelta == false)
		{
			UIHarvesterSwipe.instance.ActivateOnFieldElement(fieldElements[fieldElements.Count - 1]);
		}



		// Build up a new path
		for (int i = 0; i < fieldElements.Count; i++)
		{
			// Add the new field element to the list (for future clearing)
			fieldElementList.Add(fieldElements[i]);

			// Create the path node, if not already existing
			if (fieldElements[i].pathNode == null)
			{
				// Only tiles without a node get one, so existing nodes stay in place.
				TriggerStandard triggerReference = nodePool.GetTrigger();
				triggerReference.transform.position = fieldElements[i].GetLocator().position;
				triggerReference.Activate();
				fieldElements[i].pathNode = triggerReference;
			}

			// Get the colour related to the underlying pickup
			Color pickupColor = GetColor(GetCollectible(fieldElements, i, false));

			// Path node
			fieldElements[i].pathNode.SetColor(pickupColor);
			// Nodes are cast to TriggerPathLineNumbers, so nodePool must hand out that type.
			if (overChargeInEffect == true)
			{
				((TriggerPathLineNumbers)fieldElements[i].pathNode).ActivateOvercharge(pickupColor);
			}
			else
			{
				((TriggerPathLineNumbers)fieldElements[i].pathNode).DeactivateOvercharge();
			}

			// Check for number node
			if (i > 0)
			{
				int attackStrength = attackStrengthList[i];

				bool extraHigh = false;
				if (i >= 5) // the 5th item in the list is now the 6th attack, due to the '0' index being added for the first element so if the index here is 5 it's actually the 6th attack!
				{
					extraHigh = true;
				}

				// If there is already a number on the field element, use it, to prevent Deactivate().Activate() pump
				if (fieldElements[i].pathNumber != null)
				{
					// The value could have changed i.e. overcharge was activated or is now booster tile
					bool doFlicker = !(fieldElements[i].pathNumber.value == attackStrength);


					fieldElements[i].pathNumber.transform.position = fieldElements[i].GetLocator().position;
					fieldElements[i].pathNumber.Activate(attackStrength, extraHigh, doFlicker);
				}
				else
				{
					TriggerPathLineNumbers triggerReference = numberPool.GetTrigger() as TriggerPathLineNumbers;
					fieldElements[i].pathNumber = triggerReference;
					triggerReference.transform.position = fieldElements[i].GetLocator().position;
					triggerReference.Activate(attackStrength, extraHigh, true); // Flash when we create it in the first place
				}
			}
		}

		// Build up the direction lines
		BuildLinks(fieldElements, overChargeInEffect);

		// Stored after building so the next update can detect a switch from off to on.
		overChargeInEffectDelta = overChargeInEffect;
		harvesterInEffectDelta = harvesterInEffect;
	}

	/// <summary>
	/// Pickup types without a listed colour, and tiles with no pickup, use colorDefault.
	/// </summary>
	private Color GetColor(Collectible collectible)
	{
		if (collectible != null)
		{
			switch (collectible.type)
			{
				case CollectibleType.Health:
					return colorHealth;
				case CollectibleType.Melee:
					return colorMelee;
				case CollectibleType.Ranged:
					return colorRanged;
				case CollectibleType.Will:
					return colorSpecial;
				case CollectibleType.Nitrium:
					return colorNitrium;
			}
		}

		// Didn't find a collectible, returning the default colour
		return colorDefault;
	}

	private void SelectionComplete(List<FieldElement> fieldElements)
	{
		// Basically we no longer need the ui path so get rid of it
		ClearCurrentPath();
	}

	private void ClearCurrentPath()
	{
		for (int i = 0; i < fieldElementList.Count; i++)
		{
			// Remove any path nodes or number nodes

			// Node
			if (fieldElementList[i].pathNode != null)
			{
				fieldElementList[i].pathNode.Deactivate();
				fieldElementList[i].pathNode = null;
			}

			// Number
			if (fieldElementList[i].pathNumber != null)
			{
				fieldElementList[i].pathNumber.Deactivate();
				fieldElementList[i].pathNumber = null;
			}
		}
		fieldElementList.Clear();

		// Remove the links
		ClearLinks();
	}

	/// <summary>
	/// Links are rebuilt on every update, one for each consecutive pair of tiles.
	/// </summary>
	private void BuildLinks(List<FieldElement> fieldElements, bool overchargeActive)
	{
		// Remove any previous links
		ClearLinks();

		// If at least 2 field elements...
		if (fieldElements.Count > 1)
		{
			for (int i = 0; i < fieldElements.Count - 1; i++)
			{
				// Create link (line)
				TriggerPathLineNumbers link = linkPool.GetTrigger() as TriggerPathLineNumbers;
				link.transform.position = fieldElements[i].GetLocator().position;

				// Rotate to face next element
				Vector3 deltaForFace = fieldElements[i].transform.localPosition - fieldElements[i + 1].transform.localPosition;
				// The forward axis points from the next tile back toward this one, flattened to
				// XZ.
				deltaForFace.y = 0f;
				Quaternion newRotation = Quaternion.LookRotation(deltaForFace);
				link.transform.rotation = newRotation;

				// Stretch to 'touch' next element
				Vector3 newScale = Vector3.one;
				// The z scale becomes the XZ distance between the two tiles.
				newScale.z = deltaForFace.magnitude;
				link.transform.localScale = newScale;

				// Set colour
				Color pickupColor = GetColor(GetCollectible(fieldElements, i, true));

				link.SetColor(pickupColor);

				link.Activate();

				if (overchargeActive)
				{
					link.ActivateOvercharge(pickupColor);
				}

				// Add to removal list
				linkList.Add(link);
			}
		}
	}

	private void ClearLinks()
	{
		for (int i = 0; i < linkList.Count; i++)
		{
			linkList[i].Deactivate();
		}
		linkList.Clear();
	}

	/// <summary>
	/// Nodes use only their own tile's pickup. Links also borrow: the first tile from the next one,
	/// a middle tile from the previous one, then the next. E.g. pickups [none, Melee] colour link 0
	/// Melee; [Health, none, Ranged] colour link 1 Health.
	/// </summary>
	private Collectible GetCollectible(List<FieldElement> fieldElements, int index, bool useAdjacents)
	{
		// If there are no elements...
		if (fieldElements.Count == 0)
		{
			return null;
		}

		// If there is only 1 element, it has to be either the first or last so return that...
		if (fieldElements.Count == 1)
		{
			// A single tile always reports tile 0, whatever index is passed.
			return fieldElements[0].GetCollectible();
		}

		// If there are at least 2 elements
		Collectible collectible = fieldElements[index].GetCollectible();
		if (collectible != null || useAdjacents == false)
		{
			return collectible;
		}
		else
		{
			// No collectible, so try and use next or previous - depending on whether we're first or last
			if (index == 0)
			{
				// It's first so use next
				return fieldElements[1].GetCollectible();
			}
			else if (index == fieldElements.Count - 1)
			{

				// It's last so use previous
				return fieldElements[index - 1].GetCollectible();
			}

			// It's not first or last element, so need to decide whether to use previous or next collectible
			// Use previous first, then if null, use next
			collectible = fieldElements[index - 1].GetCollectible();
			if (collectible != null)
			{
				return collectible;
			}

			// It's null, so we can just return next collectble (whether it's null or not!)
			return fieldElements[index + 1].GetCollectible();
		}
	}
}
