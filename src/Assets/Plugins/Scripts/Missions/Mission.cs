/*
 * Holds one mission's settings as plain settable properties: scene and zone, targets and fish,
 * reward caps, required stats, difficulty levels and star flags. Its only logic builds two string
 * keys from Scene, Zone and MissionIndex. The constructor sets nothing, so the list and array
 * properties start out null.
 */
using System;
using System.Collections.Generic;

public class Mission
{
	public Mission() { }

	public string Name { get; set; }
	public string Scene { get; set; }
	public int Zone { get; set; }
	public string TargetDescription { get; set; }
	public MissionType Type { get; set; }
	public MissionStyle Style{ get; set; }

	public int TargetQuantity { get; set; }
	public float MinutesPerMission { get; set; }

	public List<string> Target { get; set; }
	public List<string> Fishes { get; set; }
	public List<float> FishesWeight { get; set;}
	public float TargetWeight { get; set; }
	public float TargetWidth { get; set; }
	public string TargetTime { get; set; }
	public float TargetDistance { get; set; }

	public int MaxBillReward { get; set; }
	public int MaxGoldReward { get; set; }

	public float AttractionRequired { get; set; }
	public float AttractionUser { get; set; }
	public float StrengthRequired { get; set; }
	public float TensionRequired { get; set; }

	public int AttractionDifficult { get; set; }
	public int StrengthDifficult { get; set; }
	public int TensionDifficult { get; set; }
	public int GripLevel{ get; set; }

	public int MissionIndex { get; set; }
	public bool[] MissionStar { get; set; }
	public bool HasWarning { get; set; }
	public bool isRestrictive { get; set; }
	public float totalStrength{ get; set; }
	public bool isTutorial{ get; set; }

	/// <summary>
	/// Leaves out the zone: Scene "Lake" with MissionIndex 4 gives "Lake_4", so missions with the
	/// same index in different zones share this key.
	/// </summary>
	public string GetMissionAttemptName()
	{
		return Scene + "_" + MissionIndex.ToString();
	}

	/// <summary>
	/// Scene "Lake", Zone 2 and MissionIndex 4 give "Lake_2_4".
	/// </summary>
	public string GetMissionLabel()
	{
		return Scene + "_" + Zone.ToString() + "_" + MissionIndex.ToString();
	}
}
