/// <summary>
/// Holds six-level tension, bill and gold tables (levels 0 to 5). Tension is cumulative, so
/// GetTension(2) sums entries 0 through 2, while bills and golds are read for the given level
/// alone.
/// </summary>
public class FishingLine {
	public FishingLine ()
	{
        Tension = new float[6];
        Bills = new int[6];
        Golds = new int[6];
    }

    public float[] Tension { get; set; }
    public int[] Bills { get; set; }
    public int[] Golds { get; set; }

    public float GetTension(int levelFishingLine)
    {
        float result = 0;
        for (int i = 0; i <= levelFishingLine; i++)
        {
            result += Tension[i];
        }
        return result;
    }

    public int GetBills(int levelFishingLine)
    {
        return Bills[levelFishingLine];
    }

    public int GetGolds(int levelFishingLine)
    {
        return Golds[levelFishingLine];
    }
}
