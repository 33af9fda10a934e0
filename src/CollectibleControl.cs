using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Keeps the coloured tiles on the grid. Each tile that has a locator owns one Collectible for the
/// whole level (the static mesh addresses it by column and row); a collected one leaves its tile
/// and is put back with a new type by the next respawn.
/// </summary>
public class CollectibleControl : MonoBehaviour
{
	public GameObject collectiblePrefab;
	// Pause between columns when the whole grid appears or goes out.
	public float sequenceDelay = 0.05f;
	// Pause before refilled tiles appear, so they pop in after a move.
	public float respawnDelay = 0.25f;

	static readonly CollectibleType[] randomTypes = { CollectibleType.Health, CollectibleType.Melee, CollectibleType.Ranged, CollectibleType.Will };

	Collectible[,] collectibles;
	bool gridTurnedOff;

	private static CollectibleControl pInstance;

	public static CollectibleControl instance
	{
		get
		{
			if (pInstance == null)
			{
				pInstance = FindObjectOfType<CollectibleControl>();
			}
			return pInstance;
		}
	}

	// After the grid is loaded and the characters placed: one collectible per tile, then the grid
	// appears unless the level spawns it itself (tutorial, intros).
	public void Init()
	{
		if (collectibles != null)
		{
			foreach (Collectible old in collectibles)
			{
				if (old)
				{
					Destroy(old.gameObject);
				}
			}
		}
		gridTurnedOff = false;
		GameField field = GameField.instance;
		collectibles = new Collectible[Mathf.Max(field.GameFieldCols, 0), Mathf.Max(field.GameFieldRows, 0)];
		GameObject template = collectiblePrefab;
		if (template == null)
		{
			Debug.LogError("CollectibleControl.Init(): no collectible prefab set.");
			return;
		}
		for (int col = 0; col < collectibles.GetLength(0); col++)
		{
			for (int row = 0; row < collectibles.GetLength(1); row++)
			{
				FieldElement fe = field.fieldElements[col, row];
				if (fe == null || fe.GetLocator() == null)
				{
					continue;
				}
				GameObject go = Instantiate(template);
				go.name = "Collectible " + col + "," + row;
				go.transform.SetParent(transform, false);
				Collectible collectible = go.GetComponent<Collectible>();
				collectible.Init(col, row);
				collectibles[col, row] = collectible;
			}
		}
		if (!MasterControl.instance.currLevelControl.manualSpawnCollectibleGrid)
		{
			SpawnCollectibles(null);
		}
	}

	// The whole grid appears column by column; onComplete runs when the last tile is shown.
	public void SpawnCollectibles(Action onComplete)
	{
		gridTurnedOff = false;
		StartCoroutine(SpawnSequence(onComplete));
	}

	IEnumerator SpawnSequence(Action onComplete)
	{
		// Props are placed on their tiles at the end of the frame they are created in.
		yield return null;
		if (collectibles != null)
		{
			for (int col = 0; col < collectibles.GetLength(0); col++)
			{
				bool spawned = false;
				for (int row = 0; row < collectibles.GetLength(1); row++)
				{
					spawned |= TrySpawn(col, row, 0f);
				}
				if (spawned)
				{
					yield return new WaitForSeconds(sequenceDelay);
				}
			}
		}
		if (onComplete != null)
		{
			onComplete();
		}
	}

	// Refills every free tile; does nothing while the level holds its grid back or after it was turned off.
	public void RespawnCollectibles(Action onComplete = null)
	{
		bool spawned = false;
		if (collectibles != null && !MasterControl.instance.currLevelControl.manualSpawnCollectibleGrid)
		{
			for (int col = 0; col < collectibles.GetLength(0); col++)
			{
				for (int row = 0; row < collectibles.GetLength(1); row++)
				{
					spawned |= TrySpawn(col, row, respawnDelay);
				}
			}
		}
		if (onComplete == null)
		{
			return;
		}
		if (spawned)
		{
			StartCoroutine(CallAfter(respawnDelay, onComplete));
		}
		else
		{
			onComplete();
		}
	}

	IEnumerator CallAfter(float delay, Action action)
	{
		yield return new WaitForSeconds(delay);
		action();
	}

	// Puts the cell's collectible back on its tile with a new type if the tile is free. One whose
	// tile was taken without a pickup (a unit placed over it) is hidden from the mesh.
	bool TrySpawn(int col, int row, float delay)
	{
		Collectible collectible = collectibles[col, row];
		FieldElement fe = GameField.instance.GetElement(col, row);
		if (gridTurnedOff || !collectible || !fe || fe.GetObject() == collectible)
		{
			return false;
		}
		if (fe.GetObject() != null || !fe.allowCollectibleSpawn || fe.GetLocator() == null)
		{
			HideInMesh(collectible);
			return false;
		}
		CollectibleType type = fe.forceCollectibleType != FieldElement.ForceCollectible.Off ? fe.forcedCollectibleType : randomTypes[UnityEngine.Random.Range(0, randomTypes.Length)];
		StartCoroutine(fe.PlaceObject(collectible));
		collectible.Spawn(type, delay);
		return true;
	}

	static void HideInMesh(Collectible collectible)
	{
		CollectibleStaticMeshControl mesh = EnvironmentControl.instance ? EnvironmentControl.instance.collectibleStaticMesh : null;
		if (mesh)
		{
			mesh.PickupCollectible(collectible.col, collectible.row);
		}
	}

	// Takes a collected tile off the board; the next respawn refills it.
	public void DespawnCollectible(Collectible collectible)
	{
		FieldElement fe = GameField.instance.GetElement(collectible.col, collectible.row);
		if (fe && fe.GetObject() == collectible)
		{
			fe.RemoveObject();
		}
		HideInMesh(collectible);
	}

	public void DespawnAllCollectibles(Action onComplete)
	{
		StartCoroutine(DespawnSequence(onComplete));
	}

	IEnumerator DespawnSequence(Action onComplete)
	{
		yield return StartCoroutine(RemoveAllInSequence());
		if (onComplete != null)
		{
			onComplete();
		}
	}

	// The grid goes out column by column and stays off (the platform is gone).
	public IEnumerator TurnOffGridInSequence()
	{
		gridTurnedOff = true;
		yield return StartCoroutine(RemoveAllInSequence());
	}

	IEnumerator RemoveAllInSequence()
	{
		if (collectibles == null)
		{
			yield break;
		}
		for (int col = 0; col < collectibles.GetLength(0); col++)
		{
			bool removed = false;
			for (int row = 0; row < collectibles.GetLength(1); row++)
			{
				Collectible collectible = collectibles[col, row];
				FieldElement fe = GameField.instance.GetElement(col, row);
				if (collectible && fe && fe.GetObject() == collectible)
				{
					fe.RemoveObject();
					collectible.PickedUp();
					removed = true;
				}
			}
			if (removed)
			{
				yield return new WaitForSeconds(sequenceDelay);
			}
		}
	}

	// A new static mesh (render swap) shows the tiles on the board at once.
	public void ResetCollectiblesInstant()
	{
		CollectibleStaticMeshControl mesh = EnvironmentControl.instance.collectibleStaticMesh;
		if (collectibles == null || !mesh)
		{
			return;
		}
		foreach (Collectible collectible in collectibles)
		{
			if (!collectible)
			{
				continue;
			}
			FieldElement fe = GameField.instance.GetElement(collectible.col, collectible.row);
			if (fe && fe.GetObject() == collectible)
			{
				mesh.SpawnCollectible(collectible.col, collectible.row, collectible.type);
			}
			else
			{
				mesh.PickupCollectible(collectible.col, collectible.row);
			}
		}
	}
}
