/// <summary>
/// One species of the fish catalogue and the player's record of it
/// </summary>
public class PictorialFishInfo
{
	public PictorialFishInfo() { }

	public string Name { get; set; }
	public bool isShow { get; set; }
	public int FishedTimes { get; set; }
	public float CurrentWeight { get; set; }
	public float CurrentSize { get; set; }
	public int MinimumTime { get; set; }
}
