/// <summary>
/// Groups one rod, reel, fishing line, rings and handle and combines their cumulative stats.
/// Tension adds rod, reel and line; strength adds rod, rings and reel; grip comes from the handle
/// alone. The initial getters use level 0 of every part, and the other getters take a level per
/// part, so any level above 5 throws.
/// </summary>
public class Sets {
	public Sets ()
	{
		rod = new Rod ();
		reel = new Reel ();
		fishingLine = new FishingLine ();
		rings = new Rings ();
		handle = new Handle ();

	    NameOfSet = string.Empty;
	}

    public Rod rod;
    public Reel reel;
    public FishingLine fishingLine;
    public Rings rings;
    public Handle handle;

    public string NameOfSet { get; set; }
    public int NumberOfSet { get; set; }

    public int Bills { get; set; }
    public int Golds { get; set; }

    #region GETS

    public float GetInitialTension()
    {
        return rod.GetTension(0) + reel.GetTension(0) + fishingLine.GetTension(0); 
    }

    public float GetInitialStrength()
    {
        return rod.GetStrength(0) + rings.GetStrength(0) + reel.GetStrength(0); 
    }

    public float GetInitialGrip()
    {
        return handle.GetGrip(0);
    }

    public float GetTension(int currentLevelRod, int currentLevelReel, int currentLevelFishingLine)
    {
        return rod.GetTension(currentLevelRod) + reel.GetTension(currentLevelReel) + fishingLine.GetTension(currentLevelFishingLine);
    }

    public float GetStrength(int currentLevelRod, int currentLevelReel, int currentLevelFishingRings)
    {
        return rod.GetStrength(currentLevelRod) + rings.GetStrength(currentLevelFishingRings) + reel.GetStrength(currentLevelReel);
    }

    #endregion
}
