using System.Collections;
using System.Collections.Generic;
using System.IO;
using JsonFx.Json;
using UnityEngine;

/// <summary>
/// The fish catalogue: the species listed in Json/Pictorial and the player's records of them, saved in
/// Json/Pictorial under the saved-data folder
/// </summary>
public class PictorialController : Singleton<PictorialController>
{
	public enum RangeFish
	{
		Fry,
		Young,
		Senior
	}

	public List<PictorialFishInfo> PictorialFishesInfo { get; set; }

	private string SaveFile
	{
		get { return Application.persistentDataPath + "/Json/Pictorial"; }
	}

	protected PictorialController() { }

	void Awake()
	{
		PictorialFishesInfo = new List<PictorialFishInfo>();

		TextAsset catalogue = (TextAsset)Resources.Load("Json/Pictorial");
		foreach (object name in JsonReader.Deserialize<IList>(catalogue.ToString()))
		{
			PictorialFishInfo info = new PictorialFishInfo();
			info.Name = (string)name;
			PictorialFishesInfo.Add(info);
		}

		if (File.Exists(SaveFile))
		{
			foreach (PictorialFishInfo saved in JsonReader.Deserialize<PictorialFishInfo[]>(File.ReadAllText(SaveFile)))
			{
				int index = PictorialFishesInfo.FindIndex(info => info.Name == saved.Name);
				if (index >= 0)
					PictorialFishesInfo[index] = saved;
			}
		}
	}

	/// <summary>
	/// The size class of a fish of that weight, by the weight ranges of its species
	/// </summary>
	public RangeFish GetRange(string fishName, float weight)
	{
		GameObject prefab = FishController.Instance.LoadFish(fishName);
		if (prefab == null)
			return RangeFish.Fry;

		BasicFish fish = prefab.GetComponent<BasicFish>();
		if (weight >= fish.seniorCategory.x)
			return RangeFish.Senior;
		if (weight >= fish.youngCategory.x)
			return RangeFish.Young;
		return RangeFish.Fry;
	}

	/// <summary>
	/// Records a catch: one more time caught, the best weight and size, the shortest time
	/// </summary>
	public void SetFish(string name, int seconds, float width, float weight)
	{
		PictorialFishInfo info = Find(name);
		if (info == null)
			return;

		info.FishedTimes++;
		info.CurrentWeight = Mathf.Max(info.CurrentWeight, weight);
		info.CurrentSize = Mathf.Max(info.CurrentSize, width);
		info.MinimumTime = info.FishedTimes == 1 ? seconds : Mathf.Min(info.MinimumTime, seconds);
	}

	public void SetFishAsSwowed(string fishName, bool shown)
	{
		PictorialFishInfo info = Find(fishName);
		if (info != null)
			info.isShow = shown;
	}

	public void SavePictorial()
	{
		Directory.CreateDirectory(Application.persistentDataPath + "/Json");
		File.WriteAllText(SaveFile, JsonWriter.Serialize(PictorialFishesInfo));
	}

	private PictorialFishInfo Find(string name)
	{
		return PictorialFishesInfo.Find(info => info != null && info.Name == name);
	}
}
