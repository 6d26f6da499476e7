/// <summary>
/// Pairs a mission index with three star flags, all false after construction.
/// </summary>
public class MissionStar
{
    public MissionStar()
    {
        Stars = new bool[3];
    }
	public int MissionIndex { get; set; }
	public bool[] Stars { get; set;}
}
