namespace Host
{
    /// <summary>The prefabs the game scene loads from Resources and the "Fishes" bundle.</summary>
    public static class GamePrefabs
    {
        public static void Register()
        {
        }
    }
}
