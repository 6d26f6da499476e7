using UnityEngine;

/// <summary>
/// The 3D rod shown in the game and in the shops: the set's model of each part at its level, and the lure.
/// The models are children named "&lt;Type&gt; &lt;index&gt;"; the levels and the lure are kept for the parts to show.
/// </summary>
public class FishingSet : BaseMono
{
	public enum RodType
	{
		Lure,
		Float
	}

	public RodType rodType;
	public int setIndex;
	public int rodLevel;
	public int reelLevel;
	public int lineLevel;
	public int ringLevel;
	public string lure;

	public void LoadSet(RodType type, int index)
	{
		rodType = type;
		setIndex = index;
		string model = type + " " + index;
		foreach (Transform child in myTransform)
			child.gameObject.SetActive(child.name == model);
	}

	public void ChangeRodLevelTo(int level)
	{
		rodLevel = level;
	}

	public void ChangeReelLevelTo(int level)
	{
		reelLevel = level;
	}

	public void ChangeLineLevelTo(int level)
	{
		lineLevel = level;
	}

	public void ChangeRingLevelTo(int level)
	{
		ringLevel = level;
	}

	/// <summary>
	/// The equipped lure
	/// </summary>
	public void LoadLure()
	{
		int[] equipped = Singleton<LuresManager>.Instance.GetEquip();
		lure = Singleton<LuresManager>.Instance.getLureNameByID(equipped[0]) + " " + equipped[1];
	}

	/// <summary>
	/// The lure that a set of that type shows in the shop, at that level
	/// </summary>
	public void LoadLureOnShop(RodType type, int level)
	{
		lure = type + " " + level;
	}
}
