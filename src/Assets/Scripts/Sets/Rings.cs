/// <summary>
/// Holds six-level strength and cost tables. GetStrength sums Strength[0] through the given level,
/// so each upgrade adds to earlier ones, and a level above 5 throws IndexOutOfRangeException.
/// </summary>
public class Rings {
	public Rings ()
	{
        Strength = new float[6];
        Bills = new int[6];
        Golds = new int[6];
    }

    public float[] Strength { get; set; }
    public int[] Bills { get; set; }
    public int[] Golds { get; set; }

    public float GetStrength(int levelRings)
    {
        float result = 0;
        for (int i = 0; i <= levelRings; i++)
        {
            result += Strength[i];
        }
        return result;
    }

    public int GetBills(int levelRings)
    {
        return Bills[levelRings];
    }

    public int GetGolds(int levelRings)
    {
        return Golds[levelRings];
    }
}
