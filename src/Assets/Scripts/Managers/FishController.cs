using UnityEngine;

/// <summary>
/// Serves the fish prefabs by name from the "Fishes" asset bundle
/// </summary>
public class FishController : Singleton<FishController>
{
	protected FishController() { }

	/// <summary>
	/// The prefab of that fish, or null when the bundle does not hold it
	/// </summary>
	public GameObject LoadFish(string fishName)
	{
		if (!LoadedBundles.ExistAsset("Fishes"))
			return null;
		return LoadedBundles.GetAsset("Fishes").LoadAsset(fishName, typeof(GameObject)) as GameObject;
	}
}
