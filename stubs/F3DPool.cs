// Stand-in for Forge3D's object pool: clones a prefab once and reuses the clones that were despawned.
using System.Collections.Generic;
using UnityEngine;

public class F3DPool : MonoBehaviour
{
	public static F3DPool instance;

	readonly Dictionary<Transform, List<Transform>> _despawned = new Dictionary<Transform, List<Transform>>();
	readonly Dictionary<Transform, Transform> _prefabOf = new Dictionary<Transform, Transform>();

	void Awake()
	{
		instance = this;
	}

	/// <summary>Places, parents and activates a clone of the prefab, then sends it OnSpawned.</summary>
	public Transform Spawn(Transform prefab, Vector3 position, Quaternion rotation, Transform parent)
	{
		List<Transform> free;
		if (!_despawned.TryGetValue(prefab, out free)) _despawned[prefab] = free = new List<Transform>();
		free.RemoveAll(t => t == null);
		Transform spawned;
		if (free.Count > 0)
		{
			spawned = free[free.Count - 1];
			free.RemoveAt(free.Count - 1);
			spawned.parent = parent;
			spawned.position = position;
			spawned.rotation = rotation;
		}
		else
		{
			spawned = (Transform)Instantiate(prefab, position, rotation, parent);
			_prefabOf[spawned] = prefab;
		}
		spawned.gameObject.SetActive(true);
		spawned.gameObject.BroadcastMessage("OnSpawned");
		return spawned;
	}

	/// <summary>Sends OnDespawned, deactivates the object and keeps it for reuse.</summary>
	public void Despawn(Transform spawned)
	{
		spawned.gameObject.BroadcastMessage("OnDespawned");
		spawned.gameObject.SetActive(false);
		Transform prefab;
		if (_prefabOf.TryGetValue(spawned, out prefab) && !_despawned[prefab].Contains(spawned)) _despawned[prefab].Add(spawned);
	}
}
