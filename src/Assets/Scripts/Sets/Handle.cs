/// <summary>
/// Holds six-level grip, bill and gold tables. GetGrip adds grip entries 0 through the given level,
/// so level 1 gives Grip[0] + Grip[1], while each cost is read for one level only.
/// </summary>
public class Handle {
	public Handle ()
	{
        Grip = new float[6];
        Bills = new int[6];
        Golds = new int[6];
    }

    public float[] Grip { get; set; }
    public int[] Bills { get; set; }
    public int[] Golds { get; set; }

    public float GetGrip(int levelHandle)
    {
        float result = 0;
        for (int i = 0; i <= levelHandle; i++)
        {
            result += Grip[i];
        }
        return result;
    }

    public int GetBills(int levelHandle)
    {
        return Bills[levelHandle];
    }

    public int GetGolds(int levelHandle)
    {
        return Golds[levelHandle];
    }
}
