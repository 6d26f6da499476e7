using UnityEngine;

/// <summary>
/// Which downloadable contents the player already has
/// </summary>
public static class AssetBundlePlayerPrefs
{
	/// <summary>
	/// 0 while the Amazon maps have not been fetched
	/// </summary>
	public static int AmazonMaps
	{
		get { return PlayerPrefs.GetInt("AmazonMaps", 0); }
		set
		{
			PlayerPrefs.SetInt("AmazonMaps", value);
			PlayerPrefs.Save();
		}
	}
}
