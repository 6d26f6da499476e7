/// <summary>
/// Holds six-level tension, strength, bill and gold tables. Both stat getters sum entries from 0 up
/// to the level, so level 2 returns [0] + [1] + [2], while GetBills and GetGolds read a single
/// level's price.
/// </summary>
public class Rod {
	public Rod ()
	{
        Tension = new float[6];
        Strength = new float[6];
        Bills = new int[6];
        Golds = new int[6];
    }

    public float[] Tension { get; set; }
    public float[] Strength { get; set; }
    public int[] Bills { get; set; }
    public int[] Golds{ get; set; }	

    public float GetTension(int levelRod)
    {
        float result = 0;
        for (int i = 0; i <= levelRod; i++)
        {
            result += Tension[i];
        }
        return result;
    }

	public float GetStrength(int levelRod){
        float result = 0;
        for (int i = 0; i <= levelRod; i++)
        {
            result += Strength[i];
        }
        return result;
	}

	public int GetBills(int levelRod){
		return Bills[levelRod];
	}

	public int GetGolds(int levelRod){
		return Golds[levelRod];
	}
}
