/// <summary>
/// Records a set number and the chosen level of each part, with every field starting at -1 until it
/// is assigned.
/// </summary>
public class LevelSet
{
    public int numberOfSet;
    public int levelRod;
    public int levelReel;
    public int levelRings;
    public int levelFishingLine;
    public int levelLure;

    public LevelSet() {
        numberOfSet = -1;
        levelRod = -1;
        levelReel = -1;
        levelRings = -1;
        levelFishingLine = -1;
        levelLure = -1;
    }
}
