/// <summary>
/// Holds six-level tension, strength, bill and gold tables. Tension and strength are summed from
/// level 0 up to the given level, so level 0 returns only the first entry and level 5 the total of
/// all six. Bills and golds are read for that level alone.
/// </summary>
public class Reel {
	public Reel ()
	{
        Tension = new float[6];
        Strength = new float[6];
        Bills = new int[6];
        Golds = new int[6];
    }

    public float[] Tension { get; set; }
    public float[] Strength { get; set; }
    public int[] Bills { get; set; }
    public int[] Golds { get; set; }

    public float GetTension(int levelReel)
    {
        float result = 0;
        for (int i = 0; i <= levelReel; i++)
        {
            result += Tension[i];
        }
        return result;
    }

	public float GetStrength(int levelReel){
        float result = 0;
        for (int i = 0; i <= levelReel; i++)
        {
            result += Strength[i];
        }
        return result;
	}

    public int GetBills(int levelReel)
    {
        return Bills[levelReel];
    }

    public int GetGolds(int levelReel)
    {
        return Golds[levelReel];
    }
}
