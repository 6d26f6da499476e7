using System;
using UnityEngine;

/// <summary>
/// A place on a seabed module where a decoration (a rock, a plant) is put
/// </summary>
[Serializable]
public class ModuleItem
{
	public GameObject prefab;
	public Transform slot;

	private GameObject instance;

	public void ReloadAssets()
	{
		// Skipped when the item is already spawned or has no prefab, so reloading never duplicates
		// it.
		if (instance != null || prefab == null)
			return;
		instance = UnityEngine.Object.Instantiate(prefab, slot.position, slot.rotation);
		instance.transform.parent = slot;
	}

	public void DestroyInstance()
	{
		if (instance != null)
			UnityEngine.Object.Destroy(instance);
		instance = null;
	}
}
