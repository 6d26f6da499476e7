namespace Host
{
    /// <summary>"GameScene": one round of fishing, casting, hooking, reeling and the ending.</summary>
    public static class GameScene
    {
        public static void Build()
        {
        }
    }
}
