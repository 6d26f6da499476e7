/*
 * Holds a stage's region, Great Lakes or Amazon, and its missions grouped into three zone lists.
 */
using System.Collections.Generic;

public enum StageType
{
	GreatLakes = 0,
	Amazon = 1
}

public class Stage
{
	public Stage() { }

	public StageType stageType { get; set; }
	public List<Mission> missionsZone1 { get; set; }
	public List<Mission> missionsZone2 { get; set; }
	public List<Mission> missionsZone3 { get; set; }
}
