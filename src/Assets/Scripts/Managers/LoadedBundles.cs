/*
 * Caches asset bundles by name, loading each from the file of that name when first asked for.
 * ExistAsset succeeds only when that load gives a bundle.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The asset bundles loaded so far, by name
/// </summary>
public static class LoadedBundles
{
	private static readonly Dictionary<string, AssetBundle> bundles = new Dictionary<string, AssetBundle>();

	public static bool ExistAsset(string bundleName)
	{
		return GetAsset(bundleName) != null;
	}

	public static AssetBundle GetAsset(string bundleName)
	{
		AssetBundle bundle;
		// A missing entry, or one left null by a failed load, triggers a new load on every call.
		if (!bundles.TryGetValue(bundleName, out bundle) || bundle == null)
		{
			bundle = AssetBundle.LoadFromFile(bundleName);
			bundles[bundleName] = bundle;
		}
		return bundle;
	}
}
