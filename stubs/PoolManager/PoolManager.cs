// Stand-in of PoolManager (PathologicalGames): pools that hand despawned instances out again.
using System.Collections.Generic;
using UnityEngine;

namespace PathologicalGames
{
	public static class PoolManager
	{
		public static readonly SpawnPoolsDict Pools = new SpawnPoolsDict();
	}

	// No scene declares the pools here, so a pool is made the first time its name is asked for.
	public class SpawnPoolsDict
	{
		readonly Dictionary<string, SpawnPool> pools = new Dictionary<string, SpawnPool>();

		public SpawnPool this[string poolName]
		{
			get
			{
				SpawnPool pool;
				// PoolManager's own Pools indexer throws KeyNotFoundException for a name that no
				// SpawnPool has registered; here any name yields a new, empty pool.
				if (!pools.TryGetValue(poolName, out pool)) pools[poolName] = pool = new SpawnPool(poolName);
				return pool;
			}
		}
	}

	public class SpawnPool
	{
		public readonly string poolName;
		readonly Dictionary<Transform, Transform> prefabOf = new Dictionary<Transform, Transform>();
		readonly Dictionary<Transform, List<Transform>> despawned = new Dictionary<Transform, List<Transform>>();
		readonly HashSet<Transform> spawned = new HashSet<Transform>();

		public SpawnPool(string poolName) { this.poolName = poolName; }

		public Transform Spawn(Transform prefab)
		{
			List<Transform> free;
			if (despawned.TryGetValue(prefab, out free))
			{
				while (free.Count > 0)
				{
					Transform t = free[free.Count - 1];
					free.RemoveAt(free.Count - 1);
					// Instances destroyed meanwhile (e.g. with their scene) are forgotten.
					if (t == null) { prefabOf.Remove(t); continue; }
					t.position = prefab.position;
					t.rotation = prefab.rotation;
					t.gameObject.SetActive(true);
					spawned.Add(t);
					return t;
				}
			}
			spawned.RemoveWhere(t => t == null);
			foreach (Transform gone in new List<Transform>(prefabOf.Keys)) if (gone == null) prefabOf.Remove(gone);
			Transform inst = Object.Instantiate(prefab);
			prefabOf[inst] = prefab;
			spawned.Add(inst);
			return inst;
		}

		public void Despawn(Transform instance)
		{
			if (!spawned.Remove(instance))
			{
				Debug.LogWarning("SpawnPool " + poolName + ": " + (instance == null ? "null" : instance.name) + " was not spawned by this pool");
				return;
			}
			instance.gameObject.SetActive(false);
			Transform prefab = prefabOf[instance];
			List<Transform> free;
			if (!despawned.TryGetValue(prefab, out free)) despawned[prefab] = free = new List<Transform>();
			free.Add(instance);
		}
	}
}
